/*
 * Represents one row of the dbo.TransactionItem table as a LINQ to SQL entity. Each mapped column
 * is a property over a private field. Its setter does nothing when the new value equals the stored
 * one; otherwise it raises PropertyChanging, stores the value and raises PropertyChanged with the
 * property's name, so a tracking DataContext can record the row's state before the edit. Eight
 * child collections are EntitySet fields whose add and remove callbacks point each child's
 * TransactionItem back at this row. Six EntityRef fields hold parent rows, and their setters copy
 * the parent's Id into the matching foreign key field. Once a parent reference has been loaded or
 * assigned, the raw foreign key setter for it throws, so the link must then be changed through the
 * entity property.
 */
#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Binds the class to dbo.TransactionItem. Implementing both change notification interfaces
	/// lets LINQ to SQL learn about edits through events, rather than keeping a full copy of each
	/// loaded row to compare at submit time.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TransactionItem")]
	public class TransactionItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every SendPropertyChanging call. The changing event always carries an empty
		/// property name, so one instance is built once and reused rather than allocated on each
		/// set. Handlers that need to know which member changed have to listen to PropertyChanged
		/// instead.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backing store for the identity key. It stays 0 on a new instance until an insert is
		/// submitted and the database-assigned value is copied back into it.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// Foreign key to the parent transaction. It is written either by the TransactionId setter
		/// or directly by the Transaction setter; the direct write bypasses the guard and raises no
		/// TransactionId notification.
		/// </summary>
		private long _TransactionId;
		
		/// <summary>
		/// A plain DateTime with no nullable wrapper, so an unset value reads as DateTime.MinValue
		/// rather than null.
		/// </summary>
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _EventItemTypeId;
		
		private string _ProductCode;
		
		private string _ProductDescription;
		
		private System.Nullable<int> _ProductCapacity;
		
		private string _ContainedInProductCode;
		
		private string _ContainedInProductDescription;
		
		private System.Nullable<decimal> _Quantity;
		
		private System.Nullable<decimal> _UnitPrice;
		
		private System.Nullable<decimal> _UnitPriceOverride;
		
		private System.Nullable<decimal> _CHUnitPrice;
		
		private System.Nullable<decimal> _TotalPrice;
		
		private string _WasteType;
		
		private string _UnitOfSaleCode;
		
		private string _UnitOfSaleDescription;
		
		private System.Nullable<int> _OutletId;
		
		private string _OutletCode;
		
		private string _Outlet;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<decimal> _Grossweight;
		
		private System.Nullable<decimal> _Tareweight;
		
		private System.Nullable<decimal> _Netweight;
		
		private System.Nullable<int> _ZoneId;
		
		private string _ZoneCode;
		
		private string _ZoneDescription;
		
		private System.Nullable<int> _AreaId;
		
		private string _AreaCode;
		
		private string _AreaDescription;
		
		private System.Nullable<int> _Volume;
		
		private string _Quality;
		
		private System.Nullable<int> _Tonnes;
		
		private System.Nullable<long> _InvoiceId;
		
		private string _VatCode;
		
		private System.Nullable<decimal> _VatRate;
		
		private System.Nullable<int> _TaxCodeId;
		
		private string _TaxCode;
		
		private System.Nullable<decimal> _TaxRate;
		
		private System.Nullable<decimal> _Tax;
		
		private System.Nullable<decimal> _TaxLiable;
		
		private System.Nullable<bool> _TaxInclusive;
		
		private System.Nullable<decimal> _HaulSellPrice;
		
		/// <summary>
		/// Holds raw bytes by reference. The setters below compare array references, not array
		/// contents.
		/// </summary>
		private byte[] _Signature1;
		
		private byte[] _Signature2;
		
		private string _Notes;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private System.Nullable<decimal> _TippNett;
		
		private string _EWCCode;
		
		private bool _CreateInvoice;
		
		private System.Nullable<int> _LocationId;
		
		private string _LocationCode;
		
		private string _LocationDescription;
		
		private System.Nullable<int> _ActivityId;
		
		private string _ActivityCode;
		
		private string _ActivityDescription;
		
		private string _Signature1SignedBy;
		
		private string _Signature2SignedBy;
		
		private System.Nullable<decimal> _QuantityRequired;
		
		private System.Nullable<System.DateTime> _TareDateTime;
		
		private System.Nullable<System.DateTime> _GrossDateTime;
		
		private string _TareType;
		
		private string _GrossType;
		
		private System.Nullable<long> _CreditTransactionItemId;
		
		/// <summary>
		/// One character or null, matching the Char(1) column; a string can never be stored here.
		/// </summary>
		private System.Nullable<char> _HaulBuyUnit;
		
		private System.Nullable<decimal> _HaulBuyUnitPrice;
		
		private System.Nullable<decimal> _HaulBuyPrice;
		
		private System.Nullable<decimal> _HaulSellUnitPrice;
		
		private System.Nullable<decimal> _ProductPrice;
		
		private bool _PricePerUnitModifiedAtWeighbridge;
		
		private string _Analysis1;
		
		private string _Analysis2;
		
		private string _Analysis3;
		
		private bool _MinMaxPriceAdjusted;
		
		private bool _TBC;
		
		private bool _HandheldCalcPrices;
		
		private string _ProductGroupCode;
		
		private string _ProductGroupDesc;
		
		private System.Nullable<int> _ProductGroupId;
		
		private System.Nullable<char> _HaulSellUnit;
		
		private System.Nullable<decimal> _CHBuyPrice;
		
		private string _CHSupplierCode;
		
		private string _CHSupplierDescription;
		
		private string _SkipDeliveredNo;
		
		private string _SkipCollectedNo;
		
		private bool _IsProductExchange;
		
		private string _WasteTypeDescription;
		
		private string _PenCode;
		
		private string _PenDescription;
		
		private string _TareTallyNo;
		
		private string _GrossTallyNo;
		
		private System.Nullable<long> _OriginalTransactionItemId;
		
		private System.Nullable<int> _CreditingType;
		
		private System.Nullable<decimal> _CreditedQuantity;
		
		private string _CustomerOrderNo;
		
		private bool _SingleInvoiceType;
		
		private string _OutletType;
		
		private System.Nullable<long> _ContractItemId;
		
		private System.Nullable<decimal> _Revenue;
		
		private bool _CertificateOfDestructionReqd;
		
		private bool _CreateInvoiceSelfBill;
		
		private bool _OnHoldSelfBill;
		
		private System.Nullable<long> _HaulierSelfBilledDocId;
		
		private System.Nullable<decimal> _TonnageOverTNS;
		
		private System.Nullable<decimal> _CHTonnageOverTNS;
		
		private System.Nullable<long> _PortalId;
		
		private System.Nullable<bool> _PortalCreated;
		
		private string _OrderNo;
		
		private string _RoundTemplateName;
		
		private string _RoundWeek;
		
		private string _RoundDay;
		
		private System.Nullable<char> _SurchargeBuyOrSell;
		
		private System.Nullable<long> _SkipOrderChargeId;
		
		private string _LoadingPointName;
		
		private bool _InvoiceIncludeOverride;
		
		private bool _IsNonFerrous;
		
		private string _RMCMixTypeCode;
		
		private string _RMCMixTypeDescription;
		
		private string _RMCAggregateSizeCode;
		
		private string _RMCAggregateSizeDescription;
		
		private System.Nullable<int> _RMCMinimumCemContent;
		
		private string _RMCSlumpCode;
		
		private string _RMCBatchBookRef;
		
		private string _RMCCementTypeCode;
		
		private string _RMCCementTypeDescription;
		
		private string _RMCClassCode;
		
		private System.Nullable<decimal> _OriginalUnitPrice;
		
		private System.Nullable<decimal> _MinPrice;
		
		private System.Nullable<decimal> _MaxPrice;
		
		private System.Nullable<long> _PriceId;
		
		private System.Nullable<decimal> _TotalProductPrice;
		
		private System.Nullable<int> _CompanyId;
		
		private string _CompanyCode;
		
		private string _InvoiceNotes;
		
		private System.Nullable<long> _TurnaroundTime;
		
		private System.Nullable<decimal> _EstimatedWeight;
		
		/// <summary>
		/// A plain char, so a new instance holds '\0'. The DEFAULT 'S' text in this column's
		/// mapping is never copied into this field by the class itself.
		/// </summary>
		private char _ProductPriceBuyOrSell;
		
		private System.Nullable<long> _PurchaseDocId;
		
		private bool _OnHoldPurchase;
		
		private bool _CreateInvoicePurchase;
		
		private System.Nullable<int> _LicenseId;
		
		private string _LicenseNo;
		
		private string _LicenseDescription;
		
		private System.Nullable<System.DateTime> _LicenseIssuedDate;
		
		private string _LicenseIssuedBy;
		
		private System.Nullable<System.DateTime> _LicenseValidFrom;
		
		private System.Nullable<System.DateTime> _LicenseValidTo;
		
		private System.Nullable<decimal> _CHQuantity;
		
		private System.Nullable<decimal> _TotalCostPrice;
		
		private bool _PreInvoiceChecked;
		
		private System.Nullable<int> _BayId;
		
		private System.Nullable<int> _PurchaseSupplierId;
		
		private string _PurchaseSupplierCode;
		
		private string _PurchaseSupplierName;
		
		private string _RMCAggregateTypeCode;
		
		private string _RMCAggregateTypeDescription;
		
		private string _RMCMaxWCRatio;
		
		private System.Nullable<decimal> _TonnageMin;
		
		private System.Nullable<decimal> _TonnageMax;
		
		private bool _ProductFreeForm;
		
		private string _ProductFreeFormText;
		
		private string _ExternalRef1;
		
		private string _ExternalRef2;
		
		private string _ExternalRef3;
		
		private string _RMCSlumpDescription;
		
		private System.Nullable<int> _RMCSlumpValue;
		
		private System.Nullable<System.DateTime> _PermitExpiry;
		
		private string _PermitRef;
		
		private string _TippUnitOfSaleCode;
		
		private string _TippUnitOfSaleDescription;
		
		private System.Nullable<int> _SpreadingSupplierId;
		
		private System.Nullable<decimal> _SpreadingUnitRate;
		
		private System.Nullable<long> _SpreadingSelfBilledDocId;
		
		private bool _CreateSpreaderSelfBill;
		
		private System.Nullable<System.DateTime> _InQueryActivated;
		
		private string _InQueryActivatedBy;
		
		private string _InQueryNotes;
		
		private System.Nullable<int> _InQueryTypeId;
		
		private bool _HasQtyMultiplier;
		
		private string _RMCConcreteGradeCode;
		
		private string _RMCConcreteGradeDescription;
		
		private System.Nullable<int> _DisposalOutletId;
		
		private string _DisposalOutletCode;
		
		private string _DisposalOutletName;
		
		private string _TreatmentTypeCode;
		
		private string _TreatmentTypeDescription;
		
		private System.Nullable<long> _MaterialOrderItemId;
		
		private bool _CreateRebateEnMasse;
		
		private System.Nullable<System.DateTime> _ExternalPostedDate;
		
		private string _ExternalPostedMessage;
		
		/// <summary>
		/// Child rows whose TransactionItemId points at this row's Id. The set is created in the
		/// constructor with callbacks, so adding or removing a child also updates that child's own
		/// back-reference.
		/// </summary>
		private EntitySet<TransactionItemComponent> _TransactionItemComponents;
		
		private EntitySet<Permit> _Permits;
		
		private EntitySet<InvoiceItem> _InvoiceItems;
		
		private EntitySet<ExternalTicket> _ExternalTickets;
		
		private EntitySet<PBWRunTrackerItem> _PBWRunTrackerItems;
		
		private EntitySet<SelfContainedChargeItem> _SelfContainedChargeItems;
		
		private EntitySet<SkipRentalChargeItem> _SkipRentalChargeItems;
		
		private EntitySet<PeriodicChargeItem> _PeriodicChargeItems;
		
		/// <summary>
		/// Holds the parent invoice or a deferred loader for it. Its HasLoadedOrAssignedValue flag
		/// decides whether InvoiceId may still be set directly.
		/// </summary>
		private EntityRef<Invoice> _Invoice;
		
		private EntityRef<Transaction> _Transaction;
		
		private EntityRef<License> _License;
		
		private EntityRef<Bay> _Bay;
		
		/// <summary>
		/// Two separate references point at Supplier rows. This one is keyed by PurchaseSupplierId
		/// and the next by SpreadingSupplierId, so they can name different suppliers.
		/// </summary>
		private EntityRef<Supplier> _Supplier;
		
		private EntityRef<Supplier> _SpreadingSupplier;
		
		/// <summary>
		/// Wires each EntitySet to a pair of private attach and detach methods of this class. The
		/// delegates capture this instance, so a set built here always reports its changes against
		/// this row.
		/// </summary>
		public TransactionItem()
		{
			// Constructing the sets eagerly means the collection properties never return null,
			// even on an item that has not yet been attached to a DataContext.
			this._TransactionItemComponents = new EntitySet<TransactionItemComponent>(new Action<TransactionItemComponent>(this.attach_TransactionItemComponents), new Action<TransactionItemComponent>(this.detach_TransactionItemComponents));
			this._Permits = new EntitySet<Permit>(new Action<Permit>(this.attach_Permits), new Action<Permit>(this.detach_Permits));
			this._InvoiceItems = new EntitySet<InvoiceItem>(new Action<InvoiceItem>(this.attach_InvoiceItems), new Action<InvoiceItem>(this.detach_InvoiceItems));
			this._ExternalTickets = new EntitySet<ExternalTicket>(new Action<ExternalTicket>(this.attach_ExternalTickets), new Action<ExternalTicket>(this.detach_ExternalTickets));
			this._PBWRunTrackerItems = new EntitySet<PBWRunTrackerItem>(new Action<PBWRunTrackerItem>(this.attach_PBWRunTrackerItems), new Action<PBWRunTrackerItem>(this.detach_PBWRunTrackerItems));
			this._SelfContainedChargeItems = new EntitySet<SelfContainedChargeItem>(new Action<SelfContainedChargeItem>(this.attach_SelfContainedChargeItems), new Action<SelfContainedChargeItem>(this.detach_SelfContainedChargeItems));
			this._SkipRentalChargeItems = new EntitySet<SkipRentalChargeItem>(new Action<SkipRentalChargeItem>(this.attach_SkipRentalChargeItems), new Action<SkipRentalChargeItem>(this.detach_SkipRentalChargeItems));
			this._PeriodicChargeItems = new EntitySet<PeriodicChargeItem>(new Action<PeriodicChargeItem>(this.attach_PeriodicChargeItems), new Action<PeriodicChargeItem>(this.detach_PeriodicChargeItems));
			// default(EntityRef<T>) is an empty reference with no entity, so
			// HasLoadedOrAssignedValue starts false. The foreign key setters therefore accept any
			// value until a parent is assigned or loaded.
			this._Invoice = default(EntityRef<Invoice>);
			this._Transaction = default(EntityRef<Transaction>);
			this._License = default(EntityRef<License>);
			this._Bay = default(EntityRef<Bay>);
			this._Supplier = default(EntityRef<Supplier>);
			this._SpreadingSupplier = default(EntityRef<Supplier>);
		}
		
		/// <summary>
		/// Primary key filled by the IDENTITY column. IsDbGenerated leaves it out of INSERT
		/// statements, and AutoSync.OnInsert reads the new value back after the insert, so a new
		/// item shows 0 until SubmitChanges runs. UpdateCheck.Never, as on the other columns here,
		/// leaves the column out of the optimistic concurrency check, so an update is not refused
		/// because another writer changed the row first.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// This same-value guard appears in every column setter. Assigning 5 when Id is
				// already 5 raises neither event, so a redundant set does not mark the row as
				// changed.
				if ((this._Id != value))
				{
					// PropertyChanging is raised before the field changes so that a tracking
					// context still sees the old value. Swapping this line with the assignment
					// would hand the tracker the new value as the original.
					this.SendPropertyChanging();
					this._Id = value;
					// The string passed here is the public property name, which is what bindings
					// and trackers match on.
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// BigInt NOT NULL, so the property is a plain long. A new item starts at 0 until a
		/// transaction is linked, either through this property or through Transaction.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long TransactionId
		{
			get
			{
				return this._TransactionId;
			}
			set
			{
				if ((this._TransactionId != value))
				{
					// This check runs only for a real change, and it refuses that change if the
					// Transaction reference is already loaded or assigned. For example, after
					// item.Transaction = t, setting TransactionId to t.Id passes because the
					// values are equal, but setting any other number throws. To move the item,
					// reassign Transaction instead.
					if (this._Transaction.HasLoadedOrAssignedValue)
					{
						// The throw comes before SendPropertyChanging, so a refused change raises
						// no events and leaves the field untouched.
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TransactionId = value;
					this.SendPropertyChanged("TransactionId");
				}
			}
		}
		
		/// <summary>
		/// DateTime NOT NULL. Left unset, the field holds DateTime.MinValue (year 1), which lies
		/// below the 1753 lower bound of the SQL DateTime type, so callers must give it a real
		/// value before inserting.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}

		/// <summary>
		/// CanBeNull=false mirrors the NOT NULL column, but the setter itself accepts null. A new
		/// instance holds null, so a value must be set before the row is inserted, or the database
		/// rejects it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string CreatedBy
		{
			get
			{
				return this._CreatedBy;
			}
			set
			{
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}
		
		/// <summary>
		/// A nullable Int with no reference object attached. Unlike TransactionId, its setter has
		/// no foreign key guard and accepts any value, including null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventItemTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EventItemTypeId
		{
			get
			{
				return this._EventItemTypeId;
			}
			set
			{
				// Comparing two Nullable<int> values uses the lifted operator. Null against null
				// counts as equal, so no events fire, while null against 0 counts as different and
				// raises both events.
				if ((this._EventItemTypeId != value))
				{
					this.SendPropertyChanging();
					this._EventItemTypeId = value;
					this.SendPropertyChanged("EventItemTypeId");
				}
			}
		}
		
		/// <summary>
		/// The 250-character limit belongs to the column only. This setter stores longer strings,
		/// and the length is first enforced when the row is sent to the database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductCode", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string ProductCode
		{
			get
			{
				return this._ProductCode;
			}
			set
			{
				// String != compares contents, so assigning a different string object with the
				// same characters counts as no change. The comparison is case-sensitive, so
				// replacing "ABC" with "abc" does raise the events.
				if ((this._ProductCode != value))
				{
					this.SendPropertyChanging();
					this._ProductCode = value;
					this.SendPropertyChanged("ProductCode");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) has no practical length limit, unlike the 250 characters allowed for
		/// ProductCode.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProductDescription
		{
			get
			{
				return this._ProductDescription;
			}
			set
			{
				if ((this._ProductDescription != value))
				{
					this.SendPropertyChanging();
					this._ProductDescription = value;
					this.SendPropertyChanged("ProductDescription");
				}
			}
		}
		
		/// <summary>
		/// Nullable whole number. For both the column and the setter's comparison, null and 0 are
		/// distinct values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductCapacity", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductCapacity
		{
			get
			{
				return this._ProductCapacity;
			}
			set
			{
				if ((this._ProductCapacity != value))
				{
					this.SendPropertyChanging();
					this._ProductCapacity = value;
					this.SendPropertyChanged("ProductCapacity");
				}
			}
		}
		
		/// <summary>
		/// Kept independently of ProductCode. Nothing here fills it, checks it against ProductCode
		/// or clears it when the product changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainedInProductCode", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string ContainedInProductCode
		{
			get
			{
				return this._ContainedInProductCode;
			}
			set
			{
				if ((this._ContainedInProductCode != value))
				{
					this.SendPropertyChanging();
					this._ContainedInProductCode = value;
					this.SendPropertyChanged("ContainedInProductCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainedInProductDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContainedInProductDescription
		{
			get
			{
				return this._ContainedInProductDescription;
			}
			set
			{
				if ((this._ContainedInProductDescription != value))
				{
					this.SendPropertyChanging();
					this._ContainedInProductDescription = value;
					this.SendPropertyChanged("ContainedInProductDescription");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,3) keeps three places after the point, leaving at most 15 digits before it.
		/// The decimal comparison in the setter ignores trailing zeros, so replacing 2.5 with 2.500
		/// raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Quantity", DbType="Decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Quantity
		{
			get
			{
				return this._Quantity;
			}
			set
			{
				if ((this._Quantity != value))
				{
					this.SendPropertyChanging();
					this._Quantity = value;
					this.SendPropertyChanged("Quantity");
				}
			}
		}
		
		/// <summary>
		/// SQL Server money keeps four decimal places. The CLR decimal here can carry more, and
		/// this setter does no rounding of its own.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> UnitPrice
		{
			get
			{
				return this._UnitPrice;
			}
			set
			{
				if ((this._UnitPrice != value))
				{
					this.SendPropertyChanging();
					this._UnitPrice = value;
					this.SendPropertyChanged("UnitPrice");
				}
			}
		}
		
		/// <summary>
		/// A column separate from UnitPrice. Nothing in this class picks one over the other, so any
		/// precedence between them is decided by the code that reads them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitPriceOverride", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> UnitPriceOverride
		{
			get
			{
				return this._UnitPriceOverride;
			}
			set
			{
				if ((this._UnitPriceOverride != value))
				{
					this.SendPropertyChanging();
					this._UnitPriceOverride = value;
					this.SendPropertyChanged("UnitPriceOverride");
				}
			}
		}
		
		/// <summary>
		/// Another money column, held apart from UnitPrice and UnitPriceOverride and never derived
		/// from them here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHUnitPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHUnitPrice
		{
			get
			{
				return this._CHUnitPrice;
			}
			set
			{
				if ((this._CHUnitPrice != value))
				{
					this.SendPropertyChanging();
					this._CHUnitPrice = value;
					this.SendPropertyChanged("CHUnitPrice");
				}
			}
		}
		
		/// <summary>
		/// Stored, not computed. This class never multiplies Quantity by a price, so TotalPrice
		/// changes only when something assigns it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TotalPrice
		{
			get
			{
				return this._TotalPrice;
			}
			set
			{
				if ((this._TotalPrice != value))
				{
					this.SendPropertyChanging();
					this._TotalPrice = value;
					this.SendPropertyChanged("TotalPrice");
				}
			}
		}
		
		/// <summary>
		/// Free text up to 250 characters. It is stored apart from WasteTypeDescription, and
		/// nothing here keeps the two in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteType", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string WasteType
		{
			get
			{
				return this._WasteType;
			}
			set
			{
				if ((this._WasteType != value))
				{
					this.SendPropertyChanging();
					this._WasteType = value;
					this.SendPropertyChanged("WasteType");
				}
			}
		}
		
		/// <summary>
		/// A code and description pair with no key link. Changing the code leaves
		/// UnitOfSaleDescription as it was.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleCode", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string UnitOfSaleCode
		{
			get
			{
				return this._UnitOfSaleCode;
			}
			set
			{
				if ((this._UnitOfSaleCode != value))
				{
					this.SendPropertyChanging();
					this._UnitOfSaleCode = value;
					this.SendPropertyChanged("UnitOfSaleCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string UnitOfSaleDescription
		{
			get
			{
				return this._UnitOfSaleDescription;
			}
			set
			{
				if ((this._UnitOfSaleDescription != value))
				{
					this.SendPropertyChanging();
					this._UnitOfSaleDescription = value;
					this.SendPropertyChanged("UnitOfSaleDescription");
				}
			}
		}
		
		/// <summary>
		/// An id column with no EntityRef behind it, so it has no guard, and OutletCode and Outlet
		/// are not refreshed when it changes. The three are independent fields.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OutletId
		{
			get
			{
				return this._OutletId;
			}
			set
			{
				if ((this._OutletId != value))
				{
					this.SendPropertyChanging();
					this._OutletId = value;
					this.SendPropertyChanged("OutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletCode
		{
			get
			{
				return this._OutletCode;
			}
			set
			{
				if ((this._OutletCode != value))
				{
					this.SendPropertyChanging();
					this._OutletCode = value;
					this.SendPropertyChanged("OutletCode");
				}
			}
		}
		
		/// <summary>
		/// Despite its name, this is a text column, not an association. It holds whatever text is
		/// assigned and is unrelated by code to OutletId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Outlet", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Outlet
		{
			get
			{
				return this._Outlet;
			}
			set
			{
				if ((this._Outlet != value))
				{
					this.SendPropertyChanging();
					this._Outlet = value;
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// Nullable Int with no association or guard. It can be set at any time, regardless of the
		/// ProductCode or ProductDescription values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2), so weights keep two decimal places in the column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Grossweight", DbType="decimal(18, 2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Grossweight
		{
			get
			{
				return this._Grossweight;
			}
			set
			{
				if ((this._Grossweight != value))
				{
					this.SendPropertyChanging();
					this._Grossweight = value;
					this.SendPropertyChanged("Grossweight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Tareweight", DbType="decimal(18, 2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Tareweight
		{
			get
			{
				return this._Tareweight;
			}
			set
			{
				if ((this._Tareweight != value))
				{
					this.SendPropertyChanging();
					this._Tareweight = value;
					this.SendPropertyChanged("Tareweight");
				}
			}
		}
		
		/// <summary>
		/// Stored, not computed. No code here subtracts Tareweight from Grossweight, so the three
		/// agree only if the caller keeps them so. For example, a gross weight of 12.50 and a tare
		/// of 4.25 need Netweight set to 8.25 explicitly.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Netweight", DbType="decimal(18, 2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Netweight
		{
			get
			{
				return this._Netweight;
			}
			set
			{
				if ((this._Netweight != value))
				{
					this.SendPropertyChanging();
					this._Netweight = value;
					this.SendPropertyChanged("Netweight");
				}
			}
		}
		
		/// <summary>
		/// Nullable id with no association. ZoneCode and ZoneDescription beside it are plain copies
		/// that this class never reloads from it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZoneId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ZoneId
		{
			get
			{
				return this._ZoneId;
			}
			set
			{
				if ((this._ZoneId != value))
				{
					this.SendPropertyChanging();
					this._ZoneId = value;
					this.SendPropertyChanged("ZoneId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZoneCode", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string ZoneCode
		{
			get
			{
				return this._ZoneCode;
			}
			set
			{
				if ((this._ZoneCode != value))
				{
					this.SendPropertyChanging();
					this._ZoneCode = value;
					this.SendPropertyChanged("ZoneCode");
				}
			}
		}
		
		/// <summary>
		/// Limited to 250 characters, unlike most description columns here, which are MAX.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZoneDescription", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string ZoneDescription
		{
			get
			{
				return this._ZoneDescription;
			}
			set
			{
				if ((this._ZoneDescription != value))
				{
					this.SendPropertyChanging();
					this._ZoneDescription = value;
					this.SendPropertyChanged("ZoneDescription");
				}
			}
		}
		
		/// <summary>
		/// Same pattern as ZoneId: a bare id column, with the code and description stored
		/// separately.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AreaId
		{
			get
			{
				return this._AreaId;
			}
			set
			{
				if ((this._AreaId != value))
				{
					this.SendPropertyChanging();
					this._AreaId = value;
					this.SendPropertyChanged("AreaId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaCode", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string AreaCode
		{
			get
			{
				return this._AreaCode;
			}
			set
			{
				if ((this._AreaCode != value))
				{
					this.SendPropertyChanging();
					this._AreaCode = value;
					this.SendPropertyChanged("AreaCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaDescription", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string AreaDescription
		{
			get
			{
				return this._AreaDescription;
			}
			set
			{
				if ((this._AreaDescription != value))
				{
					this.SendPropertyChanging();
					this._AreaDescription = value;
					this.SendPropertyChanged("AreaDescription");
				}
			}
		}
		
		/// <summary>
		/// Int, so only whole numbers are stored, unlike the decimal weight columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Volume", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Volume
		{
			get
			{
				return this._Volume;
			}
			set
			{
				if ((this._Volume != value))
				{
					this.SendPropertyChanging();
					this._Volume = value;
					this.SendPropertyChanged("Volume");
				}
			}
		}
		
		/// <summary>
		/// Up to 50 characters. The setter does not check the length.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Quality", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Quality
		{
			get
			{
				return this._Quality;
			}
			set
			{
				if ((this._Quality != value))
				{
					this.SendPropertyChanging();
					this._Quality = value;
					this.SendPropertyChanged("Quality");
				}
			}
		}
		
		/// <summary>
		/// Int, whole numbers only. Nothing here relates it to the decimal Netweight or Quantity
		/// values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Tonnes", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Tonnes
		{
			get
			{
				return this._Tonnes;
			}
			set
			{
				if ((this._Tonnes != value))
				{
					this.SendPropertyChanging();
					this._Tonnes = value;
					this.SendPropertyChanged("Tonnes");
				}
			}
		}
		
		/// <summary>
		/// Nullable foreign key to Invoice, where null means no invoice. It is guarded like
		/// TransactionId: once Invoice has been loaded or assigned, a different value throws, so
		/// detach the item with Invoice = null rather than InvoiceId = null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> InvoiceId
		{
			get
			{
				return this._InvoiceId;
			}
			set
			{
				if ((this._InvoiceId != value))
				{
					// HasLoadedOrAssignedValue also becomes true after a deferred load has fetched
					// the invoice. Merely reading the Invoice property can therefore make later
					// changes to InvoiceId throw.
					if (this._Invoice.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._InvoiceId = value;
					this.SendPropertyChanged("InvoiceId");
				}
			}
		}
		
		/// <summary>
		/// A code of up to 50 characters, stored beside VatRate. Nothing here looks the rate up
		/// from the code.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatCode", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string VatCode
		{
			get
			{
				return this._VatCode;
			}
			set
			{
				if ((this._VatCode != value))
				{
					this.SendPropertyChanging();
					this._VatCode = value;
					this.SendPropertyChanged("VatCode");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,3), like Quantity, so a rate keeps three decimal places.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatRate", DbType="Decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> VatRate
		{
			get
			{
				return this._VatRate;
			}
			set
			{
				if ((this._VatRate != value))
				{
					this.SendPropertyChanging();
					this._VatRate = value;
					this.SendPropertyChanged("VatRate");
				}
			}
		}
		
		/// <summary>
		/// A bare nullable id with no association or guard. Changing it leaves TaxCode and TaxRate
		/// untouched.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TaxCodeId
		{
			get
			{
				return this._TaxCodeId;
			}
			set
			{
				if ((this._TaxCodeId != value))
				{
					this.SendPropertyChanging();
					this._TaxCodeId = value;
					this.SendPropertyChanged("TaxCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxCode", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string TaxCode
		{
			get
			{
				return this._TaxCode;
			}
			set
			{
				if ((this._TaxCode != value))
				{
					this.SendPropertyChanging();
					this._TaxCode = value;
					this.SendPropertyChanged("TaxCode");
				}
			}
		}
		
		/// <summary>
		/// Three decimal places, like VatRate. It is kept as a separate column with no link between
		/// the two.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxRate", DbType="Decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TaxRate
		{
			get
			{
				return this._TaxRate;
			}
			set
			{
				if ((this._TaxRate != value))
				{
					this.SendPropertyChanging();
					this._TaxRate = value;
					this.SendPropertyChanged("TaxRate");
				}
			}
		}
		
		/// <summary>
		/// A stored money amount. Nothing in this class computes Tax from TaxRate and TaxLiable, so
		/// all three are set independently.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Tax", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Tax
		{
			get
			{
				return this._Tax;
			}
			set
			{
				if ((this._Tax != value))
				{
					this.SendPropertyChanging();
					this._Tax = value;
					this.SendPropertyChanged("Tax");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxLiable", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TaxLiable
		{
			get
			{
				return this._TaxLiable;
			}
			set
			{
				if ((this._TaxLiable != value))
				{
					this.SendPropertyChanging();
					this._TaxLiable = value;
					this.SendPropertyChanged("TaxLiable");
				}
			}
		}
		
		/// <summary>
		/// A nullable Bit, so it has three states: true, false or null. The setter treats each of
		/// the three as distinct.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxInclusive", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> TaxInclusive
		{
			get
			{
				return this._TaxInclusive;
			}
			set
			{
				if ((this._TaxInclusive != value))
				{
					this.SendPropertyChanging();
					this._TaxInclusive = value;
					this.SendPropertyChanged("TaxInclusive");
				}
			}
		}
		
		/// <summary>
		/// Money. Nothing here derives it from HaulSellUnitPrice or any quantity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulSellPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulSellPrice
		{
			get
			{
				return this._HaulSellPrice;
			}
			set
			{
				if ((this._HaulSellPrice != value))
				{
					this.SendPropertyChanging();
					this._HaulSellPrice = value;
					this.SendPropertyChanged("HaulSellPrice");
				}
			}
		}
		
		/// <summary>
		/// The setter compares arrays by reference. Assigning a new array with identical bytes
		/// raises both events, while editing the stored array in place raises none.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Signature1", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] Signature1
		{
			get
			{
				return this._Signature1;
			}
			set
			{
				if ((this._Signature1 != value))
				{
					this.SendPropertyChanging();
					this._Signature1 = value;
					this.SendPropertyChanged("Signature1");
				}
			}
		}
		
		/// <summary>
		/// Follows the same reference comparison as Signature1. The two signatures and their
		/// SignedBy names are four independent columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Signature2", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] Signature2
		{
			get
			{
				return this._Signature2;
			}
			set
			{
				if ((this._Signature2 != value))
				{
					this.SendPropertyChanging();
					this._Signature2 = value;
					this.SendPropertyChanged("Signature2");
				}
			}
		}
		
		/// <summary>
		/// VarChar(MAX) is non-Unicode, unlike the NVarChar text columns around it, so characters
		/// outside the database code page are not kept as typed.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Notes
		{
			get
			{
				return this._Notes;
			}
			set
			{
				if ((this._Notes != value))
				{
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime. Nothing in this class stamps it when other properties change, so
		/// callers must set it themselves.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastModified
		{
			get
			{
				return this._LastModified;
			}
			set
			{
				if ((this._LastModified != value))
				{
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
				}
			}
		}
		
		/// <summary>
		/// Like LastModified, this is only written when assigned; no setter here fills it in.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedBy
		{
			get
			{
				return this._LastModifiedBy;
			}
			set
			{
				if ((this._LastModifiedBy != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedBy = value;
					this.SendPropertyChanged("LastModifiedBy");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL mapped to bool. Setting it only changes the flag and does not remove the
		/// row, and nothing in this class filters on it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Deleted
		{
			get
			{
				return this._Deleted;
			}
			set
			{
				if ((this._Deleted != value))
				{
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
				}
			}
		}
		
		/// <summary>
		/// Money, stored beside the other price columns and not computed from them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippNett", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TippNett
		{
			get
			{
				return this._TippNett;
			}
			set
			{
				if ((this._TippNett != value))
				{
					this.SendPropertyChanging();
					this._TippNett = value;
					this.SendPropertyChanged("TippNett");
				}
			}
		}
		
		/// <summary>
		/// Up to 250 characters, held as free text with no lookup.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCCode", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string EWCCode
		{
			get
			{
				return this._EWCCode;
			}
			set
			{
				if ((this._EWCCode != value))
				{
					this.SendPropertyChanging();
					this._EWCCode = value;
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, so a new item starts false until set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateInvoice", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreateInvoice
		{
			get
			{
				return this._CreateInvoice;
			}
			set
			{
				if ((this._CreateInvoice != value))
				{
					this.SendPropertyChanging();
					this._CreateInvoice = value;
					this.SendPropertyChanged("CreateInvoice");
				}
			}
		}
		
		/// <summary>
		/// A bare nullable id. LocationCode and LocationDescription are separate copies and are not
		/// refreshed from it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LocationId
		{
			get
			{
				return this._LocationId;
			}
			set
			{
				if ((this._LocationId != value))
				{
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationCode", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string LocationCode
		{
			get
			{
				return this._LocationCode;
			}
			set
			{
				if ((this._LocationCode != value))
				{
					this.SendPropertyChanging();
					this._LocationCode = value;
					this.SendPropertyChanged("LocationCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LocationDescription
		{
			get
			{
				return this._LocationDescription;
			}
			set
			{
				if ((this._LocationDescription != value))
				{
					this.SendPropertyChanging();
					this._LocationDescription = value;
					this.SendPropertyChanged("LocationDescription");
				}
			}
		}
		
		/// <summary>
		/// The same id, code and description pattern as LocationId, with no association and no
		/// guard.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActivityId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ActivityId
		{
			get
			{
				return this._ActivityId;
			}
			set
			{
				if ((this._ActivityId != value))
				{
					this.SendPropertyChanging();
					this._ActivityId = value;
					this.SendPropertyChanged("ActivityId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActivityCode", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string ActivityCode
		{
			get
			{
				return this._ActivityCode;
			}
			set
			{
				if ((this._ActivityCode != value))
				{
					this.SendPropertyChanging();
					this._ActivityCode = value;
					this.SendPropertyChanged("ActivityCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActivityDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ActivityDescription
		{
			get
			{
				return this._ActivityDescription;
			}
			set
			{
				if ((this._ActivityDescription != value))
				{
					this.SendPropertyChanging();
					this._ActivityDescription = value;
					this.SendPropertyChanged("ActivityDescription");
				}
			}
		}
		
		/// <summary>
		/// Kept separately from Signature1. Nothing here clears the name when the signature bytes
		/// change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Signature1SignedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Signature1SignedBy
		{
			get
			{
				return this._Signature1SignedBy;
			}
			set
			{
				if ((this._Signature1SignedBy != value))
				{
					this.SendPropertyChanging();
					this._Signature1SignedBy = value;
					this.SendPropertyChanged("Signature1SignedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Signature2SignedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Signature2SignedBy
		{
			get
			{
				return this._Signature2SignedBy;
			}
			set
			{
				if ((this._Signature2SignedBy != value))
				{
					this.SendPropertyChanging();
					this._Signature2SignedBy = value;
					this.SendPropertyChanged("Signature2SignedBy");
				}
			}
		}
		
		/// <summary>
		/// Decimal(9,2) is narrower than Quantity's Decimal(18,3): two places and at most
		/// 9999999.99. No check here compares it to Quantity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuantityRequired", DbType="Decimal(9,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> QuantityRequired
		{
			get
			{
				return this._QuantityRequired;
			}
			set
			{
				if ((this._QuantityRequired != value))
				{
					this.SendPropertyChanging();
					this._QuantityRequired = value;
					this.SendPropertyChanged("QuantityRequired");
				}
			}
		}
		
		/// <summary>
		/// A nullable DateTime, set independently of Tareweight; changing the weight does not
		/// update this time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TareDateTime
		{
			get
			{
				return this._TareDateTime;
			}
			set
			{
				if ((this._TareDateTime != value))
				{
					this.SendPropertyChanging();
					this._TareDateTime = value;
					this.SendPropertyChanged("TareDateTime");
				}
			}
		}
		
		/// <summary>
		/// The counterpart of TareDateTime for the gross reading. It has no ordering check against
		/// TareDateTime.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> GrossDateTime
		{
			get
			{
				return this._GrossDateTime;
			}
			set
			{
				if ((this._GrossDateTime != value))
				{
					this.SendPropertyChanging();
					this._GrossDateTime = value;
					this.SendPropertyChanged("GrossDateTime");
				}
			}
		}
		
		/// <summary>
		/// At most 10 characters, stored as text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareType", DbType="NVarChar(10)", UpdateCheck=UpdateCheck.Never)]
		public string TareType
		{
			get
			{
				return this._TareType;
			}
			set
			{
				if ((this._TareType != value))
				{
					this.SendPropertyChanging();
					this._TareType = value;
					this.SendPropertyChanged("TareType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossType", DbType="NVarChar(10)", UpdateCheck=UpdateCheck.Never)]
		public string GrossType
		{
			get
			{
				return this._GrossType;
			}
			set
			{
				if ((this._GrossType != value))
				{
					this.SendPropertyChanging();
					this._GrossType = value;
					this.SendPropertyChanged("GrossType");
				}
			}
		}
		
		/// <summary>
		/// A plain nullable long with no association, so nothing here confirms that the referenced
		/// item exists.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditTransactionItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> CreditTransactionItemId
		{
			get
			{
				return this._CreditTransactionItemId;
			}
			set
			{
				if ((this._CreditTransactionItemId != value))
				{
					this.SendPropertyChanging();
					this._CreditTransactionItemId = value;
					this.SendPropertyChanged("CreditTransactionItemId");
				}
			}
		}
		
		/// <summary>
		/// Char(1) maps to a nullable char: exactly one character or null. A longer string cannot
		/// be assigned here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulBuyUnit", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> HaulBuyUnit
		{
			get
			{
				return this._HaulBuyUnit;
			}
			set
			{
				if ((this._HaulBuyUnit != value))
				{
					this.SendPropertyChanging();
					this._HaulBuyUnit = value;
					this.SendPropertyChanged("HaulBuyUnit");
				}
			}
		}
		
		/// <summary>
		/// Money. Nothing here multiplies it by a quantity to produce HaulBuyPrice.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulBuyUnitPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulBuyUnitPrice
		{
			get
			{
				return this._HaulBuyUnitPrice;
			}
			set
			{
				if ((this._HaulBuyUnitPrice != value))
				{
					this.SendPropertyChanging();
					this._HaulBuyUnitPrice = value;
					this.SendPropertyChanged("HaulBuyUnitPrice");
				}
			}
		}
		
		/// <summary>
		/// Stored, not derived from HaulBuyUnitPrice in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulBuyPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulBuyPrice
		{
			get
			{
				return this._HaulBuyPrice;
			}
			set
			{
				if ((this._HaulBuyPrice != value))
				{
					this.SendPropertyChanging();
					this._HaulBuyPrice = value;
					this.SendPropertyChanged("HaulBuyPrice");
				}
			}
		}
		
		/// <summary>
		/// Money, the sell-side counterpart of HaulBuyUnitPrice, also set independently.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulSellUnitPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulSellUnitPrice
		{
			get
			{
				return this._HaulSellUnitPrice;
			}
			set
			{
				if ((this._HaulSellUnitPrice != value))
				{
					this.SendPropertyChanging();
					this._HaulSellUnitPrice = value;
					this.SendPropertyChanged("HaulSellUnitPrice");
				}
			}
		}
		
		/// <summary>
		/// Money. TotalProductPrice is a separate column, and nothing here keeps the two in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProductPrice
		{
			get
			{
				return this._ProductPrice;
			}
			set
			{
				if ((this._ProductPrice != value))
				{
					this.SendPropertyChanging();
					this._ProductPrice = value;
					this.SendPropertyChanged("ProductPrice");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL. Nothing in this class raises it automatically when a price setter runs.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PricePerUnitModifiedAtWeighbridge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PricePerUnitModifiedAtWeighbridge
		{
			get
			{
				return this._PricePerUnitModifiedAtWeighbridge;
			}
			set
			{
				if ((this._PricePerUnitModifiedAtWeighbridge != value))
				{
					this.SendPropertyChanging();
					this._PricePerUnitModifiedAtWeighbridge = value;
					this.SendPropertyChanged("PricePerUnitModifiedAtWeighbridge");
				}
			}
		}
		
		/// <summary>
		/// Up to 100 characters of free text. Analysis1, Analysis2 and Analysis3 are three
		/// independent columns with the same size.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis1", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis1
		{
			get
			{
				return this._Analysis1;
			}
			set
			{
				if ((this._Analysis1 != value))
				{
					this.SendPropertyChanging();
					this._Analysis1 = value;
					this.SendPropertyChanged("Analysis1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis2", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis2
		{
			get
			{
				return this._Analysis2;
			}
			set
			{
				if ((this._Analysis2 != value))
				{
					this.SendPropertyChanging();
					this._Analysis2 = value;
					this.SendPropertyChanged("Analysis2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis3", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis3
		{
			get
			{
				return this._Analysis3;
			}
			set
			{
				if ((this._Analysis3 != value))
				{
					this.SendPropertyChanging();
					this._Analysis3 = value;
					this.SendPropertyChanged("Analysis3");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL. It is not set by the MinPrice or MaxPrice setters, which only store their
		/// own values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MinMaxPriceAdjusted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MinMaxPriceAdjusted
		{
			get
			{
				return this._MinMaxPriceAdjusted;
			}
			set
			{
				if ((this._MinMaxPriceAdjusted != value))
				{
					this.SendPropertyChanging();
					this._MinMaxPriceAdjusted = value;
					this.SendPropertyChanged("MinMaxPriceAdjusted");
				}
			}
		}
		
		/// <summary>
		/// The DbType says only bit, without NOT NULL, but the property is a plain bool, so it can
		/// hold only true or false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TBC", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool TBC
		{
			get
			{
				return this._TBC;
			}
			set
			{
				if ((this._TBC != value))
				{
					this.SendPropertyChanging();
					this._TBC = value;
					this.SendPropertyChanged("TBC");
				}
			}
		}
		
		/// <summary>
		/// Same mapping as TBC: a bit column read into a plain bool.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HandheldCalcPrices", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool HandheldCalcPrices
		{
			get
			{
				return this._HandheldCalcPrices;
			}
			set
			{
				if ((this._HandheldCalcPrices != value))
				{
					this.SendPropertyChanging();
					this._HandheldCalcPrices = value;
					this.SendPropertyChanged("HandheldCalcPrices");
				}
			}
		}
		
		/// <summary>
		/// Limited to 200 characters, shorter than ProductCode's 250.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductGroupCode", DbType="nvarchar(200)", UpdateCheck=UpdateCheck.Never)]
		public string ProductGroupCode
		{
			get
			{
				return this._ProductGroupCode;
			}
			set
			{
				if ((this._ProductGroupCode != value))
				{
					this.SendPropertyChanging();
					this._ProductGroupCode = value;
					this.SendPropertyChanged("ProductGroupCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductGroupDesc", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string ProductGroupDesc
		{
			get
			{
				return this._ProductGroupDesc;
			}
			set
			{
				if ((this._ProductGroupDesc != value))
				{
					this.SendPropertyChanging();
					this._ProductGroupDesc = value;
					this.SendPropertyChanged("ProductGroupDesc");
				}
			}
		}
		
		/// <summary>
		/// A bare nullable id. ProductGroupCode and ProductGroupDesc are separate copies of text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductGroupId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductGroupId
		{
			get
			{
				return this._ProductGroupId;
			}
			set
			{
				if ((this._ProductGroupId != value))
				{
					this.SendPropertyChanging();
					this._ProductGroupId = value;
					this.SendPropertyChanged("ProductGroupId");
				}
			}
		}
		
		/// <summary>
		/// Char(1) mapped to a nullable char, like HaulBuyUnit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulSellUnit", DbType="char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> HaulSellUnit
		{
			get
			{
				return this._HaulSellUnit;
			}
			set
			{
				if ((this._HaulSellUnit != value))
				{
					this.SendPropertyChanging();
					this._HaulSellUnit = value;
					this.SendPropertyChanged("HaulSellUnit");
				}
			}
		}
		
		/// <summary>
		/// Money, kept apart from CHUnitPrice and never derived from it here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHBuyPrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHBuyPrice
		{
			get
			{
				return this._CHBuyPrice;
			}
			set
			{
				if ((this._CHBuyPrice != value))
				{
					this.SendPropertyChanging();
					this._CHBuyPrice = value;
					this.SendPropertyChanged("CHBuyPrice");
				}
			}
		}
		
		/// <summary>
		/// Supplier code text only. It is unrelated to the Supplier association, which uses
		/// PurchaseSupplierId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHSupplierCode", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string CHSupplierCode
		{
			get
			{
				return this._CHSupplierCode;
			}
			set
			{
				if ((this._CHSupplierCode != value))
				{
					this.SendPropertyChanging();
					this._CHSupplierCode = value;
					this.SendPropertyChanged("CHSupplierCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHSupplierDescription", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string CHSupplierDescription
		{
			get
			{
				return this._CHSupplierDescription;
			}
			set
			{
				if ((this._CHSupplierDescription != value))
				{
					this.SendPropertyChanging();
					this._CHSupplierDescription = value;
					this.SendPropertyChanged("CHSupplierDescription");
				}
			}
		}
		
		/// <summary>
		/// Up to 100 characters. SkipDeliveredNo and SkipCollectedNo are independent columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipDeliveredNo", DbType="nvarchar(100)", UpdateCheck=UpdateCheck.Never)]
		public string SkipDeliveredNo
		{
			get
			{
				return this._SkipDeliveredNo;
			}
			set
			{
				if ((this._SkipDeliveredNo != value))
				{
					this.SendPropertyChanging();
					this._SkipDeliveredNo = value;
					this.SendPropertyChanged("SkipDeliveredNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipCollectedNo", DbType="nvarchar(100)", UpdateCheck=UpdateCheck.Never)]
		public string SkipCollectedNo
		{
			get
			{
				return this._SkipCollectedNo;
			}
			set
			{
				if ((this._SkipCollectedNo != value))
				{
					this.SendPropertyChanging();
					this._SkipCollectedNo = value;
					this.SendPropertyChanged("SkipCollectedNo");
				}
			}
		}
		
		/// <summary>
		/// Stored as a bit and read into a plain bool.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsProductExchange", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool IsProductExchange
		{
			get
			{
				return this._IsProductExchange;
			}
			set
			{
				if ((this._IsProductExchange != value))
				{
					this.SendPropertyChanging();
					this._IsProductExchange = value;
					this.SendPropertyChanged("IsProductExchange");
				}
			}
		}
		
		/// <summary>
		/// MAX-length text kept beside WasteType, with nothing here linking the two.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeDescription", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string WasteTypeDescription
		{
			get
			{
				return this._WasteTypeDescription;
			}
			set
			{
				if ((this._WasteTypeDescription != value))
				{
					this.SendPropertyChanging();
					this._WasteTypeDescription = value;
					this.SendPropertyChanged("WasteTypeDescription");
				}
			}
		}
		
		/// <summary>
		/// A code and description pair, each up to 250 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PenCode", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string PenCode
		{
			get
			{
				return this._PenCode;
			}
			set
			{
				if ((this._PenCode != value))
				{
					this.SendPropertyChanging();
					this._PenCode = value;
					this.SendPropertyChanged("PenCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PenDescription", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string PenDescription
		{
			get
			{
				return this._PenDescription;
			}
			set
			{
				if ((this._PenDescription != value))
				{
					this.SendPropertyChanging();
					this._PenDescription = value;
					this.SendPropertyChanged("PenDescription");
				}
			}
		}
		
		/// <summary>
		/// Up to 50 characters. The tare and gross tally numbers are separate columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareTallyNo", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string TareTallyNo
		{
			get
			{
				return this._TareTallyNo;
			}
			set
			{
				if ((this._TareTallyNo != value))
				{
					this.SendPropertyChanging();
					this._TareTallyNo = value;
					this.SendPropertyChanged("TareTallyNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossTallyNo", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string GrossTallyNo
		{
			get
			{
				return this._GrossTallyNo;
			}
			set
			{
				if ((this._GrossTallyNo != value))
				{
					this.SendPropertyChanging();
					this._GrossTallyNo = value;
					this.SendPropertyChanged("GrossTallyNo");
				}
			}
		}
		
		/// <summary>
		/// The property is long? but the mapped DbType is Int, so values the column can keep stay
		/// within the 32-bit range, up to 2,147,483,647.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginalTransactionItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> OriginalTransactionItemId
		{
			get
			{
				return this._OriginalTransactionItemId;
			}
			set
			{
				if ((this._OriginalTransactionItemId != value))
				{
					this.SendPropertyChanging();
					this._OriginalTransactionItemId = value;
					this.SendPropertyChanged("OriginalTransactionItemId");
				}
			}
		}
		
		/// <summary>
		/// An int? over a tinyint column, which holds only 0 to 255. An int outside that range fits
		/// the property but not the column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditingType", DbType="tinyint", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CreditingType
		{
			get
			{
				return this._CreditingType;
			}
			set
			{
				if ((this._CreditingType != value))
				{
					this.SendPropertyChanging();
					this._CreditingType = value;
					this.SendPropertyChanged("CreditingType");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,3), the same precision as Quantity. Nothing here limits it to Quantity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditedQuantity", DbType="decimal(18, 3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CreditedQuantity
		{
			get
			{
				return this._CreditedQuantity;
			}
			set
			{
				if ((this._CreditedQuantity != value))
				{
					this.SendPropertyChanging();
					this._CreditedQuantity = value;
					this.SendPropertyChanged("CreditedQuantity");
				}
			}
		}
		
		/// <summary>
		/// Up to 250 characters. It is separate from OrderNo further down.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderNo", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string CustomerOrderNo
		{
			get
			{
				return this._CustomerOrderNo;
			}
			set
			{
				if ((this._CustomerOrderNo != value))
				{
					this.SendPropertyChanging();
					this._CustomerOrderNo = value;
					this.SendPropertyChanged("CustomerOrderNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SingleInvoiceType", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool SingleInvoiceType
		{
			get
			{
				return this._SingleInvoiceType;
			}
			set
			{
				if ((this._SingleInvoiceType != value))
				{
					this.SendPropertyChanging();
					this._SingleInvoiceType = value;
					this.SendPropertyChanged("SingleInvoiceType");
				}
			}
		}
		
		/// <summary>
		/// At most one character, held as a string, unlike the Char(1) columns that map to char?.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletType", DbType="nvarchar(1)", UpdateCheck=UpdateCheck.Never)]
		public string OutletType
		{
			get
			{
				return this._OutletType;
			}
			set
			{
				if ((this._OutletType != value))
				{
					this.SendPropertyChanging();
					this._OutletType = value;
					this.SendPropertyChanged("OutletType");
				}
			}
		}
		
		/// <summary>
		/// A bare nullable bigint with no association.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractItemId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> ContractItemId
		{
			get
			{
				return this._ContractItemId;
			}
			set
			{
				if ((this._ContractItemId != value))
				{
					this.SendPropertyChanging();
					this._ContractItemId = value;
					this.SendPropertyChanged("ContractItemId");
				}
			}
		}
		
		/// <summary>
		/// Money, stored rather than calculated from the price columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Revenue", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Revenue
		{
			get
			{
				return this._Revenue;
			}
			set
			{
				if ((this._Revenue != value))
				{
					this.SendPropertyChanging();
					this._Revenue = value;
					this.SendPropertyChanged("Revenue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CertificateOfDestructionReqd", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool CertificateOfDestructionReqd
		{
			get
			{
				return this._CertificateOfDestructionReqd;
			}
			set
			{
				if ((this._CertificateOfDestructionReqd != value))
				{
					this.SendPropertyChanging();
					this._CertificateOfDestructionReqd = value;
					this.SendPropertyChanged("CertificateOfDestructionReqd");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, so a new item starts false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateInvoiceSelfBill", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreateInvoiceSelfBill
		{
			get
			{
				return this._CreateInvoiceSelfBill;
			}
			set
			{
				if ((this._CreateInvoiceSelfBill != value))
				{
					this.SendPropertyChanging();
					this._CreateInvoiceSelfBill = value;
					this.SendPropertyChanged("CreateInvoiceSelfBill");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, independent of CreateInvoiceSelfBill; setting one does not change the
		/// other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnHoldSelfBill", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool OnHoldSelfBill
		{
			get
			{
				return this._OnHoldSelfBill;
			}
			set
			{
				if ((this._OnHoldSelfBill != value))
				{
					this.SendPropertyChanging();
					this._OnHoldSelfBill = value;
					this.SendPropertyChanged("OnHoldSelfBill");
				}
			}
		}
		
		/// <summary>
		/// A bare nullable bigint; nothing here links it to a document row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierSelfBilledDocId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> HaulierSelfBilledDocId
		{
			get
			{
				return this._HaulierSelfBilledDocId;
			}
			set
			{
				if ((this._HaulierSelfBilledDocId != value))
				{
					this.SendPropertyChanging();
					this._HaulierSelfBilledDocId = value;
					this.SendPropertyChanged("HaulierSelfBilledDocId");
				}
			}
		}
		
		/// <summary>
		/// The DbType is decimal with no precision or scale, which SQL Server reads as
		/// decimal(18,0), a whole number.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageOverTNS", DbType="decimal", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageOverTNS
		{
			get
			{
				return this._TonnageOverTNS;
			}
			set
			{
				if ((this._TonnageOverTNS != value))
				{
					this.SendPropertyChanging();
					this._TonnageOverTNS = value;
					this.SendPropertyChanged("TonnageOverTNS");
				}
			}
		}
		
		/// <summary>
		/// The same unqualified decimal DbType as TonnageOverTNS.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHTonnageOverTNS", DbType="decimal", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHTonnageOverTNS
		{
			get
			{
				return this._CHTonnageOverTNS;
			}
			set
			{
				if ((this._CHTonnageOverTNS != value))
				{
					this.SendPropertyChanging();
					this._CHTonnageOverTNS = value;
					this.SendPropertyChanged("CHTonnageOverTNS");
				}
			}
		}
		
		/// <summary>
		/// The property is long? while the DbType is int, so stored values are limited to the
		/// 32-bit range.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PortalId
		{
			get
			{
				return this._PortalId;
			}
			set
			{
				if ((this._PortalId != value))
				{
					this.SendPropertyChanging();
					this._PortalId = value;
					this.SendPropertyChanged("PortalId");
				}
			}
		}
		
		/// <summary>
		/// A nullable bit, so the setter distinguishes true, false and null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalCreated", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> PortalCreated
		{
			get
			{
				return this._PortalCreated;
			}
			set
			{
				if ((this._PortalCreated != value))
				{
					this.SendPropertyChanging();
					this._PortalCreated = value;
					this.SendPropertyChanged("PortalCreated");
				}
			}
		}
		
		/// <summary>
		/// Up to 200 characters. It is a separate column from CustomerOrderNo.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderNo", DbType="nvarchar(200)", UpdateCheck=UpdateCheck.Never)]
		public string OrderNo
		{
			get
			{
				return this._OrderNo;
			}
			set
			{
				if ((this._OrderNo != value))
				{
					this.SendPropertyChanging();
					this._OrderNo = value;
					this.SendPropertyChanged("OrderNo");
				}
			}
		}
		
		/// <summary>
		/// Up to 200 characters. RoundTemplateName, RoundWeek and RoundDay are three separate text
		/// columns with no checks between them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTemplateName", DbType="nvarchar(200)", UpdateCheck=UpdateCheck.Never)]
		public string RoundTemplateName
		{
			get
			{
				return this._RoundTemplateName;
			}
			set
			{
				if ((this._RoundTemplateName != value))
				{
					this.SendPropertyChanging();
					this._RoundTemplateName = value;
					this.SendPropertyChanged("RoundTemplateName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundWeek", DbType="nvarchar(200)", UpdateCheck=UpdateCheck.Never)]
		public string RoundWeek
		{
			get
			{
				return this._RoundWeek;
			}
			set
			{
				if ((this._RoundWeek != value))
				{
					this.SendPropertyChanging();
					this._RoundWeek = value;
					this.SendPropertyChanged("RoundWeek");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundDay", DbType="nvarchar(200)", UpdateCheck=UpdateCheck.Never)]
		public string RoundDay
		{
			get
			{
				return this._RoundDay;
			}
			set
			{
				if ((this._RoundDay != value))
				{
					this.SendPropertyChanging();
					this._RoundDay = value;
					this.SendPropertyChanged("RoundDay");
				}
			}
		}
		
		/// <summary>
		/// Char(1) mapped to a nullable char.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SurchargeBuyOrSell", DbType="char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> SurchargeBuyOrSell
		{
			get
			{
				return this._SurchargeBuyOrSell;
			}
			set
			{
				if ((this._SurchargeBuyOrSell != value))
				{
					this.SendPropertyChanging();
					this._SurchargeBuyOrSell = value;
					this.SendPropertyChanged("SurchargeBuyOrSell");
				}
			}
		}
		
		/// <summary>
		/// A long? over an int column, so stored values stay within the 32-bit range.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderChargeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipOrderChargeId
		{
			get
			{
				return this._SkipOrderChargeId;
			}
			set
			{
				if ((this._SkipOrderChargeId != value))
				{
					this.SendPropertyChanging();
					this._SkipOrderChargeId = value;
					this.SendPropertyChanged("SkipOrderChargeId");
				}
			}
		}
		
		/// <summary>
		/// The property is LoadingPoint, while the backing field and Storage name
		/// _LoadingPointName. With no Name given, the column name comes from the property.
		/// Notifications use LoadingPoint, so any rename must change the attribute, the field and
		/// the string together.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingPointName", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string LoadingPoint
		{
			get
			{
				return this._LoadingPointName;
			}
			set
			{
				if ((this._LoadingPointName != value))
				{
					this.SendPropertyChanging();
					this._LoadingPointName = value;
					this.SendPropertyChanged("LoadingPoint");
				}
			}
		}
		
		/// <summary>
		/// Stored as a bit and read into a plain bool.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceIncludeOverride", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool InvoiceIncludeOverride
		{
			get
			{
				return this._InvoiceIncludeOverride;
			}
			set
			{
				if ((this._InvoiceIncludeOverride != value))
				{
					this.SendPropertyChanging();
					this._InvoiceIncludeOverride = value;
					this.SendPropertyChanged("InvoiceIncludeOverride");
				}
			}
		}
		
		/// <summary>
		/// Stored as a bit and read into a plain bool.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsNonFerrous", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool IsNonFerrous
		{
			get
			{
				return this._IsNonFerrous;
			}
			set
			{
				if ((this._IsNonFerrous != value))
				{
					this.SendPropertyChanging();
					this._IsNonFerrous = value;
					this.SendPropertyChanged("IsNonFerrous");
				}
			}
		}
		
		/// <summary>
		/// Up to 250 characters. The RMC code columns are 250 characters and their descriptions up
		/// to 500, each pair set independently.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCMixTypeCode", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string RMCMixTypeCode
		{
			get
			{
				return this._RMCMixTypeCode;
			}
			set
			{
				if ((this._RMCMixTypeCode != value))
				{
					this.SendPropertyChanging();
					this._RMCMixTypeCode = value;
					this.SendPropertyChanged("RMCMixTypeCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCMixTypeDescription", DbType="nvarchar(500)", UpdateCheck=UpdateCheck.Never)]
		public string RMCMixTypeDescription
		{
			get
			{
				return this._RMCMixTypeDescription;
			}
			set
			{
				if ((this._RMCMixTypeDescription != value))
				{
					this.SendPropertyChanging();
					this._RMCMixTypeDescription = value;
					this.SendPropertyChanged("RMCMixTypeDescription");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCAggregateSizeCode", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string RMCAggregateSizeCode
		{
			get
			{
				return this._RMCAggregateSizeCode;
			}
			set
			{
				if ((this._RMCAggregateSizeCode != value))
				{
					this.SendPropertyChanging();
					this._RMCAggregateSizeCode = value;
					this.SendPropertyChanged("RMCAggregateSizeCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCAggregateSizeDescription", DbType="nvarchar(500)", UpdateCheck=UpdateCheck.Never)]
		public string RMCAggregateSizeDescription
		{
			get
			{
				return this._RMCAggregateSizeDescription;
			}
			set
			{
				if ((this._RMCAggregateSizeDescription != value))
				{
					this.SendPropertyChanging();
					this._RMCAggregateSizeDescription = value;
					this.SendPropertyChanged("RMCAggregateSizeDescription");
				}
			}
		}
		
		/// <summary>
		/// A nullable whole number, with no range check in the setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCMinimumCemContent", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RMCMinimumCemContent
		{
			get
			{
				return this._RMCMinimumCemContent;
			}
			set
			{
				if ((this._RMCMinimumCemContent != value))
				{
					this.SendPropertyChanging();
					this._RMCMinimumCemContent = value;
					this.SendPropertyChanged("RMCMinimumCemContent");
				}
			}
		}
		
		/// <summary>
		/// A code of up to 250 characters. RMCSlumpDescription and RMCSlumpValue further down are
		/// separate columns that are not filled from it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCSlumpCode", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string RMCSlumpCode
		{
			get
			{
				return this._RMCSlumpCode;
			}
			set
			{
				if ((this._RMCSlumpCode != value))
				{
					this.SendPropertyChanging();
					this._RMCSlumpCode = value;
					this.SendPropertyChanged("RMCSlumpCode");
				}
			}
		}
		
		/// <summary>
		/// Up to 500 characters of reference text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCBatchBookRef", DbType="nvarchar(500)", UpdateCheck=UpdateCheck.Never)]
		public string RMCBatchBookRef
		{
			get
			{
				return this._RMCBatchBookRef;
			}
			set
			{
				if ((this._RMCBatchBookRef != value))
				{
					this.SendPropertyChanging();
					this._RMCBatchBookRef = value;
					this.SendPropertyChanged("RMCBatchBookRef");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCCementTypeCode", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string RMCCementTypeCode
		{
			get
			{
				return this._RMCCementTypeCode;
			}
			set
			{
				if ((this._RMCCementTypeCode != value))
				{
					this.SendPropertyChanging();
					this._RMCCementTypeCode = value;
					this.SendPropertyChanged("RMCCementTypeCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCCementTypeDescription", DbType="nvarchar(500)", UpdateCheck=UpdateCheck.Never)]
		public string RMCCementTypeDescription
		{
			get
			{
				return this._RMCCementTypeDescription;
			}
			set
			{
				if ((this._RMCCementTypeDescription != value))
				{
					this.SendPropertyChanging();
					this._RMCCementTypeDescription = value;
					this.SendPropertyChanged("RMCCementTypeDescription");
				}
			}
		}
		
		/// <summary>
		/// Up to 250 characters. Like the other RMC codes, it has no lookup.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCClassCode", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string RMCClassCode
		{
			get
			{
				return this._RMCClassCode;
			}
			set
			{
				if ((this._RMCClassCode != value))
				{
					this.SendPropertyChanging();
					this._RMCClassCode = value;
					this.SendPropertyChanged("RMCClassCode");
				}
			}
		}
		
		/// <summary>
		/// Money. Changing UnitPrice does not copy the old value into this column; only an explicit
		/// set does.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginalUnitPrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OriginalUnitPrice
		{
			get
			{
				return this._OriginalUnitPrice;
			}
			set
			{
				if ((this._OriginalUnitPrice != value))
				{
					this.SendPropertyChanging();
					this._OriginalUnitPrice = value;
					this.SendPropertyChanged("OriginalUnitPrice");
				}
			}
		}
		
		/// <summary>
		/// MinPrice and MaxPrice are stored side by side. Nothing here checks that MinPrice is no
		/// greater than MaxPrice, or limits UnitPrice to them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MinPrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MinPrice
		{
			get
			{
				return this._MinPrice;
			}
			set
			{
				if ((this._MinPrice != value))
				{
					this.SendPropertyChanging();
					this._MinPrice = value;
					this.SendPropertyChanged("MinPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaxPrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MaxPrice
		{
			get
			{
				return this._MaxPrice;
			}
			set
			{
				if ((this._MaxPrice != value))
				{
					this.SendPropertyChanging();
					this._MaxPrice = value;
					this.SendPropertyChanged("MaxPrice");
				}
			}
		}
		
		/// <summary>
		/// A bare nullable bigint with no association.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PriceId
		{
			get
			{
				return this._PriceId;
			}
			set
			{
				if ((this._PriceId != value))
				{
					this.SendPropertyChanging();
					this._PriceId = value;
					this.SendPropertyChanged("PriceId");
				}
			}
		}
		
		/// <summary>
		/// Money, stored independently of ProductPrice and Quantity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalProductPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TotalProductPrice
		{
			get
			{
				return this._TotalProductPrice;
			}
			set
			{
				if ((this._TotalProductPrice != value))
				{
					this.SendPropertyChanging();
					this._TotalProductPrice = value;
					this.SendPropertyChanged("TotalProductPrice");
				}
			}
		}
		
		/// <summary>
		/// A bare nullable id. CompanyCode beside it is not refreshed when it changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CompanyId
		{
			get
			{
				return this._CompanyId;
			}
			set
			{
				if ((this._CompanyId != value))
				{
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyCode", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string CompanyCode
		{
			get
			{
				return this._CompanyCode;
			}
			set
			{
				if ((this._CompanyCode != value))
				{
					this.SendPropertyChanging();
					this._CompanyCode = value;
					this.SendPropertyChanged("CompanyCode");
				}
			}
		}
		
		/// <summary>
		/// MAX-length text, separate from Notes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceNotes", DbType="nvarchar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceNotes
		{
			get
			{
				return this._InvoiceNotes;
			}
			set
			{
				if ((this._InvoiceNotes != value))
				{
					this.SendPropertyChanging();
					this._InvoiceNotes = value;
					this.SendPropertyChanged("InvoiceNotes");
				}
			}
		}
		
		/// <summary>
		/// A nullable 64-bit whole number, stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TurnaroundTime", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> TurnaroundTime
		{
			get
			{
				return this._TurnaroundTime;
			}
			set
			{
				if ((this._TurnaroundTime != value))
				{
					this.SendPropertyChanging();
					this._TurnaroundTime = value;
					this.SendPropertyChanged("TurnaroundTime");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2), the same scale as the measured weight columns, set independently of them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EstimatedWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> EstimatedWeight
		{
			get
			{
				return this._EstimatedWeight;
			}
			set
			{
				if ((this._EstimatedWeight != value))
				{
					this.SendPropertyChanging();
					this._EstimatedWeight = value;
					this.SendPropertyChanged("EstimatedWeight");
				}
			}
		}
		
		/// <summary>
		/// A non-nullable char. The setter compares characters exactly, so 'S' and 's' count as
		/// different values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPriceBuyOrSell", DbType="char DEFAULT 'S'", UpdateCheck=UpdateCheck.Never)]
		public char ProductPriceBuyOrSell
		{
			get
			{
				return this._ProductPriceBuyOrSell;
			}
			set
			{
				if ((this._ProductPriceBuyOrSell != value))
				{
					this.SendPropertyChanging();
					this._ProductPriceBuyOrSell = value;
					this.SendPropertyChanged("ProductPriceBuyOrSell");
				}
			}
		}
		
		/// <summary>
		/// A bare nullable bigint with no association.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurchaseDocId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PurchaseDocId
		{
			get
			{
				return this._PurchaseDocId;
			}
			set
			{
				if ((this._PurchaseDocId != value))
				{
					this.SendPropertyChanging();
					this._PurchaseDocId = value;
					this.SendPropertyChanged("PurchaseDocId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnHoldPurchase", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool OnHoldPurchase
		{
			get
			{
				return this._OnHoldPurchase;
			}
			set
			{
				if ((this._OnHoldPurchase != value))
				{
					this.SendPropertyChanging();
					this._OnHoldPurchase = value;
					this.SendPropertyChanged("OnHoldPurchase");
				}
			}
		}
		
		/// <summary>
		/// Stored as a bit and read into a plain bool. It is independent of CreateInvoice and
		/// CreateInvoiceSelfBill.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateInvoicePurchase", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool CreateInvoicePurchase
		{
			get
			{
				return this._CreateInvoicePurchase;
			}
			set
			{
				if ((this._CreateInvoicePurchase != value))
				{
					this.SendPropertyChanging();
					this._CreateInvoicePurchase = value;
					this.SendPropertyChanged("CreateInvoicePurchase");
				}
			}
		}
		
		/// <summary>
		/// Foreign key behind the License property. Once License is loaded or assigned, changing it
		/// here throws.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenseId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LicenseId
		{
			get
			{
				return this._LicenseId;
			}
			set
			{
				if ((this._LicenseId != value))
				{
					if (this._License.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LicenseId = value;
					this.SendPropertyChanged("LicenseId");
				}
			}
		}
		
		/// <summary>
		/// License details kept as copies. Assigning License updates only LicenseId, not this
		/// number or the other License text and date columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenseNo", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string LicenseNo
		{
			get
			{
				return this._LicenseNo;
			}
			set
			{
				if ((this._LicenseNo != value))
				{
					this.SendPropertyChanging();
					this._LicenseNo = value;
					this.SendPropertyChanged("LicenseNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenseDescription", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string LicenseDescription
		{
			get
			{
				return this._LicenseDescription;
			}
			set
			{
				if ((this._LicenseDescription != value))
				{
					this.SendPropertyChanging();
					this._LicenseDescription = value;
					this.SendPropertyChanged("LicenseDescription");
				}
			}
		}
		
		/// <summary>
		/// A nullable DateTime copied onto the row, with no link to the License entity's own
		/// values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenseIssuedDate", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LicenseIssuedDate
		{
			get
			{
				return this._LicenseIssuedDate;
			}
			set
			{
				if ((this._LicenseIssuedDate != value))
				{
					this.SendPropertyChanging();
					this._LicenseIssuedDate = value;
					this.SendPropertyChanged("LicenseIssuedDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenseIssuedBy", DbType="nvarchar(200)", UpdateCheck=UpdateCheck.Never)]
		public string LicenseIssuedBy
		{
			get
			{
				return this._LicenseIssuedBy;
			}
			set
			{
				if ((this._LicenseIssuedBy != value))
				{
					this.SendPropertyChanging();
					this._LicenseIssuedBy = value;
					this.SendPropertyChanged("LicenseIssuedBy");
				}
			}
		}
		
		/// <summary>
		/// No check here that LicenseValidFrom falls before LicenseValidTo.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenseValidFrom", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LicenseValidFrom
		{
			get
			{
				return this._LicenseValidFrom;
			}
			set
			{
				if ((this._LicenseValidFrom != value))
				{
					this.SendPropertyChanging();
					this._LicenseValidFrom = value;
					this.SendPropertyChanged("LicenseValidFrom");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenseValidTo", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LicenseValidTo
		{
			get
			{
				return this._LicenseValidTo;
			}
			set
			{
				if ((this._LicenseValidTo != value))
				{
					this.SendPropertyChanging();
					this._LicenseValidTo = value;
					this.SendPropertyChanged("LicenseValidTo");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2), one decimal place fewer than Quantity's Decimal(18,3).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHQuantity", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHQuantity
		{
			get
			{
				return this._CHQuantity;
			}
			set
			{
				if ((this._CHQuantity != value))
				{
					this.SendPropertyChanging();
					this._CHQuantity = value;
					this.SendPropertyChanged("CHQuantity");
				}
			}
		}
		
		/// <summary>
		/// Money, stored rather than summed from other columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalCostPrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TotalCostPrice
		{
			get
			{
				return this._TotalCostPrice;
			}
			set
			{
				if ((this._TotalCostPrice != value))
				{
					this.SendPropertyChanging();
					this._TotalCostPrice = value;
					this.SendPropertyChanged("TotalCostPrice");
				}
			}
		}
		
		/// <summary>
		/// Stored as a bit and read into a plain bool.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreInvoiceChecked", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool PreInvoiceChecked
		{
			get
			{
				return this._PreInvoiceChecked;
			}
			set
			{
				if ((this._PreInvoiceChecked != value))
				{
					this.SendPropertyChanging();
					this._PreInvoiceChecked = value;
					this.SendPropertyChanged("PreInvoiceChecked");
				}
			}
		}
		
		/// <summary>
		/// Foreign key behind the Bay property. Its guard throws once Bay is loaded or assigned,
		/// even though the Bay setter itself is one-sided.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BayId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BayId
		{
			get
			{
				return this._BayId;
			}
			set
			{
				if ((this._BayId != value))
				{
					if (this._Bay.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._BayId = value;
					this.SendPropertyChanged("BayId");
				}
			}
		}
		
		/// <summary>
		/// The foreign key for the Supplier property, not for SpreadingSupplier. Its guard checks
		/// _Supplier.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurchaseSupplierId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PurchaseSupplierId
		{
			get
			{
				return this._PurchaseSupplierId;
			}
			set
			{
				if ((this._PurchaseSupplierId != value))
				{
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PurchaseSupplierId = value;
					this.SendPropertyChanged("PurchaseSupplierId");
				}
			}
		}
		
		/// <summary>
		/// Copies kept apart from the key. Assigning Supplier updates PurchaseSupplierId only, not
		/// this code or PurchaseSupplierName.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurchaseSupplierCode", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string PurchaseSupplierCode
		{
			get
			{
				return this._PurchaseSupplierCode;
			}
			set
			{
				if ((this._PurchaseSupplierCode != value))
				{
					this.SendPropertyChanging();
					this._PurchaseSupplierCode = value;
					this.SendPropertyChanged("PurchaseSupplierCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurchaseSupplierName", DbType="nvarchar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PurchaseSupplierName
		{
			get
			{
				return this._PurchaseSupplierName;
			}
			set
			{
				if ((this._PurchaseSupplierName != value))
				{
					this.SendPropertyChanging();
					this._PurchaseSupplierName = value;
					this.SendPropertyChanged("PurchaseSupplierName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCAggregateTypeCode", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string RMCAggregateTypeCode
		{
			get
			{
				return this._RMCAggregateTypeCode;
			}
			set
			{
				if ((this._RMCAggregateTypeCode != value))
				{
					this.SendPropertyChanging();
					this._RMCAggregateTypeCode = value;
					this.SendPropertyChanged("RMCAggregateTypeCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCAggregateTypeDescription", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string RMCAggregateTypeDescription
		{
			get
			{
				return this._RMCAggregateTypeDescription;
			}
			set
			{
				if ((this._RMCAggregateTypeDescription != value))
				{
					this.SendPropertyChanging();
					this._RMCAggregateTypeDescription = value;
					this.SendPropertyChanged("RMCAggregateTypeDescription");
				}
			}
		}
		
		/// <summary>
		/// Stored as text of up to 250 characters, not as a number.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCMaxWCRatio", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string RMCMaxWCRatio
		{
			get
			{
				return this._RMCMaxWCRatio;
			}
			set
			{
				if ((this._RMCMaxWCRatio != value))
				{
					this.SendPropertyChanging();
					this._RMCMaxWCRatio = value;
					this.SendPropertyChanged("RMCMaxWCRatio");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2). TonnageMin and TonnageMax are not checked against each other or against
		/// any weight column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageMin", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageMin
		{
			get
			{
				return this._TonnageMin;
			}
			set
			{
				if ((this._TonnageMin != value))
				{
					this.SendPropertyChanging();
					this._TonnageMin = value;
					this.SendPropertyChanged("TonnageMin");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageMax", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageMax
		{
			get
			{
				return this._TonnageMax;
			}
			set
			{
				if ((this._TonnageMax != value))
				{
					this.SendPropertyChanging();
					this._TonnageMax = value;
					this.SendPropertyChanged("TonnageMax");
				}
			}
		}
		
		/// <summary>
		/// Stored as a bit and read into a plain bool.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductFreeForm", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool ProductFreeForm
		{
			get
			{
				return this._ProductFreeForm;
			}
			set
			{
				if ((this._ProductFreeForm != value))
				{
					this.SendPropertyChanging();
					this._ProductFreeForm = value;
					this.SendPropertyChanged("ProductFreeForm");
				}
			}
		}
		
		/// <summary>
		/// CanBeNull=false marks the column as non-null, yet a new instance holds null here and
		/// nothing in the class sets it, so it needs a value before insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductFreeFormText", DbType="nvarchar(max)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string ProductFreeFormText
		{
			get
			{
				return this._ProductFreeFormText;
			}
			set
			{
				if ((this._ProductFreeFormText != value))
				{
					this.SendPropertyChanging();
					this._ProductFreeFormText = value;
					this.SendPropertyChanged("ProductFreeFormText");
				}
			}
		}
		
		/// <summary>
		/// Up to 250 characters. The three external references are independent text columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef1", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef1
		{
			get
			{
				return this._ExternalRef1;
			}
			set
			{
				if ((this._ExternalRef1 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef1 = value;
					this.SendPropertyChanged("ExternalRef1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef2", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef2
		{
			get
			{
				return this._ExternalRef2;
			}
			set
			{
				if ((this._ExternalRef2 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef2 = value;
					this.SendPropertyChanged("ExternalRef2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef3", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef3
		{
			get
			{
				return this._ExternalRef3;
			}
			set
			{
				if ((this._ExternalRef3 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef3 = value;
					this.SendPropertyChanged("ExternalRef3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCSlumpDescription", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string RMCSlumpDescription
		{
			get
			{
				return this._RMCSlumpDescription;
			}
			set
			{
				if ((this._RMCSlumpDescription != value))
				{
					this.SendPropertyChanging();
					this._RMCSlumpDescription = value;
					this.SendPropertyChanged("RMCSlumpDescription");
				}
			}
		}
		
		/// <summary>
		/// A nullable whole number, separate from RMCSlumpCode and RMCSlumpDescription.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCSlumpValue", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RMCSlumpValue
		{
			get
			{
				return this._RMCSlumpValue;
			}
			set
			{
				if ((this._RMCSlumpValue != value))
				{
					this.SendPropertyChanging();
					this._RMCSlumpValue = value;
					this.SendPropertyChanged("RMCSlumpValue");
				}
			}
		}
		
		/// <summary>
		/// A nullable DateTime, separate from PermitRef and from the Permits child collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PermitExpiry", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> PermitExpiry
		{
			get
			{
				return this._PermitExpiry;
			}
			set
			{
				if ((this._PermitExpiry != value))
				{
					this.SendPropertyChanging();
					this._PermitExpiry = value;
					this.SendPropertyChanged("PermitExpiry");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PermitRef", DbType="nvarchar(Max)", UpdateCheck=UpdateCheck.Never)]
		public string PermitRef
		{
			get
			{
				return this._PermitRef;
			}
			set
			{
				if ((this._PermitRef != value))
				{
					this.SendPropertyChanging();
					this._PermitRef = value;
					this.SendPropertyChanged("PermitRef");
				}
			}
		}
		
		/// <summary>
		/// A code and description pair separate from UnitOfSaleCode and UnitOfSaleDescription.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippUnitOfSaleCode", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string TippUnitOfSaleCode
		{
			get
			{
				return this._TippUnitOfSaleCode;
			}
			set
			{
				if ((this._TippUnitOfSaleCode != value))
				{
					this.SendPropertyChanging();
					this._TippUnitOfSaleCode = value;
					this.SendPropertyChanged("TippUnitOfSaleCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippUnitOfSaleDescription", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string TippUnitOfSaleDescription
		{
			get
			{
				return this._TippUnitOfSaleDescription;
			}
			set
			{
				if ((this._TippUnitOfSaleDescription != value))
				{
					this.SendPropertyChanging();
					this._TippUnitOfSaleDescription = value;
					this.SendPropertyChanged("TippUnitOfSaleDescription");
				}
			}
		}
		
		/// <summary>
		/// Foreign key behind SpreadingSupplier, guarded by _SpreadingSupplier rather than
		/// _Supplier.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpreadingSupplierId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SpreadingSupplierId
		{
			get
			{
				return this._SpreadingSupplierId;
			}
			set
			{
				if ((this._SpreadingSupplierId != value))
				{
					if (this._SpreadingSupplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SpreadingSupplierId = value;
					this.SendPropertyChanged("SpreadingSupplierId");
				}
			}
		}
		
		/// <summary>
		/// Money, stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpreadingUnitRate", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> SpreadingUnitRate
		{
			get
			{
				return this._SpreadingUnitRate;
			}
			set
			{
				if ((this._SpreadingUnitRate != value))
				{
					this.SendPropertyChanging();
					this._SpreadingUnitRate = value;
					this.SendPropertyChanged("SpreadingUnitRate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpreadingSelfBilledDocId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SpreadingSelfBilledDocId
		{
			get
			{
				return this._SpreadingSelfBilledDocId;
			}
			set
			{
				if ((this._SpreadingSelfBilledDocId != value))
				{
					this.SendPropertyChanging();
					this._SpreadingSelfBilledDocId = value;
					this.SendPropertyChanged("SpreadingSelfBilledDocId");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, so a new item starts false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateSpreaderSelfBill", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreateSpreaderSelfBill
		{
			get
			{
				return this._CreateSpreaderSelfBill;
			}
			set
			{
				if ((this._CreateSpreaderSelfBill != value))
				{
					this.SendPropertyChanging();
					this._CreateSpreaderSelfBill = value;
					this.SendPropertyChanged("CreateSpreaderSelfBill");
				}
			}
		}
		
		/// <summary>
		/// A nullable DateTime. InQueryActivated, InQueryActivatedBy, InQueryNotes and
		/// InQueryTypeId are four separate columns; setting one does not fill the others.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InQueryActivated", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> InQueryActivated
		{
			get
			{
				return this._InQueryActivated;
			}
			set
			{
				if ((this._InQueryActivated != value))
				{
					this.SendPropertyChanging();
					this._InQueryActivated = value;
					this.SendPropertyChanged("InQueryActivated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InQueryActivatedBy", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string InQueryActivatedBy
		{
			get
			{
				return this._InQueryActivatedBy;
			}
			set
			{
				if ((this._InQueryActivatedBy != value))
				{
					this.SendPropertyChanging();
					this._InQueryActivatedBy = value;
					this.SendPropertyChanged("InQueryActivatedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InQueryNotes", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string InQueryNotes
		{
			get
			{
				return this._InQueryNotes;
			}
			set
			{
				if ((this._InQueryNotes != value))
				{
					this.SendPropertyChanging();
					this._InQueryNotes = value;
					this.SendPropertyChanged("InQueryNotes");
				}
			}
		}
		
		/// <summary>
		/// No DbType is given here, so the mapping infers the column type from the int? property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InQueryTypeId", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> InQueryTypeId
		{
			get
			{
				return this._InQueryTypeId;
			}
			set
			{
				if ((this._InQueryTypeId != value))
				{
					this.SendPropertyChanging();
					this._InQueryTypeId = value;
					this.SendPropertyChanged("InQueryTypeId");
				}
			}
		}
		
		/// <summary>
		/// The DEFAULT (0) in the DbType matches the false that a new bool field starts with.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HasQtyMultiplier", DbType="bit NOT NULL DEFAULT (0)", UpdateCheck=UpdateCheck.Never)]
		public bool HasQtyMultiplier
		{
			get
			{
				return this._HasQtyMultiplier;
			}
			set
			{
				if ((this._HasQtyMultiplier != value))
				{
					this.SendPropertyChanging();
					this._HasQtyMultiplier = value;
					this.SendPropertyChanged("HasQtyMultiplier");
				}
			}
		}
		
		/// <summary>
		/// Code and description, up to 250 and 500 characters respectively.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCConcreteGradeCode", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string RMCConcreteGradeCode
		{
			get
			{
				return this._RMCConcreteGradeCode;
			}
			set
			{
				if ((this._RMCConcreteGradeCode != value))
				{
					this.SendPropertyChanging();
					this._RMCConcreteGradeCode = value;
					this.SendPropertyChanged("RMCConcreteGradeCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCConcreteGradeDescription", DbType="nvarchar(500)", UpdateCheck=UpdateCheck.Never)]
		public string RMCConcreteGradeDescription
		{
			get
			{
				return this._RMCConcreteGradeDescription;
			}
			set
			{
				if ((this._RMCConcreteGradeDescription != value))
				{
					this.SendPropertyChanging();
					this._RMCConcreteGradeDescription = value;
					this.SendPropertyChanged("RMCConcreteGradeDescription");
				}
			}
		}
		
		/// <summary>
		/// A bare nullable id. DisposalOutletCode and DisposalOutletName are stored copies, and it
		/// is separate from OutletId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisposalOutletId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DisposalOutletId
		{
			get
			{
				return this._DisposalOutletId;
			}
			set
			{
				if ((this._DisposalOutletId != value))
				{
					this.SendPropertyChanging();
					this._DisposalOutletId = value;
					this.SendPropertyChanged("DisposalOutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisposalOutletCode", DbType="nvarchar(100)", UpdateCheck=UpdateCheck.Never)]
		public string DisposalOutletCode
		{
			get
			{
				return this._DisposalOutletCode;
			}
			set
			{
				if ((this._DisposalOutletCode != value))
				{
					this.SendPropertyChanging();
					this._DisposalOutletCode = value;
					this.SendPropertyChanged("DisposalOutletCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisposalOutletName", DbType="nvarchar(500)", UpdateCheck=UpdateCheck.Never)]
		public string DisposalOutletName
		{
			get
			{
				return this._DisposalOutletName;
			}
			set
			{
				if ((this._DisposalOutletName != value))
				{
					this.SendPropertyChanging();
					this._DisposalOutletName = value;
					this.SendPropertyChanged("DisposalOutletName");
				}
			}
		}
		
		/// <summary>
		/// A code and description pair, up to 100 and 500 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TreatmentTypeCode", DbType="nvarchar(100)", UpdateCheck=UpdateCheck.Never)]
		public string TreatmentTypeCode
		{
			get
			{
				return this._TreatmentTypeCode;
			}
			set
			{
				if ((this._TreatmentTypeCode != value))
				{
					this.SendPropertyChanging();
					this._TreatmentTypeCode = value;
					this.SendPropertyChanged("TreatmentTypeCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TreatmentTypeDescription", DbType="nvarchar(500)", UpdateCheck=UpdateCheck.Never)]
		public string TreatmentTypeDescription
		{
			get
			{
				return this._TreatmentTypeDescription;
			}
			set
			{
				if ((this._TreatmentTypeDescription != value))
				{
					this.SendPropertyChanging();
					this._TreatmentTypeDescription = value;
					this.SendPropertyChanged("TreatmentTypeDescription");
				}
			}
		}
		
		/// <summary>
		/// A bare nullable bigint with no association.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialOrderItemId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialOrderItemId
		{
			get
			{
				return this._MaterialOrderItemId;
			}
			set
			{
				if ((this._MaterialOrderItemId != value))
				{
					this.SendPropertyChanging();
					this._MaterialOrderItemId = value;
					this.SendPropertyChanged("MaterialOrderItemId");
				}
			}
		}
		
		/// <summary>
		/// Stored as a bit and read into a plain bool.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateRebateEnMasse", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool CreateRebateEnMasse
		{
			get
			{
				return this._CreateRebateEnMasse;
			}
			set
			{
				if ((this._CreateRebateEnMasse != value))
				{
					this.SendPropertyChanging();
					this._CreateRebateEnMasse = value;
					this.SendPropertyChanged("CreateRebateEnMasse");
				}
			}
		}
		
		/// <summary>
		/// A nullable DateTime, set apart from ExternalPostedMessage.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalPostedDate", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ExternalPostedDate
		{
			get
			{
				return this._ExternalPostedDate;
			}
			set
			{
				if ((this._ExternalPostedDate != value))
				{
					this.SendPropertyChanging();
					this._ExternalPostedDate = value;
					this.SendPropertyChanged("ExternalPostedDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalPostedMessage", DbType="nvarchar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalPostedMessage
		{
			get
			{
				return this._ExternalPostedMessage;
			}
			set
			{
				if ((this._ExternalPostedMessage != value))
				{
					this.SendPropertyChanging();
					this._ExternalPostedMessage = value;
					this.SendPropertyChanged("ExternalPostedMessage");
				}
			}
		}
		
		/// <summary>
		/// One-to-many: the children whose TransactionItemId equals this Id. Until the item is
		/// inserted, Id is 0, so before then the link exists only through object references.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_TransactionItemComponent", Storage="_TransactionItemComponents", ThisKey="Id", OtherKey="TransactionItemId")]
		public EntitySet<TransactionItemComponent> TransactionItemComponents
		{
			get
			{
				return this._TransactionItemComponents;
			}
			set
			{
				// Assign copies the given items into the existing set rather than replacing the
				// field, so the attach and detach callbacks set up in the constructor keep
				// working.
				this._TransactionItemComponents.Assign(value);
			}
		}
		
		/// <summary>
		/// OtherKey is BilledTransactionItemId, not TransactionItemId as on the other child sets,
		/// so permits are matched on that column.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_Permit", Storage="_Permits", ThisKey="Id", OtherKey="BilledTransactionItemId")]
		public EntitySet<Permit> Permits
		{
			get
			{
				return this._Permits;
			}
			set
			{
				this._Permits.Assign(value);
			}
		}
		
		/// <summary>
		/// Matched on TransactionItemId. Adding to this set runs attach_InvoiceItems.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_InvoiceItem", Storage="_InvoiceItems", ThisKey="Id", OtherKey="TransactionItemId")]
		public EntitySet<InvoiceItem> InvoiceItems
		{
			get
			{
				return this._InvoiceItems;
			}
			set
			{
				this._InvoiceItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Matched on TransactionItemId. The set's callbacks are attach_ExternalTickets and
		/// detach_ExternalTickets.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_ExternalTicket", Storage="_ExternalTickets", ThisKey="Id", OtherKey="TransactionItemId")]
		public EntitySet<ExternalTicket> ExternalTickets
		{
			get
			{
				return this._ExternalTickets;
			}
			set
			{
				this._ExternalTickets.Assign(value);
			}
		}
		
		/// <summary>
		/// Matched on TransactionItemId, with its own attach and detach callbacks.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_PBWRunTrackerItem", Storage="_PBWRunTrackerItems", ThisKey="Id", OtherKey="TransactionItemId")]
		public EntitySet<PBWRunTrackerItem> PBWRunTrackerItems
		{
			get
			{
				return this._PBWRunTrackerItems;
			}
			set
			{
				this._PBWRunTrackerItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Matched on TransactionItemId. The setter below keeps the same set instance.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_SelfContainedChargeItem", Storage="_SelfContainedChargeItems", ThisKey="Id", OtherKey="TransactionItemId")]
		public EntitySet<SelfContainedChargeItem> SelfContainedChargeItems
		{
			get
			{
				return this._SelfContainedChargeItems;
			}
			set
			{
				this._SelfContainedChargeItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Matched on TransactionItemId, like SelfContainedChargeItems.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_SkipRentalChargeItem", Storage="_SkipRentalChargeItems", ThisKey="Id", OtherKey="TransactionItemId")]
		public EntitySet<SkipRentalChargeItem> SkipRentalChargeItems
		{
			get
			{
				return this._SkipRentalChargeItems;
			}
			set
			{
				this._SkipRentalChargeItems.Assign(value);
			}
		}
		
		/// <summary>
		/// The last of the eight child sets, also matched on TransactionItemId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_PeriodicChargeItem", Storage="_PeriodicChargeItems", ThisKey="Id", OtherKey="TransactionItemId")]
		public EntitySet<PeriodicChargeItem> PeriodicChargeItems
		{
			get
			{
				return this._PeriodicChargeItems;
			}
			set
			{
				this._PeriodicChargeItems.Assign(value);
			}
		}
		
		/// <summary>
		/// IsForeignKey marks this side as holding the key: InvoiceId here refers to Invoice.Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Invoice_TransactionItem", Storage="_Invoice", ThisKey="InvoiceId", OtherKey="Id", IsForeignKey=true)]
		public Invoice Invoice
		{
			get
			{
				return this._Invoice.Entity;
			}
			set
			{
				// Captured before anything changes, so the old invoice can be told to drop this
				// item. Reading Entity first runs any pending deferred load.
				Invoice previousValue = this._Invoice.Entity;
				// Also runs when the value is unchanged but the reference was never loaded or
				// assigned. For example, on a new item, Invoice = null passes because
				// HasLoadedOrAssignedValue is false; it sets InvoiceId to null and marks the
				// reference assigned, and from then on InvoiceId can change only through this
				// property.
				if (((previousValue != value) 
							|| (this._Invoice.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the item is removed from the old
						// invoice's collection. If that removal calls back into this setter with
						// null, previousValue and value are both null and the reference is
						// assigned, so the nested call does nothing instead of looping.
						this._Invoice.Entity = null;
						previousValue.TransactionItems.Remove(this);
					}
					this._Invoice.Entity = value;
					if ((value != null))
					{
						// The item joins the new invoice's collection only after Entity is set, so
						// a callback that assigns Invoice = value again finds the same value and
						// stops.
						value.TransactionItems.Add(this);
						// Writes the field directly, not InvoiceId, so the foreign key guard is
						// skipped and no separate InvoiceId notification is raised.
						this._InvoiceId = value.Id;
					}
					else
					{
						// The key is nullable, so removing the invoice leaves InvoiceId null.
						this._InvoiceId = default(Nullable<long>);
					}
					this.SendPropertyChanged("Invoice");
				}
			}
		}
		
		/// <summary>
		/// The parent transaction. TransactionId is NOT NULL, so, unlike Invoice, clearing this
		/// reference writes 0 rather than null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Transaction_TransactionItem", Storage="_Transaction", ThisKey="TransactionId", OtherKey="Id", IsForeignKey=true)]
		public Transaction Transaction
		{
			get
			{
				return this._Transaction.Entity;
			}
			set
			{
				Transaction previousValue = this._Transaction.Entity;
				// Uses the same two-part test as Invoice: a real change, or a first assignment to
				// a reference that was never loaded.
				if (((previousValue != value) 
							|| (this._Transaction.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before the collection removal, for the same reason as in the
						// Invoice setter.
						this._Transaction.Entity = null;
						previousValue.TransactionItems.Remove(this);
					}
					this._Transaction.Entity = value;
					if ((value != null))
					{
						value.TransactionItems.Add(this);
						// Copies the parent's Id straight into the field. A later TransactionId
						// set to another value would then throw, because the reference is now
						// assigned.
						this._TransactionId = value.Id;
					}
					else
					{
						// A long cannot be null, so a detached item carries 0 until another
						// transaction is assigned.
						this._TransactionId = default(long);
					}
					this.SendPropertyChanged("Transaction");
				}
			}
		}
		
		/// <summary>
		/// The License parent, keyed by LicenseId and handled like Invoice, with a nullable key
		/// that becomes null on removal.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="License_TransactionItem", Storage="_License", ThisKey="LicenseId", OtherKey="Id", IsForeignKey=true)]
		public License License
		{
			get
			{
				return this._License.Entity;
			}
			set
			{
				License previousValue = this._License.Entity;
				if (((previousValue != value) 
							|| (this._License.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._License.Entity = null;
						// Removes this item from the old license's TransactionItems after the
						// reference is cleared, preventing a callback from re-entering with a
						// stale value.
						previousValue.TransactionItems.Remove(this);
					}
					this._License.Entity = value;
					if ((value != null))
					{
						value.TransactionItems.Add(this);
						this._LicenseId = value.Id;
					}
					else
					{
						this._LicenseId = default(Nullable<int>);
					}
					this.SendPropertyChanged("License");
				}
			}
		}
		
		/// <summary>
		/// A one-sided association. The setter only compares entities and writes BayId; it never
		/// touches a collection on Bay, and its test has no HasLoadedOrAssignedValue term, so
		/// assigning null to a new item does nothing and BayId stays settable.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_TransactionItem", Storage="_Bay", ThisKey="BayId", OtherKey="Id", IsForeignKey=true)]
		public Bay Bay
		{
			get
			{
				return this._Bay.Entity;
			}
			set
			{
				// Comparing against Entity can trigger a deferred load of the bay first.
				if ((this._Bay.Entity != value))
				{
					this.SendPropertyChanging();
					this._Bay.Entity = value;
					if ((value != null))
					{
						// The key is copied from the bay, so BayId follows this property. The
						// reverse does not apply: after a bay is assigned, setting BayId throws.
						this._BayId = value.Id;
					}
					else
					{
						this._BayId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Bay");
				}
			}
		}
		
		/// <summary>
		/// Keyed by PurchaseSupplierId. The supplier's TransactionItems collection is kept in step,
		/// in both directions, the same way as for Invoice.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_TransactionItem", Storage="_Supplier", ThisKey="PurchaseSupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				Supplier previousValue = this._Supplier.Entity;
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Supplier.Entity = null;
						previousValue.TransactionItems.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.TransactionItems.Add(this);
						// Only the id is copied. PurchaseSupplierCode and PurchaseSupplierName
						// keep their old text.
						this._PurchaseSupplierId = value.Id;
					}
					else
					{
						this._PurchaseSupplierId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		/// <summary>
		/// A second link to Supplier, keyed by SpreadingSupplierId. Like Bay, it is one-sided, so
		/// no collection on the spreading supplier is updated from here.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_TransactionItem1", Storage="_SpreadingSupplier", ThisKey="SpreadingSupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier SpreadingSupplier
		{
			get
			{
				return this._SpreadingSupplier.Entity;
			}
			set
			{
				// There is no HasLoadedOrAssignedValue term, so assigning the same supplier, or
				// null to an unset reference, raises no events.
				if ((this._SpreadingSupplier.Entity != value))
				{
					this.SendPropertyChanging();
					this._SpreadingSupplier.Entity = value;
					if ((value != null))
					{
						this._SpreadingSupplierId = value.Id;
					}
					else
					{
						this._SpreadingSupplierId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SpreadingSupplier");
				}
			}
		}
		
		/// <summary>
		/// Raised before each change with an empty property name. A tracking DataContext subscribes
		/// here.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after each change with the property name, for example "Quantity" or "Invoice".
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a subclass can add behaviour. It sends the shared empty-name arguments,
		/// telling handlers that this row is about to change but not which member.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds a new arguments object carrying the property name on each call. Nothing is sent
		/// when no handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the EntitySet when a component is added. It raises PropertyChanging on this
		/// row first, then sets the component's TransactionItem to this row.
		/// </summary>
		private void attach_TransactionItemComponents(TransactionItemComponent entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = this;
		}
		
		/// <summary>
		/// Called when a component is removed from the set. It clears the component's
		/// TransactionItem after notifying that this row is changing.
		/// </summary>
		private void detach_TransactionItemComponents(TransactionItemComponent entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = null;
		}
		
		/// <summary>
		/// Attach callback for Permits. Although the set is matched on BilledTransactionItemId, the
		/// callback sets the permit's TransactionItem property.
		/// </summary>
		private void attach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = this;
		}
		
		/// <summary>
		/// Detach callback for Permits. It sets the permit's TransactionItem to null.
		/// </summary>
		private void detach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = null;
		}
		
		/// <summary>
		/// Attach callback for InvoiceItems. It notifies first, then points the invoice item at
		/// this row.
		/// </summary>
		private void attach_InvoiceItems(InvoiceItem entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = this;
		}
		
		/// <summary>
		/// Detach callback for InvoiceItems. It notifies first, then clears the invoice item's
		/// TransactionItem.
		/// </summary>
		private void detach_InvoiceItems(InvoiceItem entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = null;
		}
		
		/// <summary>
		/// Attach callback for ExternalTickets. It follows the same notify-then-assign order as the
		/// other callbacks.
		/// </summary>
		private void attach_ExternalTickets(ExternalTicket entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = this;
		}
		
		/// <summary>
		/// Detach callback for ExternalTickets. It sets the ticket's TransactionItem to null.
		/// </summary>
		private void detach_ExternalTickets(ExternalTicket entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = null;
		}
		
		/// <summary>
		/// Attach callback for PBWRunTrackerItems. It sets each added item's TransactionItem to
		/// this row.
		/// </summary>
		private void attach_PBWRunTrackerItems(PBWRunTrackerItem entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = this;
		}
		
		/// <summary>
		/// Detach callback for PBWRunTrackerItems. It clears the removed item's back-reference.
		/// </summary>
		private void detach_PBWRunTrackerItems(PBWRunTrackerItem entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = null;
		}
		
		/// <summary>
		/// Attach callback for SelfContainedChargeItems. It notifies, then assigns this row.
		/// </summary>
		private void attach_SelfContainedChargeItems(SelfContainedChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = this;
		}
		
		/// <summary>
		/// Detach callback for SelfContainedChargeItems. It notifies, then assigns null.
		/// </summary>
		private void detach_SelfContainedChargeItems(SelfContainedChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = null;
		}
		
		/// <summary>
		/// Attach callback for SkipRentalChargeItems. It points the added charge item at this row.
		/// </summary>
		private void attach_SkipRentalChargeItems(SkipRentalChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = this;
		}
		
		/// <summary>
		/// Detach callback for SkipRentalChargeItems. It clears the removed charge item's
		/// TransactionItem.
		/// </summary>
		private void detach_SkipRentalChargeItems(SkipRentalChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = null;
		}
		
		/// <summary>
		/// Attach callback for PeriodicChargeItems. It is the last of the eight pairs wired in the
		/// constructor.
		/// </summary>
		private void attach_PeriodicChargeItems(PeriodicChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = this;
		}
		
		/// <summary>
		/// Detach callback for PeriodicChargeItems. It notifies, then sets the removed item's
		/// TransactionItem to null.
		/// </summary>
		private void detach_PeriodicChargeItems(PeriodicChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.TransactionItem = null;
		}
	}
}
#pragma warning restore 1591
