/*
 * Maps rows of dbo.SkipOrder to LINQ to SQL entities. Scalar columns become fields behind
 * change-guarded setters. Each many-to-one key is paired with an EntityRef, and each one-to-many
 * relation is an EntitySet whose attach and detach callbacks point a child's SkipOrder at or away
 * from this order. Every effective write raises PropertyChanging before and PropertyChanged after,
 * which drives change tracking. Association setters copy the parent's Id into the key field, and
 * key setters throw once the paired reference is loaded or assigned. Some association setters also
 * maintain the parent's collection of orders; others write only this side.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SkipOrder")]
	public partial class SkipOrder : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every SkipOrder, so the changing notice never names a property; a listener
		/// learns only that this order is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// The identity key is also the match for child rows. SkipRentalChargeItems and SkipJobs
		/// match it on OrderId. DutyofCares, Permits, ProductComponents, SkipOrderCharges and
		/// HazOrders match it on SkipOrderId.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// Nullable key paired with _Outlet; null means the order has no outlet, and the Outlet
		/// setter copies Outlet.Id into it.
		/// </summary>
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		/// <summary>
		/// None of the EntitySets is stored in this table. Each holds the child rows whose key
		/// equals this order's Id, filled on first access when the order came from a DataContext
		/// with deferred loading.
		/// </summary>
		private EntitySet<SkipRentalChargeItem> _SkipRentalChargeItems;
		
		private EntitySet<DutyofCare> _DutyofCares;
		
		private EntitySet<Permit> _Permits;
		
		private EntitySet<ProductComponent> _ProductComponents;
		
		/// <summary>
		/// Key paired with _EWCCode; the EWCCode setter writes it from EWCCode.Id, and it cannot be
		/// changed directly once that reference is loaded or assigned.
		/// </summary>
		private System.Nullable<int> _EWCCodeId;
		
		private EntityRef<EWCCode> _EWCCode;
		
		/// <summary>
		/// Each of the six price keys pairs with its own EntityRef: ColPriceId with _Price,
		/// DelPriceId with _Price1, ExcPriceId with _Price2, RepPriceId with _Price3, TonPriceId
		/// with _Price4 and WLPriceId with _Price5. Each maps to a different collection on Price,
		/// from SkipOrders through SkipOrders5.
		/// </summary>
		private System.Nullable<int> _ColPriceId;
		
		private EntityRef<Price> _Price;
		
		private System.Nullable<int> _DelPriceId;
		
		private EntityRef<Price> _Price1;
		
		private System.Nullable<int> _ExcPriceId;
		
		private EntityRef<Price> _Price2;
		
		private System.Nullable<int> _RepPriceId;
		
		private EntityRef<Price> _Price3;
		
		private System.Nullable<int> _TonPriceId;
		
		private EntityRef<Price> _Price4;
		
		private System.Nullable<int> _WLPriceId;
		
		private EntityRef<Price> _Price5;
		
		/// <summary>
		/// A single reference despite the plural name. The association is unique and this side
		/// holds no key, because HazOrder stores SkipOrderId. Nothing in this class ties it to the
		/// _HazOrderId column.
		/// </summary>
		private EntityRef<HazOrder> _HazOrders;
		
		/// <summary>
		/// Key for _Quote. The QuouteId spelling appears in the column Storage and in the Quote
		/// association's ThisKey, so renaming the property means changing both.
		/// </summary>
		private System.Nullable<int> _QuouteId;
		
		private EntityRef<Quote> _Quote;
		
		/// <summary>
		/// Supplier key; like the Zone key below, it is guarded by its EntityRef and kept in step
		/// by the matching association setter.
		/// </summary>
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private System.Nullable<int> _ZoneId;
		
		private EntityRef<Zone> _Zone;
		
		/// <summary>
		/// One of the nullable Decimal(18,2) price columns, where null and 0 are distinct values
		/// that the setters treat as different.
		/// </summary>
		private System.Nullable<decimal> _CollectionPrice;
		
		/// <summary>
		/// Plain nullable int with no association in this class; its setter checks no reference and
		/// accepts any value.
		/// </summary>
		private System.Nullable<int> _ContainerId;
		
		/// <summary>
		/// Bit NOT NULL maps to bool, so a new order starts at false and the column never holds
		/// null.
		/// </summary>
		private bool _Deleted;
		
		/// <summary>
		/// The delivery address columns are separate from AddressLine1-3, AddressName, County, Town
		/// and Postcode, and from the Address association; nothing here copies between them.
		/// </summary>
		private string _DeliveryAddressCounty;
		
		private string _DeliveryAddressLine1;
		
		private string _DeliveryAddressLine2;
		
		private string _DeliveryAddressLine3;
		
		private string _DeliveryAddressLine4;
		
		private string _DeliveryAddressName;
		
		private string _DeliveryAddressPostcode;
		
		private System.Nullable<decimal> _DeliveryPrice;
		
		private System.Nullable<decimal> _ExchangePrice;
		
		private string _ExternalRef3;
		
		/// <summary>
		/// Nothing in this class fills LastModified or LastModifiedBy; they change only when a
		/// caller sets them.
		/// </summary>
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		/// <summary>
		/// Latitude and Longitude share the Decimal(18,2) type of the price columns. The database
		/// keeps two decimal places, so a value such as 12.3456 does not come back with all four.
		/// </summary>
		private System.Nullable<decimal> _Latitude;
		
		private System.Nullable<decimal> _Longitude;
		
		/// <summary>
		/// The only length-limited text column here, NVarChar(50); the setter does not check
		/// length, so an overlong string is only a problem when it reaches the database.
		/// </summary>
		private string _OrderNo;
		
		/// <summary>
		/// Unlike the other flags, this Bit column allows null, so it is bool? with three states.
		/// </summary>
		private System.Nullable<bool> _PortalCreated;
		
		private System.Nullable<decimal> _RepositionPrice;
		
		/// <summary>
		/// Nullable int; setting 0 over null counts as a change because lifted != treats null and 0
		/// as different.
		/// </summary>
		private System.Nullable<int> _Status;
		
		/// <summary>
		/// TonnageCharge is a required bit and TonnageOverTNS a nullable decimal; neither setter
		/// looks at the other.
		/// </summary>
		private bool _TonnageCharge;
		
		private System.Nullable<decimal> _TonnageOverTNS;
		
		private System.Nullable<decimal> _WaitandLoadPrice;
		
		/// <summary>
		/// Jobs of this order, matched on SkipJob.OrderId rather than on a column named
		/// SkipOrderId.
		/// </summary>
		private EntitySet<SkipJob> _SkipJobs;
		
		/// <summary>
		/// The Account key, like the Address and Product keys, has an association setter that
		/// writes only the key and the reference, never a collection on the parent.
		/// </summary>
		private System.Nullable<int> _AccountId;
		
		private EntityRef<Account> _Account;
		
		private System.Nullable<int> _AddressId;
		
		private EntityRef<Address> _Address;
		
		private System.Nullable<int> _ProductId;
		
		private EntityRef<Product> _Product;
		
		/// <summary>
		/// Required bits such as CashSale and PermitRequired start as false on a new order.
		/// </summary>
		private bool _CashSale;
		
		private string _ContainerNo;
		
		private string _DeliveryAddressNo;
		
		private string _OrderedByTel;
		
		private bool _PermitRequired;
		
		private string _WastePremisesCode;
		
		/// <summary>
		/// This key points at a Product: the Product1 association uses WasteTypeId as ThisKey.
		/// ProductId and WasteTypeId are therefore two separate links into the same table.
		/// </summary>
		private System.Nullable<int> _WasteTypeId;
		
		private EntityRef<Product> _Product1;
		
		/// <summary>
		/// Key paired with _SicCode; the SICCode text and SicCodeOverrideId columns are independent
		/// of it.
		/// </summary>
		private System.Nullable<int> _SicCodeId;
		
		private EntityRef<SicCode> _SicCode;
		
		/// <summary>
		/// Contact details and their notification bits are plain columns; none is validated here or
		/// derived from another.
		/// </summary>
		private string _ContactEmail;
		
		private bool _ContactEmailSend;
		
		private string _ContactName;
		
		private bool _ContactSMSSend;
		
		private string _ContactTel;
		
		private string _OrderedBy;
		
		private string _OrderedByEmail;
		
		private bool _OrderedByEmailSend;
		
		private bool _OrderedBySMSSend;
		
		/// <summary>
		/// Text column kept apart from AccountId and the Account reference; changing one does not
		/// update the others.
		/// </summary>
		private string _AccountNo;
		
		private System.Nullable<decimal> _ActiveQty;
		
		private string _AddressLine1;
		
		private string _AddressLine2;
		
		private string _AddressLine3;
		
		private string _AddressName;
		
		/// <summary>
		/// Plain int, distinct from AreaCodeId, which is the key that has an AreaCode association.
		/// </summary>
		private System.Nullable<int> _AreaId;
		
		/// <summary>
		/// The CH-prefixed prices are separate nullable Decimal(18,2) columns beside
		/// CollectionPrice, DeliveryPrice and the rest; setting one never touches its counterpart.
		/// </summary>
		private System.Nullable<decimal> _CHCollectionPrice;
		
		private System.Nullable<decimal> _CHDeliveryPrice;
		
		private System.Nullable<decimal> _CHExchangePrice;
		
		private System.Nullable<decimal> _CHRepositionPrice;
		
		private System.Nullable<decimal> _CHTonnageChargeValue;
		
		private System.Nullable<decimal> _CHTonnageOverTNS;
		
		private System.Nullable<decimal> _CHWaitandLoadPrice;
		
		private string _ContactFirstname;
		
		private System.Nullable<int> _ContactId;
		
		private string _ContactPhone;
		
		private string _ContactSurname;
		
		private string _County;
		
		/// <summary>
		/// Created and CreatedUserDate are nullable DateTime columns that nothing in this class
		/// sets.
		/// </summary>
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _CreatedUserDate;
		
		private bool _CrossHired;
		
		/// <summary>
		/// CustOrderNo and CustomerOrderNo are separate NVarChar(MAX) columns with no link kept
		/// between them.
		/// </summary>
		private string _CustOrderNo;
		
		/// <summary>
		/// A nullable date and count stored beside CustOrderNo; nothing in this class reads or
		/// enforces them.
		/// </summary>
		private System.Nullable<System.DateTime> _CustOrderNoExpiresDate;
		
		private System.Nullable<int> _CustOrderNoExpiresJobCount;
		
		private string _CustomerOrderNo;
		
		private System.Nullable<System.DateTime> _Date;
		
		private string _Directions;
		
		private System.Nullable<decimal> _DutyOfCareCharge;
		
		private System.Nullable<System.DateTime> _DutyOfCareDue;
		
		private System.Nullable<System.DateTime> _DutyOfCarePaymentDue;
		
		private bool _DutyOfCarePaymentRequired;
		
		private bool _DutyOfCareRequired;
		
		private bool _ExcludeFromSiteLevelDOC;
		
		private string _ExternalRef1;
		
		private string _ExternalRef2;
		
		private bool _FromImport;
		
		/// <summary>
		/// Plain column; writing it neither loads nor changes the HazOrders reference.
		/// </summary>
		private System.Nullable<int> _HazOrderId;
		
		private System.Nullable<int> _ImportJobType;
		
		private string _Jobs;
		
		private System.Nullable<System.DateTime> _LastRentalChargeDate;
		
		private string _LockType;
		
		/// <summary>
		/// Notes, NotesPrivate, PrivateNotes and ShortNotes are four independent text columns.
		/// </summary>
		private string _Notes;
		
		private string _NotesPrivate;
		
		private string _OrderReference;
		
		private string _OutletCode;
		
		private System.Nullable<long> _PortalId;
		
		private string _Postcode;
		
		private string _PrivateNotes;
		
		private string _ProductCode;
		
		private System.Nullable<int> _QuoteItemId;
		
		/// <summary>
		/// Key paired with _Recurrence. RecurrenceScheduleVehicleId below has no association and no
		/// guard.
		/// </summary>
		private System.Nullable<int> _RecurrenceId;
		
		private System.Nullable<int> _RecurrenceScheduleVehicleId;
		
		private System.Nullable<int> _RentalDayAllowance;
		
		private System.Nullable<int> _RepId;
		
		/// <summary>
		/// Free text, separate from SicCodeId and its SicCode reference.
		/// </summary>
		private string _SICCode;
		
		private string _SalesRepCode;
		
		private bool _SendOrderedBySMS;
		
		private bool _SendSiteContactSMS;
		
		private string _ShortNotes;
		
		private System.Nullable<int> _SicCodeOverrideId;
		
		private string _SolderiaRef;
		
		/// <summary>
		/// Key paired with _Source, which is declared further down; its setter throws once Source
		/// is loaded or assigned.
		/// </summary>
		private System.Nullable<int> _SourceId;
		
		private bool _TTBC;
		
		private System.Nullable<int> _TempPEProductId;
		
		private string _ThirdPartyContractNo;
		
		/// <summary>
		/// Time is stored as NVarChar(MAX) text rather than a time type, so no format is enforced.
		/// TimeSlotId and TimeType are plain ints.
		/// </summary>
		private string _Time;
		
		private System.Nullable<int> _TimeSlotId;
		
		private System.Nullable<int> _TimeType;
		
		private System.Nullable<int> _TipOutletId;
		
		/// <summary>
		/// NChar(1) maps to char?, so any single character or null is accepted.
		/// </summary>
		private System.Nullable<char> _TonnageBuySell;
		
		private System.Nullable<decimal> _TonnageChargeValue;
		
		private string _TonnageCustOrderNo;
		
		private System.Nullable<decimal> _TonnageMax;
		
		private System.Nullable<decimal> _TonnageMin;
		
		private string _Town;
		
		private string _WasteTypeCode;
		
		private string _ZoneCode;
		
		/// <summary>
		/// Charges of this order, matched on SkipOrderCharge.SkipOrderId; adding one runs
		/// attach_SkipOrderCharges.
		/// </summary>
		private EntitySet<SkipOrderCharge> _SkipOrderCharges;
		
		/// <summary>
		/// Key paired with _AreaCode, guarded like the other association keys.
		/// </summary>
		private System.Nullable<int> _AreaCodeId;
		
		private EntityRef<AreaCode> _AreaCode;
		
		/// <summary>
		/// Nullable int with no association. HazType further down is a separate required int, and
		/// neither setter reads the other.
		/// </summary>
		private System.Nullable<int> _HazTypeId;
		
		private EntityRef<Recurrence> _Recurrence;
		
		/// <summary>
		/// Key paired with _SalesRep; SalesRepCode and RepId are separate plain columns.
		/// </summary>
		private System.Nullable<int> _SalesRepId;
		
		private EntityRef<SalesRep> _SalesRep;
		
		/// <summary>
		/// Plain nullable int; no association in this class uses it.
		/// </summary>
		private System.Nullable<int> _AlternativeBillingAddressId;
		
		private bool _CertificateOfDestructionRequired;
		
		private string _ExtraRef1;
		
		private EntityRef<Source> _Source;
		
		/// <summary>
		/// The From and To access time keys each pair with their own AddressAccessTime reference,
		/// so they may point at different rows or the same one.
		/// </summary>
		private System.Nullable<int> _FromAccessTimeId;
		
		private EntityRef<AddressAccessTime> _FromAddressAccessTime;
		
		private System.Nullable<int> _ToAccessTimeId;
		
		private EntityRef<AddressAccessTime> _ToAddressAccessTime;
		
		/// <summary>
		/// Required int; a new order starts at 0.
		/// </summary>
		private int _HazType;
		
		private bool _Flagged;
		
		/// <summary>
		/// Each EntitySet receives this order's attach and detach methods, so membership changes
		/// reach the child's SkipOrder. The EntityRefs start unloaded and unassigned, so on a new
		/// order every key setter works until its association is touched.
		/// </summary>
		public SkipOrder()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._SkipRentalChargeItems = new EntitySet<SkipRentalChargeItem>(new Action<SkipRentalChargeItem>(this.attach_SkipRentalChargeItems), new Action<SkipRentalChargeItem>(this.detach_SkipRentalChargeItems));
			this._DutyofCares = new EntitySet<DutyofCare>(new Action<DutyofCare>(this.attach_DutyofCares), new Action<DutyofCare>(this.detach_DutyofCares));
			this._Permits = new EntitySet<Permit>(new Action<Permit>(this.attach_Permits), new Action<Permit>(this.detach_Permits));
			this._ProductComponents = new EntitySet<ProductComponent>(new Action<ProductComponent>(this.attach_ProductComponents), new Action<ProductComponent>(this.detach_ProductComponents));
			this._EWCCode = default(EntityRef<EWCCode>);
			this._Price = default(EntityRef<Price>);
			this._Price1 = default(EntityRef<Price>);
			this._Price2 = default(EntityRef<Price>);
			this._Price3 = default(EntityRef<Price>);
			this._Price4 = default(EntityRef<Price>);
			this._Price5 = default(EntityRef<Price>);
			this._HazOrders = default(EntityRef<HazOrder>);
			this._Quote = default(EntityRef<Quote>);
			this._Supplier = default(EntityRef<Supplier>);
			this._Zone = default(EntityRef<Zone>);
			this._SkipJobs = new EntitySet<SkipJob>(new Action<SkipJob>(this.attach_SkipJobs), new Action<SkipJob>(this.detach_SkipJobs));
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._Product = default(EntityRef<Product>);
			this._Product1 = default(EntityRef<Product>);
			this._SicCode = default(EntityRef<SicCode>);
			this._SkipOrderCharges = new EntitySet<SkipOrderCharge>(new Action<SkipOrderCharge>(this.attach_SkipOrderCharges), new Action<SkipOrderCharge>(this.detach_SkipOrderCharges));
			this._AreaCode = default(EntityRef<AreaCode>);
			this._Recurrence = default(EntityRef<Recurrence>);
			this._SalesRep = default(EntityRef<SalesRep>);
			this._Source = default(EntityRef<Source>);
			this._FromAddressAccessTime = default(EntityRef<AddressAccessTime>);
			this._ToAddressAccessTime = default(EntityRef<AddressAccessTime>);
		}
		
		/// <summary>
		/// Database identity read back after insert by AutoSync.OnInsert. On a new order it is 0,
		/// so anything that copies this Id before the order is saved copies 0.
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
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never on every column here keeps them all out of the WHERE clause of an
		/// update, so LINQ to SQL's optimistic check will not detect a concurrent edit of the same
		/// row.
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
					// Merely reading Outlet on an attached order loads it and makes
					// HasLoadedOrAssignedValue true, after which any change to OutletId throws;
					// assigning the value it already holds skips this check.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._OutletId = value;
					this.SendPropertyChanged("OutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EWCCodeId
		{
			get
			{
				return this._EWCCodeId;
			}
			set
			{
				if ((this._EWCCodeId != value))
				{
					// For example, after EWCCode = x, setting EWCCodeId to x.Id does nothing,
					// while any other value throws ForeignKeyReferenceAlreadyHasValueException.
					if (this._EWCCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._EWCCodeId = value;
					this.SendPropertyChanged("EWCCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ColPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ColPriceId
		{
			get
			{
				return this._ColPriceId;
			}
			set
			{
				if ((this._ColPriceId != value))
				{
					// ColPriceId is checked against _Price; the numbered Price references follow
					// the key order given at the field declarations.
					if (this._Price.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ColPriceId = value;
					this.SendPropertyChanged("ColPriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DelPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DelPriceId
		{
			get
			{
				return this._DelPriceId;
			}
			set
			{
				if ((this._DelPriceId != value))
				{
					// DelPriceId is guarded by _Price1, the reference behind Price1 and
					// Price.SkipOrders1.
					if (this._Price1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DelPriceId = value;
					this.SendPropertyChanged("DelPriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ExcPriceId
		{
			get
			{
				return this._ExcPriceId;
			}
			set
			{
				if ((this._ExcPriceId != value))
				{
					// ExcPriceId is guarded by _Price2, so reading Price2 first makes this setter
					// throw on a new value.
					if (this._Price2.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ExcPriceId = value;
					this.SendPropertyChanged("ExcPriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RepPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RepPriceId
		{
			get
			{
				return this._RepPriceId;
			}
			set
			{
				if ((this._RepPriceId != value))
				{
					// RepPriceId is guarded by _Price3.
					if (this._Price3.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RepPriceId = value;
					this.SendPropertyChanged("RepPriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TonPriceId
		{
			get
			{
				return this._TonPriceId;
			}
			set
			{
				if ((this._TonPriceId != value))
				{
					// TonPriceId is guarded by _Price4, the reference behind Price4.
					if (this._Price4.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TonPriceId = value;
					this.SendPropertyChanged("TonPriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WLPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WLPriceId
		{
			get
			{
				return this._WLPriceId;
			}
			set
			{
				if ((this._WLPriceId != value))
				{
					// WLPriceId is guarded by _Price5, the last of the six price references.
					if (this._Price5.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WLPriceId = value;
					this.SendPropertyChanged("WLPriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuouteId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QuouteId
		{
			get
			{
				return this._QuouteId;
			}
			set
			{
				if ((this._QuouteId != value))
				{
					// The guard checks _Quote; the key field keeps the QuouteId spelling.
					if (this._Quote.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._QuouteId = value;
					this.SendPropertyChanged("QuouteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SupplierId
		{
			get
			{
				return this._SupplierId;
			}
			set
			{
				if ((this._SupplierId != value))
				{
					// Guard against _Supplier, in the same form as the other association keys.
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SupplierId = value;
					this.SendPropertyChanged("SupplierId");
				}
			}
		}
		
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
					if (this._Zone.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ZoneId = value;
					this.SendPropertyChanged("ZoneId");
				}
			}
		}
		
		/// <summary>
		/// On an order from a DataContext with deferred loading, reading Outlet may run a query.
		/// The setter reads the old value first, so assigning may query as well.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_SkipOrder", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// The second test makes a first null assignment run even without a change. On a
				// new order, Outlet = null marks _Outlet as assigned and sets OutletId to null, so
				// a later OutletId = 7 throws.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing the reference before removing from Outlet.SkipOrders means a
						// call back from that collection's detach handling finds no change and
						// stops.
						this._Outlet.Entity = null;
						previousValue.SkipOrders.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// The order joins the new outlet's SkipOrders only after _Outlet already
						// holds it, so any call back finds nothing to do. OutletId then takes
						// value.Id as it is at that moment.
						value.SkipOrders.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						// OutletId is nullable, so clearing the outlet stores null rather than 0.
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// Rows of SkipRentalChargeItem whose OrderId equals this order's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_SkipRentalChargeItem", Storage="_SkipRentalChargeItems", ThisKey="Id", OtherKey="OrderId")]
		public EntitySet<SkipRentalChargeItem> SkipRentalChargeItems
		{
			get
			{
				return this._SkipRentalChargeItems;
			}
			set
			{
				// Assign replaces the contents through the set itself, so
				// detach_SkipRentalChargeItems runs for each item that leaves and
				// attach_SkipRentalChargeItems for each that joins.
				this._SkipRentalChargeItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_DutyofCare", Storage="_DutyofCares", ThisKey="Id", OtherKey="SkipOrderId")]
		public EntitySet<DutyofCare> DutyofCares
		{
			get
			{
				return this._DutyofCares;
			}
			set
			{
				// Replaced the same way; each DutyofCare that joins is pointed at this order by
				// attach_DutyofCares.
				this._DutyofCares.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_Permit", Storage="_Permits", ThisKey="Id", OtherKey="SkipOrderId")]
		public EntitySet<Permit> Permits
		{
			get
			{
				return this._Permits;
			}
			set
			{
				// Permits matched on Permit.SkipOrderId. A Permit may also be linked to a
				// SkipJobCharge through its own separate key.
				this._Permits.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_ProductComponent", Storage="_ProductComponents", ThisKey="Id", OtherKey="SkipOrderId")]
		public EntitySet<ProductComponent> ProductComponents
		{
			get
			{
				return this._ProductComponents;
			}
			set
			{
				// ProductComponents matched on SkipOrderId, replaced through Assign with the
				// attach and detach callbacks running.
				this._ProductComponents.Assign(value);
			}
		}
		
		/// <summary>
		/// Two-sided association: besides writing EWCCodeId, the setter moves this order out of the
		/// old code's SkipOrders and into the new one's.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_SkipOrder", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
		public EWCCode EWCCode
		{
			get
			{
				return this._EWCCode.Entity;
			}
			set
			{
				EWCCode previousValue = this._EWCCode.Entity;
				if (((previousValue != value) 
							|| (this._EWCCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._EWCCode.Entity = null;
						previousValue.SkipOrders.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.SkipOrders.Add(this);
						this._EWCCodeId = value.Id;
					}
					else
					{
						this._EWCCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		/// <summary>
		/// Price is the reference keyed by ColPriceId. The setter maintains Price.SkipOrders on
		/// both the old and the new price.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder", Storage="_Price", ThisKey="ColPriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price
		{
			get
			{
				return this._Price.Entity;
			}
			set
			{
				Price previousValue = this._Price.Entity;
				if (((previousValue != value) 
							|| (this._Price.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price.Entity = null;
						// The old price loses this order from SkipOrders, the collection that
						// belongs to this first price association; each numbered association keeps
						// to its own collection.
						previousValue.SkipOrders.Remove(this);
					}
					this._Price.Entity = value;
					if ((value != null))
					{
						value.SkipOrders.Add(this);
						this._ColPriceId = value.Id;
					}
					else
					{
						this._ColPriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		/// <summary>
		/// Price1 writes DelPriceId and maintains Price.SkipOrders1, in the same order of steps as
		/// Price.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder1", Storage="_Price1", ThisKey="DelPriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price1
		{
			get
			{
				return this._Price1.Entity;
			}
			set
			{
				Price previousValue = this._Price1.Entity;
				if (((previousValue != value) 
							|| (this._Price1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price1.Entity = null;
						previousValue.SkipOrders1.Remove(this);
					}
					this._Price1.Entity = value;
					if ((value != null))
					{
						value.SkipOrders1.Add(this);
						this._DelPriceId = value.Id;
					}
					else
					{
						this._DelPriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price1");
				}
			}
		}
		
		/// <summary>
		/// Price2 writes ExcPriceId and maintains Price.SkipOrders2. One Price row may appear here
		/// and in other slots at once, because each slot uses its own collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder2", Storage="_Price2", ThisKey="ExcPriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price2
		{
			get
			{
				return this._Price2.Entity;
			}
			set
			{
				Price previousValue = this._Price2.Entity;
				if (((previousValue != value) 
							|| (this._Price2.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price2.Entity = null;
						previousValue.SkipOrders2.Remove(this);
					}
					this._Price2.Entity = value;
					if ((value != null))
					{
						value.SkipOrders2.Add(this);
						this._ExcPriceId = value.Id;
					}
					else
					{
						this._ExcPriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price2");
				}
			}
		}
		
		/// <summary>
		/// Price3 writes RepPriceId and maintains Price.SkipOrders3.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder3", Storage="_Price3", ThisKey="RepPriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price3
		{
			get
			{
				return this._Price3.Entity;
			}
			set
			{
				Price previousValue = this._Price3.Entity;
				if (((previousValue != value) 
							|| (this._Price3.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price3.Entity = null;
						previousValue.SkipOrders3.Remove(this);
					}
					this._Price3.Entity = value;
					if ((value != null))
					{
						value.SkipOrders3.Add(this);
						this._RepPriceId = value.Id;
					}
					else
					{
						this._RepPriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price3");
				}
			}
		}
		
		/// <summary>
		/// Price4 writes TonPriceId and maintains Price.SkipOrders4.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder4", Storage="_Price4", ThisKey="TonPriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price4
		{
			get
			{
				return this._Price4.Entity;
			}
			set
			{
				Price previousValue = this._Price4.Entity;
				if (((previousValue != value) 
							|| (this._Price4.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price4.Entity = null;
						previousValue.SkipOrders4.Remove(this);
					}
					this._Price4.Entity = value;
					if ((value != null))
					{
						value.SkipOrders4.Add(this);
						this._TonPriceId = value.Id;
					}
					else
					{
						this._TonPriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price4");
				}
			}
		}
		
		/// <summary>
		/// Price5 writes WLPriceId and maintains Price.SkipOrders5; clearing it stores null in
		/// WLPriceId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder5", Storage="_Price5", ThisKey="WLPriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price5
		{
			get
			{
				return this._Price5.Entity;
			}
			set
			{
				Price previousValue = this._Price5.Entity;
				if (((previousValue != value) 
							|| (this._Price5.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price5.Entity = null;
						previousValue.SkipOrders5.Remove(this);
					}
					this._Price5.Entity = value;
					if ((value != null))
					{
						value.SkipOrders5.Add(this);
						this._WLPriceId = value.Id;
					}
					else
					{
						this._WLPriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price5");
				}
			}
		}
		
		/// <summary>
		/// One-to-one on HazOrder's key. This setter writes no key of its own; it sets the
		/// HazOrder's SkipOrder instead, so the link is stored on the HazOrder row.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_HazOrder", Storage="_HazOrders", ThisKey="Id", OtherKey="SkipOrderId", IsUnique=true, IsForeignKey=false)]
		public HazOrder HazOrders
		{
			get
			{
				return this._HazOrders.Entity;
			}
			set
			{
				HazOrder previousValue = this._HazOrders.Entity;
				if (((previousValue != value) 
							|| (this._HazOrders.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._HazOrders.Entity = null;
						// The previous HazOrder is detached by clearing its SkipOrder after
						// _HazOrders is already null, so a call back here with null finds no
						// change.
						previousValue.SkipOrder = null;
					}
					this._HazOrders.Entity = value;
					if ((value != null))
					{
						// Pointing the new HazOrder at this order is what records the link. No id
						// field on SkipOrder changes, so HazOrderId keeps whatever value it had.
						value.SkipOrder = this;
					}
					this.SendPropertyChanged("HazOrders");
				}
			}
		}
		
		/// <summary>
		/// Quote maintains Quote.SkipOrders on both sides and writes the QuouteId key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Quote_SkipOrder", Storage="_Quote", ThisKey="QuouteId", OtherKey="Id", IsForeignKey=true)]
		public Quote Quote
		{
			get
			{
				return this._Quote.Entity;
			}
			set
			{
				Quote previousValue = this._Quote.Entity;
				if (((previousValue != value) 
							|| (this._Quote.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Quote.Entity = null;
						previousValue.SkipOrders.Remove(this);
					}
					this._Quote.Entity = value;
					if ((value != null))
					{
						value.SkipOrders.Add(this);
						this._QuouteId = value.Id;
					}
					else
					{
						this._QuouteId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Quote");
				}
			}
		}
		
		/// <summary>
		/// Supplier is two-sided, updating Supplier.SkipOrders on the old and the new supplier.
		/// Zone below follows the same pattern with Zone.SkipOrders.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_SkipOrder", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipOrders.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.SkipOrders.Add(this);
						this._SupplierId = value.Id;
					}
					else
					{
						this._SupplierId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_SkipOrder", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
		public Zone Zone
		{
			get
			{
				return this._Zone.Entity;
			}
			set
			{
				Zone previousValue = this._Zone.Entity;
				if (((previousValue != value) 
							|| (this._Zone.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Zone.Entity = null;
						previousValue.SkipOrders.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.SkipOrders.Add(this);
						this._ZoneId = value.Id;
					}
					else
					{
						this._ZoneId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Zone");
				}
			}
		}
		
		/// <summary>
		/// Decimal equality ignores scale: 10.5m equals 10.50m, so setting 10.50 over 10.5 raises
		/// nothing and keeps the old scale.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CollectionPrice
		{
			get
			{
				return this._CollectionPrice;
			}
			set
			{
				if ((this._CollectionPrice != value))
				{
					this.SendPropertyChanging();
					this._CollectionPrice = value;
					this.SendPropertyChanged("CollectionPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContainerId
		{
			get
			{
				return this._ContainerId;
			}
			set
			{
				if ((this._ContainerId != value))
				{
					this.SendPropertyChanging();
					this._ContainerId = value;
					this.SendPropertyChanged("ContainerId");
				}
			}
		}
		
		/// <summary>
		/// A plain column flag; setting it removes nothing and leaves every association unchanged.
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
		/// Strings compare by value, so assigning equal text from another instance raises nothing.
		/// Null and an empty string count as different.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressCounty", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressCounty
		{
			get
			{
				return this._DeliveryAddressCounty;
			}
			set
			{
				if ((this._DeliveryAddressCounty != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressCounty = value;
					this.SendPropertyChanged("DeliveryAddressCounty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine1
		{
			get
			{
				return this._DeliveryAddressLine1;
			}
			set
			{
				if ((this._DeliveryAddressLine1 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine1 = value;
					this.SendPropertyChanged("DeliveryAddressLine1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine2
		{
			get
			{
				return this._DeliveryAddressLine2;
			}
			set
			{
				if ((this._DeliveryAddressLine2 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine2 = value;
					this.SendPropertyChanged("DeliveryAddressLine2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine3
		{
			get
			{
				return this._DeliveryAddressLine3;
			}
			set
			{
				if ((this._DeliveryAddressLine3 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine3 = value;
					this.SendPropertyChanged("DeliveryAddressLine3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine4
		{
			get
			{
				return this._DeliveryAddressLine4;
			}
			set
			{
				if ((this._DeliveryAddressLine4 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine4 = value;
					this.SendPropertyChanged("DeliveryAddressLine4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressName
		{
			get
			{
				return this._DeliveryAddressName;
			}
			set
			{
				if ((this._DeliveryAddressName != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressName = value;
					this.SendPropertyChanged("DeliveryAddressName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressPostcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressPostcode
		{
			get
			{
				return this._DeliveryAddressPostcode;
			}
			set
			{
				if ((this._DeliveryAddressPostcode != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressPostcode = value;
					this.SendPropertyChanged("DeliveryAddressPostcode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> DeliveryPrice
		{
			get
			{
				return this._DeliveryPrice;
			}
			set
			{
				if ((this._DeliveryPrice != value))
				{
					this.SendPropertyChanging();
					this._DeliveryPrice = value;
					this.SendPropertyChanged("DeliveryPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExchangePrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ExchangePrice
		{
			get
			{
				return this._ExchangePrice;
			}
			set
			{
				if ((this._ExchangePrice != value))
				{
					this.SendPropertyChanging();
					this._ExchangePrice = value;
					this.SendPropertyChanged("ExchangePrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// DateTime equality compares ticks and ignores Kind. Setting the same ticks with another
		/// Kind raises nothing and leaves the stored Kind as it was.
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
		/// Because of the two decimal places, a coordinate set here and saved comes back rounded;
		/// comparing the reloaded value with the original may then show a difference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Latitude", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Latitude
		{
			get
			{
				return this._Latitude;
			}
			set
			{
				if ((this._Latitude != value))
				{
					this.SendPropertyChanging();
					this._Latitude = value;
					this.SendPropertyChanged("Latitude");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Longitude", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Longitude
		{
			get
			{
				return this._Longitude;
			}
			set
			{
				if ((this._Longitude != value))
				{
					this.SendPropertyChanging();
					this._Longitude = value;
					this.SendPropertyChanged("Longitude");
				}
			}
		}
		
		/// <summary>
		/// Stored as NVarChar(50); this is the one text property with a length limit in the
		/// database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderNo", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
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
		/// Three-state flag: moving from false to null is a change and raises both events, just as
		/// false to true does.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalCreated", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RepositionPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> RepositionPrice
		{
			get
			{
				return this._RepositionPrice;
			}
			set
			{
				if ((this._RepositionPrice != value))
				{
					this.SendPropertyChanging();
					this._RepositionPrice = value;
					this.SendPropertyChanged("RepositionPrice");
				}
			}
		}
		
		/// <summary>
		/// Lifted comparison on int?: going from 3 to null, or from null to 3, raises both events;
		/// 3 to 3 raises none.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this.SendPropertyChanging();
					this._Status = value;
					this.SendPropertyChanged("Status");
				}
			}
		}
		
		/// <summary>
		/// A required bit; the tonnage values below are kept apart from it, and this setter changes
		/// none of them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageCharge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool TonnageCharge
		{
			get
			{
				return this._TonnageCharge;
			}
			set
			{
				if ((this._TonnageCharge != value))
				{
					this.SendPropertyChanging();
					this._TonnageCharge = value;
					this.SendPropertyChanged("TonnageCharge");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageOverTNS", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaitandLoadPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WaitandLoadPrice
		{
			get
			{
				return this._WaitandLoadPrice;
			}
			set
			{
				if ((this._WaitandLoadPrice != value))
				{
					this.SendPropertyChanging();
					this._WaitandLoadPrice = value;
					this.SendPropertyChanged("WaitandLoadPrice");
				}
			}
		}
		
		/// <summary>
		/// Jobs matched on SkipJob.OrderId; setting the property replaces the set through Assign,
		/// so attach_SkipJobs and detach_SkipJobs run for each job that joins or leaves.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_SkipJob", Storage="_SkipJobs", ThisKey="Id", OtherKey="OrderId")]
		public EntitySet<SkipJob> SkipJobs
		{
			get
			{
				return this._SkipJobs;
			}
			set
			{
				this._SkipJobs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				if ((this._AccountId != value))
				{
					// Guard against _Account; once Account has been read or assigned, AccountId
					// can only change through Account.
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		/// <summary>
		/// One-sided association: only _Account and AccountId change, and no collection on Account
		/// is touched. The test still lets a first null assignment through, which marks _Account as
		/// assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_SkipOrder", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared first as in the two-sided setters, but nothing is removed from a
						// parent collection between this write and the next.
						this._Account.Entity = null;
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						this._AccountId = value.Id;
					}
					else
					{
						// AccountId is nullable, so clearing the account stores null.
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					if (this._Address.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		/// <summary>
		/// One-sided like Account: only the reference and AddressId change. Assigning an Address
		/// here does not fill the address text columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_SkipOrder", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				if (((previousValue != value) 
							|| (this._Address.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Address.Entity = null;
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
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
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		/// <summary>
		/// One-sided association on ProductId; WasteTypeId, the other key into Product, is left
		/// alone.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_SkipOrder", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product.Entity = null;
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						this._ProductId = value.Id;
					}
					else
					{
						this._ProductId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashSale", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CashSale
		{
			get
			{
				return this._CashSale;
			}
			set
			{
				if ((this._CashSale != value))
				{
					this.SendPropertyChanging();
					this._CashSale = value;
					this.SendPropertyChanged("CashSale");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainerNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContainerNo
		{
			get
			{
				return this._ContainerNo;
			}
			set
			{
				if ((this._ContainerNo != value))
				{
					this.SendPropertyChanging();
					this._ContainerNo = value;
					this.SendPropertyChanged("ContainerNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressNo
		{
			get
			{
				return this._DeliveryAddressNo;
			}
			set
			{
				if ((this._DeliveryAddressNo != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressNo = value;
					this.SendPropertyChanged("DeliveryAddressNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedByTel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderedByTel
		{
			get
			{
				return this._OrderedByTel;
			}
			set
			{
				if ((this._OrderedByTel != value))
				{
					this.SendPropertyChanging();
					this._OrderedByTel = value;
					this.SendPropertyChanged("OrderedByTel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PermitRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PermitRequired
		{
			get
			{
				return this._PermitRequired;
			}
			set
			{
				if ((this._PermitRequired != value))
				{
					this.SendPropertyChanging();
					this._PermitRequired = value;
					this.SendPropertyChanged("PermitRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WastePremisesCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WastePremisesCode
		{
			get
			{
				return this._WastePremisesCode;
			}
			set
			{
				if ((this._WastePremisesCode != value))
				{
					this.SendPropertyChanging();
					this._WastePremisesCode = value;
					this.SendPropertyChanged("WastePremisesCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteTypeId
		{
			get
			{
				return this._WasteTypeId;
			}
			set
			{
				if ((this._WasteTypeId != value))
				{
					// WasteTypeId is guarded by _Product1, the reference behind Product1.
					if (this._Product1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
				}
			}
		}
		
		/// <summary>
		/// Product1 writes WasteTypeId. For example, Product1 = p with p.Id 12 makes WasteTypeId
		/// 12, while ProductId keeps its own value.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_SkipOrder1", Storage="_Product1", ThisKey="WasteTypeId", OtherKey="Id", IsForeignKey=true)]
		public Product Product1
		{
			get
			{
				return this._Product1.Entity;
			}
			set
			{
				Product previousValue = this._Product1.Entity;
				if (((previousValue != value) 
							|| (this._Product1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product1.Entity = null;
					}
					this._Product1.Entity = value;
					if ((value != null))
					{
						this._WasteTypeId = value.Id;
					}
					else
					{
						this._WasteTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SicCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SicCodeId
		{
			get
			{
				return this._SicCodeId;
			}
			set
			{
				if ((this._SicCodeId != value))
				{
					if (this._SicCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SicCodeId = value;
					this.SendPropertyChanged("SicCodeId");
				}
			}
		}
		
		/// <summary>
		/// One-sided association on SicCodeId; the SICCode text is not updated from the chosen
		/// code.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SicCode_SkipOrder", Storage="_SicCode", ThisKey="SicCodeId", OtherKey="Id", IsForeignKey=true)]
		public SicCode SicCode
		{
			get
			{
				return this._SicCode.Entity;
			}
			set
			{
				SicCode previousValue = this._SicCode.Entity;
				if (((previousValue != value) 
							|| (this._SicCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SicCode.Entity = null;
					}
					this._SicCode.Entity = value;
					if ((value != null))
					{
						this._SicCodeId = value.Id;
					}
					else
					{
						this._SicCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SicCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactEmail", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactEmail
		{
			get
			{
				return this._ContactEmail;
			}
			set
			{
				if ((this._ContactEmail != value))
				{
					this.SendPropertyChanging();
					this._ContactEmail = value;
					this.SendPropertyChanged("ContactEmail");
				}
			}
		}
		
		/// <summary>
		/// One of the required notification bits; like the other bits, it starts false, and setting
		/// it sends nothing by itself.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactEmailSend", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ContactEmailSend
		{
			get
			{
				return this._ContactEmailSend;
			}
			set
			{
				if ((this._ContactEmailSend != value))
				{
					this.SendPropertyChanging();
					this._ContactEmailSend = value;
					this.SendPropertyChanged("ContactEmailSend");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactName
		{
			get
			{
				return this._ContactName;
			}
			set
			{
				if ((this._ContactName != value))
				{
					this.SendPropertyChanging();
					this._ContactName = value;
					this.SendPropertyChanged("ContactName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactSMSSend", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ContactSMSSend
		{
			get
			{
				return this._ContactSMSSend;
			}
			set
			{
				if ((this._ContactSMSSend != value))
				{
					this.SendPropertyChanging();
					this._ContactSMSSend = value;
					this.SendPropertyChanged("ContactSMSSend");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactTel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactTel
		{
			get
			{
				return this._ContactTel;
			}
			set
			{
				if ((this._ContactTel != value))
				{
					this.SendPropertyChanging();
					this._ContactTel = value;
					this.SendPropertyChanged("ContactTel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderedBy
		{
			get
			{
				return this._OrderedBy;
			}
			set
			{
				if ((this._OrderedBy != value))
				{
					this.SendPropertyChanging();
					this._OrderedBy = value;
					this.SendPropertyChanged("OrderedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedByEmail", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderedByEmail
		{
			get
			{
				return this._OrderedByEmail;
			}
			set
			{
				if ((this._OrderedByEmail != value))
				{
					this.SendPropertyChanging();
					this._OrderedByEmail = value;
					this.SendPropertyChanged("OrderedByEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedByEmailSend", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool OrderedByEmailSend
		{
			get
			{
				return this._OrderedByEmailSend;
			}
			set
			{
				if ((this._OrderedByEmailSend != value))
				{
					this.SendPropertyChanging();
					this._OrderedByEmailSend = value;
					this.SendPropertyChanged("OrderedByEmailSend");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedBySMSSend", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool OrderedBySMSSend
		{
			get
			{
				return this._OrderedBySMSSend;
			}
			set
			{
				if ((this._OrderedBySMSSend != value))
				{
					this.SendPropertyChanging();
					this._OrderedBySMSSend = value;
					this.SendPropertyChanged("OrderedBySMSSend");
				}
			}
		}
		
		/// <summary>
		/// Stored text only; it is not read from Account, and AccountId is not looked up from it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountNo
		{
			get
			{
				return this._AccountNo;
			}
			set
			{
				if ((this._AccountNo != value))
				{
					this.SendPropertyChanging();
					this._AccountNo = value;
					this.SendPropertyChanged("AccountNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActiveQty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ActiveQty
		{
			get
			{
				return this._ActiveQty;
			}
			set
			{
				if ((this._ActiveQty != value))
				{
					this.SendPropertyChanging();
					this._ActiveQty = value;
					this.SendPropertyChanged("ActiveQty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressLine1
		{
			get
			{
				return this._AddressLine1;
			}
			set
			{
				if ((this._AddressLine1 != value))
				{
					this.SendPropertyChanging();
					this._AddressLine1 = value;
					this.SendPropertyChanged("AddressLine1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressLine2
		{
			get
			{
				return this._AddressLine2;
			}
			set
			{
				if ((this._AddressLine2 != value))
				{
					this.SendPropertyChanging();
					this._AddressLine2 = value;
					this.SendPropertyChanged("AddressLine2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressLine3
		{
			get
			{
				return this._AddressLine3;
			}
			set
			{
				if ((this._AddressLine3 != value))
				{
					this.SendPropertyChanging();
					this._AddressLine3 = value;
					this.SendPropertyChanged("AddressLine3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressName
		{
			get
			{
				return this._AddressName;
			}
			set
			{
				if ((this._AddressName != value))
				{
					this.SendPropertyChanging();
					this._AddressName = value;
					this.SendPropertyChanged("AddressName");
				}
			}
		}
		
		/// <summary>
		/// Plain nullable int with no guard, so it can be set freely even when AreaCode is loaded.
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
		
		/// <summary>
		/// A CH-prefixed price, stored independently of CollectionPrice, with the same
		/// Decimal(18,2) type and nullability.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHCollectionPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHCollectionPrice
		{
			get
			{
				return this._CHCollectionPrice;
			}
			set
			{
				if ((this._CHCollectionPrice != value))
				{
					this.SendPropertyChanging();
					this._CHCollectionPrice = value;
					this.SendPropertyChanged("CHCollectionPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHDeliveryPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHDeliveryPrice
		{
			get
			{
				return this._CHDeliveryPrice;
			}
			set
			{
				if ((this._CHDeliveryPrice != value))
				{
					this.SendPropertyChanging();
					this._CHDeliveryPrice = value;
					this.SendPropertyChanged("CHDeliveryPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHExchangePrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHExchangePrice
		{
			get
			{
				return this._CHExchangePrice;
			}
			set
			{
				if ((this._CHExchangePrice != value))
				{
					this.SendPropertyChanging();
					this._CHExchangePrice = value;
					this.SendPropertyChanged("CHExchangePrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHRepositionPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHRepositionPrice
		{
			get
			{
				return this._CHRepositionPrice;
			}
			set
			{
				if ((this._CHRepositionPrice != value))
				{
					this.SendPropertyChanging();
					this._CHRepositionPrice = value;
					this.SendPropertyChanged("CHRepositionPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHTonnageChargeValue", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHTonnageChargeValue
		{
			get
			{
				return this._CHTonnageChargeValue;
			}
			set
			{
				if ((this._CHTonnageChargeValue != value))
				{
					this.SendPropertyChanging();
					this._CHTonnageChargeValue = value;
					this.SendPropertyChanged("CHTonnageChargeValue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHTonnageOverTNS", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHWaitandLoadPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHWaitandLoadPrice
		{
			get
			{
				return this._CHWaitandLoadPrice;
			}
			set
			{
				if ((this._CHWaitandLoadPrice != value))
				{
					this.SendPropertyChanging();
					this._CHWaitandLoadPrice = value;
					this.SendPropertyChanged("CHWaitandLoadPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactFirstname", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactFirstname
		{
			get
			{
				return this._ContactFirstname;
			}
			set
			{
				if ((this._ContactFirstname != value))
				{
					this.SendPropertyChanging();
					this._ContactFirstname = value;
					this.SendPropertyChanged("ContactFirstname");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContactId
		{
			get
			{
				return this._ContactId;
			}
			set
			{
				if ((this._ContactId != value))
				{
					this.SendPropertyChanging();
					this._ContactId = value;
					this.SendPropertyChanged("ContactId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactPhone", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactPhone
		{
			get
			{
				return this._ContactPhone;
			}
			set
			{
				if ((this._ContactPhone != value))
				{
					this.SendPropertyChanging();
					this._ContactPhone = value;
					this.SendPropertyChanged("ContactPhone");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactSurname", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactSurname
		{
			get
			{
				return this._ContactSurname;
			}
			set
			{
				if ((this._ContactSurname != value))
				{
					this.SendPropertyChanging();
					this._ContactSurname = value;
					this.SendPropertyChanged("ContactSurname");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_County", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string County
		{
			get
			{
				return this._County;
			}
			set
			{
				if ((this._County != value))
				{
					this.SendPropertyChanging();
					this._County = value;
					this.SendPropertyChanged("County");
				}
			}
		}
		
		/// <summary>
		/// SQL DateTime holds time only to about a three-hundredth of a second, so a Created value
		/// read back may differ in the last milliseconds from the one set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Created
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedUserDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CreatedUserDate
		{
			get
			{
				return this._CreatedUserDate;
			}
			set
			{
				if ((this._CreatedUserDate != value))
				{
					this.SendPropertyChanging();
					this._CreatedUserDate = value;
					this.SendPropertyChanged("CreatedUserDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CrossHired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CrossHired
		{
			get
			{
				return this._CrossHired;
			}
			set
			{
				if ((this._CrossHired != value))
				{
					this.SendPropertyChanging();
					this._CrossHired = value;
					this.SendPropertyChanged("CrossHired");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) text. CustomerOrderNo and TonnageCustOrderNo are separate columns that
		/// this setter does not touch.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustOrderNo
		{
			get
			{
				return this._CustOrderNo;
			}
			set
			{
				if ((this._CustOrderNo != value))
				{
					this.SendPropertyChanging();
					this._CustOrderNo = value;
					this.SendPropertyChanged("CustOrderNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustOrderNoExpiresDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CustOrderNoExpiresDate
		{
			get
			{
				return this._CustOrderNoExpiresDate;
			}
			set
			{
				if ((this._CustOrderNoExpiresDate != value))
				{
					this.SendPropertyChanging();
					this._CustOrderNoExpiresDate = value;
					this.SendPropertyChanged("CustOrderNoExpiresDate");
				}
			}
		}
		
		/// <summary>
		/// Nullable int with no range check, so negative numbers and 0 are accepted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustOrderNoExpiresJobCount", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CustOrderNoExpiresJobCount
		{
			get
			{
				return this._CustOrderNoExpiresJobCount;
			}
			set
			{
				if ((this._CustOrderNoExpiresJobCount != value))
				{
					this.SendPropertyChanging();
					this._CustOrderNoExpiresJobCount = value;
					this.SendPropertyChanged("CustOrderNoExpiresJobCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// A nullable DateTime named Date. It is compared by ticks like the other dates, so setting
		/// the same instant again raises nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Date", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Directions", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Directions
		{
			get
			{
				return this._Directions;
			}
			set
			{
				if ((this._Directions != value))
				{
					this.SendPropertyChanging();
					this._Directions = value;
					this.SendPropertyChanged("Directions");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareCharge", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> DutyOfCareCharge
		{
			get
			{
				return this._DutyOfCareCharge;
			}
			set
			{
				if ((this._DutyOfCareCharge != value))
				{
					this.SendPropertyChanging();
					this._DutyOfCareCharge = value;
					this.SendPropertyChanged("DutyOfCareCharge");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareDue", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> DutyOfCareDue
		{
			get
			{
				return this._DutyOfCareDue;
			}
			set
			{
				if ((this._DutyOfCareDue != value))
				{
					this.SendPropertyChanging();
					this._DutyOfCareDue = value;
					this.SendPropertyChanged("DutyOfCareDue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCarePaymentDue", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> DutyOfCarePaymentDue
		{
			get
			{
				return this._DutyOfCarePaymentDue;
			}
			set
			{
				if ((this._DutyOfCarePaymentDue != value))
				{
					this.SendPropertyChanging();
					this._DutyOfCarePaymentDue = value;
					this.SendPropertyChanged("DutyOfCarePaymentDue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCarePaymentRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool DutyOfCarePaymentRequired
		{
			get
			{
				return this._DutyOfCarePaymentRequired;
			}
			set
			{
				if ((this._DutyOfCarePaymentRequired != value))
				{
					this.SendPropertyChanging();
					this._DutyOfCarePaymentRequired = value;
					this.SendPropertyChanged("DutyOfCarePaymentRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool DutyOfCareRequired
		{
			get
			{
				return this._DutyOfCareRequired;
			}
			set
			{
				if ((this._DutyOfCareRequired != value))
				{
					this.SendPropertyChanging();
					this._DutyOfCareRequired = value;
					this.SendPropertyChanged("DutyOfCareRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcludeFromSiteLevelDOC", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ExcludeFromSiteLevelDOC
		{
			get
			{
				return this._ExcludeFromSiteLevelDOC;
			}
			set
			{
				if ((this._ExcludeFromSiteLevelDOC != value))
				{
					this.SendPropertyChanging();
					this._ExcludeFromSiteLevelDOC = value;
					this.SendPropertyChanged("ExcludeFromSiteLevelDOC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromImport", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool FromImport
		{
			get
			{
				return this._FromImport;
			}
			set
			{
				if ((this._FromImport != value))
				{
					this.SendPropertyChanging();
					this._FromImport = value;
					this.SendPropertyChanged("FromImport");
				}
			}
		}
		
		/// <summary>
		/// Its setter raises only its own events; the HazOrders reference and HazOrder.SkipOrderId
		/// are not consulted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazOrderId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HazOrderId
		{
			get
			{
				return this._HazOrderId;
			}
			set
			{
				if ((this._HazOrderId != value))
				{
					this.SendPropertyChanging();
					this._HazOrderId = value;
					this.SendPropertyChanged("HazOrderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImportJobType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImportJobType
		{
			get
			{
				return this._ImportJobType;
			}
			set
			{
				if ((this._ImportJobType != value))
				{
					this.SendPropertyChanging();
					this._ImportJobType = value;
					this.SendPropertyChanged("ImportJobType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Jobs", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Jobs
		{
			get
			{
				return this._Jobs;
			}
			set
			{
				if ((this._Jobs != value))
				{
					this.SendPropertyChanging();
					this._Jobs = value;
					this.SendPropertyChanged("Jobs");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime that nothing in this class advances; any rental charge logic must set
		/// it explicitly.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastRentalChargeDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastRentalChargeDate
		{
			get
			{
				return this._LastRentalChargeDate;
			}
			set
			{
				if ((this._LastRentalChargeDate != value))
				{
					this.SendPropertyChanging();
					this._LastRentalChargeDate = value;
					this.SendPropertyChanged("LastRentalChargeDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LockType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LockType
		{
			get
			{
				return this._LockType;
			}
			set
			{
				if ((this._LockType != value))
				{
					this.SendPropertyChanging();
					this._LockType = value;
					this.SendPropertyChanged("LockType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotesPrivate", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NotesPrivate
		{
			get
			{
				return this._NotesPrivate;
			}
			set
			{
				if ((this._NotesPrivate != value))
				{
					this.SendPropertyChanging();
					this._NotesPrivate = value;
					this.SendPropertyChanged("NotesPrivate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderReference", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderReference
		{
			get
			{
				return this._OrderReference;
			}
			set
			{
				if ((this._OrderReference != value))
				{
					this.SendPropertyChanging();
					this._OrderReference = value;
					this.SendPropertyChanged("OrderReference");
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
		/// BigInt maps to long?, wider than the int keys used elsewhere in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Postcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Postcode
		{
			get
			{
				return this._Postcode;
			}
			set
			{
				if ((this._Postcode != value))
				{
					this.SendPropertyChanging();
					this._Postcode = value;
					this.SendPropertyChanged("Postcode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PrivateNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PrivateNotes
		{
			get
			{
				return this._PrivateNotes;
			}
			set
			{
				if ((this._PrivateNotes != value))
				{
					this.SendPropertyChanging();
					this._PrivateNotes = value;
					this.SendPropertyChanged("PrivateNotes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProductCode
		{
			get
			{
				return this._ProductCode;
			}
			set
			{
				if ((this._ProductCode != value))
				{
					this.SendPropertyChanging();
					this._ProductCode = value;
					this.SendPropertyChanged("ProductCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QuoteItemId
		{
			get
			{
				return this._QuoteItemId;
			}
			set
			{
				if ((this._QuoteItemId != value))
				{
					this.SendPropertyChanging();
					this._QuoteItemId = value;
					this.SendPropertyChanged("QuoteItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecurrenceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RecurrenceId
		{
			get
			{
				return this._RecurrenceId;
			}
			set
			{
				if ((this._RecurrenceId != value))
				{
					// Guard against _Recurrence; reading Recurrence on an attached order is enough
					// to make a later change here throw.
					if (this._Recurrence.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RecurrenceId = value;
					this.SendPropertyChanged("RecurrenceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecurrenceScheduleVehicleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RecurrenceScheduleVehicleId
		{
			get
			{
				return this._RecurrenceScheduleVehicleId;
			}
			set
			{
				if ((this._RecurrenceScheduleVehicleId != value))
				{
					this.SendPropertyChanging();
					this._RecurrenceScheduleVehicleId = value;
					this.SendPropertyChanged("RecurrenceScheduleVehicleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RentalDayAllowance", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RentalDayAllowance
		{
			get
			{
				return this._RentalDayAllowance;
			}
			set
			{
				if ((this._RentalDayAllowance != value))
				{
					this.SendPropertyChanging();
					this._RentalDayAllowance = value;
					this.SendPropertyChanged("RentalDayAllowance");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RepId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RepId
		{
			get
			{
				return this._RepId;
			}
			set
			{
				if ((this._RepId != value))
				{
					this.SendPropertyChanging();
					this._RepId = value;
					this.SendPropertyChanged("RepId");
				}
			}
		}
		
		/// <summary>
		/// Free-text column; it shares a name, differing only in letter case, with the SicCode
		/// association property, but the two are unrelated in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SICCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SICCode
		{
			get
			{
				return this._SICCode;
			}
			set
			{
				if ((this._SICCode != value))
				{
					this.SendPropertyChanging();
					this._SICCode = value;
					this.SendPropertyChanged("SICCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SalesRepCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SalesRepCode
		{
			get
			{
				return this._SalesRepCode;
			}
			set
			{
				if ((this._SalesRepCode != value))
				{
					this.SendPropertyChanging();
					this._SalesRepCode = value;
					this.SendPropertyChanged("SalesRepCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SendOrderedBySMS", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SendOrderedBySMS
		{
			get
			{
				return this._SendOrderedBySMS;
			}
			set
			{
				if ((this._SendOrderedBySMS != value))
				{
					this.SendPropertyChanging();
					this._SendOrderedBySMS = value;
					this.SendPropertyChanged("SendOrderedBySMS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SendSiteContactSMS", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SendSiteContactSMS
		{
			get
			{
				return this._SendSiteContactSMS;
			}
			set
			{
				if ((this._SendSiteContactSMS != value))
				{
					this.SendPropertyChanging();
					this._SendSiteContactSMS = value;
					this.SendPropertyChanged("SendSiteContactSMS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShortNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ShortNotes
		{
			get
			{
				return this._ShortNotes;
			}
			set
			{
				if ((this._ShortNotes != value))
				{
					this.SendPropertyChanging();
					this._ShortNotes = value;
					this.SendPropertyChanged("ShortNotes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SicCodeOverrideId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SicCodeOverrideId
		{
			get
			{
				return this._SicCodeOverrideId;
			}
			set
			{
				if ((this._SicCodeOverrideId != value))
				{
					this.SendPropertyChanging();
					this._SicCodeOverrideId = value;
					this.SendPropertyChanged("SicCodeOverrideId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SolderiaRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SolderiaRef
		{
			get
			{
				return this._SolderiaRef;
			}
			set
			{
				if ((this._SolderiaRef != value))
				{
					this.SendPropertyChanging();
					this._SolderiaRef = value;
					this.SendPropertyChanged("SolderiaRef");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SourceId
		{
			get
			{
				return this._SourceId;
			}
			set
			{
				if ((this._SourceId != value))
				{
					// Guard against _Source, which pairs with this key through the Source
					// association.
					if (this._Source.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SourceId = value;
					this.SendPropertyChanged("SourceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TTBC", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool TTBC
		{
			get
			{
				return this._TTBC;
			}
			set
			{
				if ((this._TTBC != value))
				{
					this.SendPropertyChanging();
					this._TTBC = value;
					this.SendPropertyChanged("TTBC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TempPEProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TempPEProductId
		{
			get
			{
				return this._TempPEProductId;
			}
			set
			{
				if ((this._TempPEProductId != value))
				{
					this.SendPropertyChanging();
					this._TempPEProductId = value;
					this.SendPropertyChanged("TempPEProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyContractNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ThirdPartyContractNo
		{
			get
			{
				return this._ThirdPartyContractNo;
			}
			set
			{
				if ((this._ThirdPartyContractNo != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyContractNo = value;
					this.SendPropertyChanged("ThirdPartyContractNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Time", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Time
		{
			get
			{
				return this._Time;
			}
			set
			{
				if ((this._Time != value))
				{
					this.SendPropertyChanging();
					this._Time = value;
					this.SendPropertyChanged("Time");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeSlotId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TimeSlotId
		{
			get
			{
				return this._TimeSlotId;
			}
			set
			{
				if ((this._TimeSlotId != value))
				{
					this.SendPropertyChanging();
					this._TimeSlotId = value;
					this.SendPropertyChanged("TimeSlotId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TimeType
		{
			get
			{
				return this._TimeType;
			}
			set
			{
				if ((this._TimeType != value))
				{
					this.SendPropertyChanging();
					this._TimeType = value;
					this.SendPropertyChanged("TimeType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TipOutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TipOutletId
		{
			get
			{
				return this._TipOutletId;
			}
			set
			{
				if ((this._TipOutletId != value))
				{
					this.SendPropertyChanging();
					this._TipOutletId = value;
					this.SendPropertyChanged("TipOutletId");
				}
			}
		}
		
		/// <summary>
		/// Compared with lifted char equality, so 'B' and 'b' are different values and switching
		/// between them raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageBuySell", DbType="NChar(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> TonnageBuySell
		{
			get
			{
				return this._TonnageBuySell;
			}
			set
			{
				if ((this._TonnageBuySell != value))
				{
					this.SendPropertyChanging();
					this._TonnageBuySell = value;
					this.SendPropertyChanged("TonnageBuySell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageChargeValue", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageChargeValue
		{
			get
			{
				return this._TonnageChargeValue;
			}
			set
			{
				if ((this._TonnageChargeValue != value))
				{
					this.SendPropertyChanging();
					this._TonnageChargeValue = value;
					this.SendPropertyChanged("TonnageChargeValue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageCustOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TonnageCustOrderNo
		{
			get
			{
				return this._TonnageCustOrderNo;
			}
			set
			{
				if ((this._TonnageCustOrderNo != value))
				{
					this.SendPropertyChanging();
					this._TonnageCustOrderNo = value;
					this.SendPropertyChanged("TonnageCustOrderNo");
				}
			}
		}
		
		/// <summary>
		/// TonnageMax and TonnageMin are set independently; no setter checks that the minimum does
		/// not exceed the maximum.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Town", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Town
		{
			get
			{
				return this._Town;
			}
			set
			{
				if ((this._Town != value))
				{
					this.SendPropertyChanging();
					this._Town = value;
					this.SendPropertyChanged("Town");
				}
			}
		}
		
		/// <summary>
		/// Carries no ColumnAttribute, so it is not mapped to a column. It is a second name for
		/// WaitandLoadPrice and has no storage of its own.
		/// </summary>
		public System.Nullable<decimal> WaitAndLoadPrice
		{
			get
			{
				return this.WaitandLoadPrice;
			}
			set
			{
				// Writes go through the WaitandLoadPrice setter, so the events name
				// "WaitandLoadPrice", and setting an equal value raises nothing.
				this.WaitandLoadPrice = value;
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WasteTypeCode
		{
			get
			{
				return this._WasteTypeCode;
			}
			set
			{
				if ((this._WasteTypeCode != value))
				{
					this.SendPropertyChanging();
					this._WasteTypeCode = value;
					this.SendPropertyChanged("WasteTypeCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZoneCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		/// Charges matched on SkipOrderCharge.SkipOrderId; replacing the set through Assign runs
		/// the attach and detach callbacks for each charge.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_SkipOrderCharge", Storage="_SkipOrderCharges", ThisKey="Id", OtherKey="SkipOrderId")]
		public EntitySet<SkipOrderCharge> SkipOrderCharges
		{
			get
			{
				return this._SkipOrderCharges;
			}
			set
			{
				this._SkipOrderCharges.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AreaCodeId
		{
			get
			{
				return this._AreaCodeId;
			}
			set
			{
				if ((this._AreaCodeId != value))
				{
					// Guard against _AreaCode; AreaId is not checked here.
					if (this._AreaCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AreaCodeId = value;
					this.SendPropertyChanged("AreaCodeId");
				}
			}
		}
		
		/// <summary>
		/// One-sided association: only _AreaCode and AreaCodeId change, and nothing is added to a
		/// collection on AreaCode.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AreaCode_SkipOrder", Storage="_AreaCode", ThisKey="AreaCodeId", OtherKey="Id", IsForeignKey=true)]
		public AreaCode AreaCode
		{
			get
			{
				return this._AreaCode.Entity;
			}
			set
			{
				AreaCode previousValue = this._AreaCode.Entity;
				if (((previousValue != value) 
							|| (this._AreaCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._AreaCode.Entity = null;
					}
					this._AreaCode.Entity = value;
					if ((value != null))
					{
						this._AreaCodeId = value.Id;
					}
					else
					{
						this._AreaCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("AreaCode");
				}
			}
		}
		
		/// <summary>
		/// Plain nullable int; it does not update HazType, and HazType does not update it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HazTypeId
		{
			get
			{
				return this._HazTypeId;
			}
			set
			{
				if ((this._HazTypeId != value))
				{
					this.SendPropertyChanging();
					this._HazTypeId = value;
					this.SendPropertyChanged("HazTypeId");
				}
			}
		}
		
		/// <summary>
		/// One-sided association on RecurrenceId; no collection on Recurrence is updated.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Recurrence_SkipOrder", Storage="_Recurrence", ThisKey="RecurrenceId", OtherKey="Id", IsForeignKey=true)]
		public Recurrence Recurrence
		{
			get
			{
				return this._Recurrence.Entity;
			}
			set
			{
				Recurrence previousValue = this._Recurrence.Entity;
				if (((previousValue != value) 
							|| (this._Recurrence.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Recurrence.Entity = null;
					}
					this._Recurrence.Entity = value;
					if ((value != null))
					{
						this._RecurrenceId = value.Id;
					}
					else
					{
						this._RecurrenceId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Recurrence");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SalesRepId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SalesRepId
		{
			get
			{
				return this._SalesRepId;
			}
			set
			{
				if ((this._SalesRepId != value))
				{
					if (this._SalesRep.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SalesRepId = value;
					this.SendPropertyChanged("SalesRepId");
				}
			}
		}
		
		/// <summary>
		/// One-sided association on SalesRepId; SalesRepCode and RepId keep their values.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SalesRep_SkipOrder", Storage="_SalesRep", ThisKey="SalesRepId", OtherKey="Id", IsForeignKey=true)]
		public SalesRep SalesRep
		{
			get
			{
				return this._SalesRep.Entity;
			}
			set
			{
				SalesRep previousValue = this._SalesRep.Entity;
				if (((previousValue != value) 
							|| (this._SalesRep.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SalesRep.Entity = null;
					}
					this._SalesRep.Entity = value;
					if ((value != null))
					{
						this._SalesRepId = value.Id;
					}
					else
					{
						this._SalesRepId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SalesRep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AlternativeBillingAddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AlternativeBillingAddressId
		{
			get
			{
				return this._AlternativeBillingAddressId;
			}
			set
			{
				if ((this._AlternativeBillingAddressId != value))
				{
					this.SendPropertyChanging();
					this._AlternativeBillingAddressId = value;
					this.SendPropertyChanged("AlternativeBillingAddressId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CertificateOfDestructionRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CertificateOfDestructionRequired
		{
			get
			{
				return this._CertificateOfDestructionRequired;
			}
			set
			{
				if ((this._CertificateOfDestructionRequired != value))
				{
					this.SendPropertyChanging();
					this._CertificateOfDestructionRequired = value;
					this.SendPropertyChanged("CertificateOfDestructionRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtraRef1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExtraRef1
		{
			get
			{
				return this._ExtraRef1;
			}
			set
			{
				if ((this._ExtraRef1 != value))
				{
					this.SendPropertyChanging();
					this._ExtraRef1 = value;
					this.SendPropertyChanged("ExtraRef1");
				}
			}
		}
		
		/// <summary>
		/// One-sided association on SourceId; its backing field is declared after the scalar
		/// columns, but it pairs with SourceId like the others.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Source_SkipOrder", Storage="_Source", ThisKey="SourceId", OtherKey="Id", IsForeignKey=true)]
		public Source Source
		{
			get
			{
				return this._Source.Entity;
			}
			set
			{
				Source previousValue = this._Source.Entity;
				if (((previousValue != value) 
							|| (this._Source.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Source.Entity = null;
					}
					this._Source.Entity = value;
					if ((value != null))
					{
						this._SourceId = value.Id;
					}
					else
					{
						this._SourceId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Source");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromAccessTimeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> FromAccessTimeId
		{
			get
			{
				return this._FromAccessTimeId;
			}
			set
			{
				if ((this._FromAccessTimeId != value))
				{
					// Guard against _FromAddressAccessTime; the To key is guarded separately by
					// _ToAddressAccessTime.
					if (this._FromAddressAccessTime.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._FromAccessTimeId = value;
					this.SendPropertyChanged("FromAccessTimeId");
				}
			}
		}
		
		/// <summary>
		/// One-sided association writing FromAccessTimeId; it does not look at ToAddressAccessTime,
		/// so both may name the same row.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressAccessTime_SkipOrder_FromAddressAccessTime", Storage="_FromAddressAccessTime", ThisKey="FromAccessTimeId", OtherKey="Id", IsForeignKey=true)]
		public AddressAccessTime FromAddressAccessTime
		{
			get
			{
				return this._FromAddressAccessTime.Entity;
			}
			set
			{
				AddressAccessTime previousValue = this._FromAddressAccessTime.Entity;
				if (((previousValue != value) 
							|| (this._FromAddressAccessTime.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._FromAddressAccessTime.Entity = null;
					}
					this._FromAddressAccessTime.Entity = value;
					if ((value != null))
					{
						this._FromAccessTimeId = value.Id;
					}
					else
					{
						this._FromAccessTimeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("FromAddressAccessTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToAccessTimeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ToAccessTimeId
		{
			get
			{
				return this._ToAccessTimeId;
			}
			set
			{
				if ((this._ToAccessTimeId != value))
				{
					if (this._ToAddressAccessTime.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ToAccessTimeId = value;
					this.SendPropertyChanged("ToAccessTimeId");
				}
			}
		}
		
		/// <summary>
		/// One-sided association writing ToAccessTimeId; clearing it stores null there.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressAccessTime_SkipOrder_ToAddressAccessTime", Storage="_ToAddressAccessTime", ThisKey="ToAccessTimeId", OtherKey="Id", IsForeignKey=true)]
		public AddressAccessTime ToAddressAccessTime
		{
			get
			{
				return this._ToAddressAccessTime.Entity;
			}
			set
			{
				AddressAccessTime previousValue = this._ToAddressAccessTime.Entity;
				if (((previousValue != value) 
							|| (this._ToAddressAccessTime.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ToAddressAccessTime.Entity = null;
					}
					this._ToAddressAccessTime.Entity = value;
					if ((value != null))
					{
						this._ToAccessTimeId = value.Id;
					}
					else
					{
						this._ToAccessTimeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("ToAddressAccessTime");
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL maps to int, so it cannot be null and starts at 0 on a new order.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazType", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int HazType
		{
			get
			{
				return this._HazType;
			}
			set
			{
				if ((this._HazType != value))
				{
					this.SendPropertyChanging();
					this._HazType = value;
					this.SendPropertyChanged("HazType");
				}
			}
		}
		
		/// <summary>
		/// Required bit that starts false; nothing in this class sets it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Flagged", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Flagged
		{
			get
			{
				return this._Flagged;
			}
			set
			{
				if ((this._Flagged != value))
				{
					this.SendPropertyChanging();
					this._Flagged = value;
					this.SendPropertyChanged("Flagged");
				}
			}
		}
		
		/// <summary>
		/// Raised with the shared empty-name arguments, before any field changes.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised with the changed property's name, or for association setters the association's
		/// name.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Every field write and every collection callback calls this first, so a tracking
		/// DataContext records original values before the change. A write that skipped it would not
		/// be seen at submit.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new arguments on each call. With no subscribers it does nothing, so an order
		/// used without a DataContext or binding pays only the null check.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Run when an item joins SkipRentalChargeItems. It raises this order's changing notice,
		/// then sets the item's SkipOrder so the item's side follows.
		/// </summary>
		private void attach_SkipRentalChargeItems(SkipRentalChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = this;
		}
		
		/// <summary>
		/// Run when an item leaves the set; clearing its SkipOrder drops the item's link to this
		/// order.
		/// </summary>
		private void detach_SkipRentalChargeItems(SkipRentalChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = null;
		}
		
		/// <summary>
		/// DutyofCare counterpart of the attach callbacks, handing the link to the DutyofCare's
		/// SkipOrder.
		/// </summary>
		private void attach_DutyofCares(DutyofCare entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = this;
		}
		
		/// <summary>
		/// Clears the DutyofCare's SkipOrder when it leaves DutyofCares.
		/// </summary>
		private void detach_DutyofCares(DutyofCare entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = null;
		}
		
		/// <summary>
		/// Points a joining Permit's SkipOrder at this order; that Permit's own link to a
		/// SkipJobCharge is not touched.
		/// </summary>
		private void attach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = this;
		}
		
		/// <summary>
		/// Clears the leaving Permit's SkipOrder only.
		/// </summary>
		private void detach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = null;
		}
		
		/// <summary>
		/// Sets a joining ProductComponent's SkipOrder to this order.
		/// </summary>
		private void attach_ProductComponents(ProductComponent entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = this;
		}
		
		/// <summary>
		/// Clears a leaving ProductComponent's SkipOrder.
		/// </summary>
		private void detach_ProductComponents(ProductComponent entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = null;
		}
		
		/// <summary>
		/// Sets a joining SkipJob's SkipOrder to this order; that property is the one tied to
		/// SkipJob.OrderId.
		/// </summary>
		private void attach_SkipJobs(SkipJob entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = this;
		}
		
		/// <summary>
		/// Clears a leaving SkipJob's SkipOrder, detaching the job from this order.
		/// </summary>
		private void detach_SkipJobs(SkipJob entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = null;
		}
		
		/// <summary>
		/// Sets a joining SkipOrderCharge's SkipOrder to this order.
		/// </summary>
		private void attach_SkipOrderCharges(SkipOrderCharge entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = this;
		}
		
		/// <summary>
		/// Clears a leaving SkipOrderCharge's SkipOrder; SkipJobCharges that point at that charge
		/// are not changed here.
		/// </summary>
		private void detach_SkipOrderCharges(SkipOrderCharge entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = null;
		}
	}
}
