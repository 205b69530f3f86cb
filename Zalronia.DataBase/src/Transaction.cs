/*
 * Maps one row of dbo.Transaction for LINQ to SQL: a BigInt identity key, well over a hundred
 * columns copied onto the row, four single-valued links (Account, Address, ProjectPhase, TimeSlot)
 * and three child sets keyed by TransactionId. Each column setter compares the new value with the
 * stored field and, only on a difference, raises PropertyChanging, stores the value and raises
 * PropertyChanged with the property name, which lets a DataContext track edits. The four link id
 * setters refuse to change once their reference has been loaded or assigned, while the reference
 * setters write the id field directly, so after a link is first touched only the reference
 * property can change it. Child sets call attach and detach handlers that point each added or
 * removed child at this transaction or at null.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Transaction")]
	public partial class Transaction : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance serves every PropertyChanging raise across all Transaction objects,
		/// so that event never allocates; the changed property's name travels only with
		/// PropertyChanged.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Stays 0 on a Transaction built in code until the database assigns the identity and
		/// AutoSync.OnInsert copies it back after the insert.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// Created once in the constructor and never replaced, because the ExternalTickets setter
		/// copies into it with Assign instead of swapping the field.
		/// </summary>
		private EntitySet<ExternalTicket> _ExternalTickets;
		
		/// <summary>
		/// Same rule as the ExternalTickets set: built once with its callbacks and only ever
		/// refilled through Assign.
		/// </summary>
		private EntitySet<TransactionItem> _TransactionItems;
		
		private string _AccountCode;
		
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<int> _AddressId;
		
		private System.Nullable<bool> _CashSale;
		
		private string _CollectionAddress1;
		
		private string _CollectionAddress2;
		
		private string _CollectionAddress3;
		
		private string _CollectionAddress4;
		
		private string _CollectionAddressName;
		
		private string _CollectionAddressNo;
		
		private string _CollectionCounty;
		
		private string _CollectionPostcode;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _CustomerOrderNo;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _EventTimestamp;
		
		private System.Nullable<int> _EventTypeId;
		
		private string _HaulierName;
		
		private System.Nullable<long> _MaterialOrderId;
		
		private System.Nullable<long> _MaterialTicketId;
		
		private string _Notes;
		
		private string _OriginalTicketNo;
		
		private string _SalesRepCode;
		
		private string _SupplierFromName;
		
		private string _TicketNo;
		
		private string _TipOutletCode;
		
		private string _TippTicketNo;
		
		private System.Nullable<decimal> _TotalPrice;
		
		private string _VehicleDriver;
		
		private string _VehicleReg;
		
		private string _SalesRepName;
		
		private System.Nullable<long> _SkipTicketId;
		
		private string _AccountAddress1;
		
		private string _AccountAddress2;
		
		private string _AccountAddress3;
		
		private string _AccountAddress4;
		
		private string _AccountAddressName;
		
		private string _AccountCounty;
		
		private string _AccountName;
		
		private string _AccountPostcode;
		
		private string _AccountRef;
		
		private string _AccountSegmentDescription;
		
		private System.Nullable<int> _AccountSegmentId;
		
		private string _AccountTown;
		
		private System.Nullable<char> _AddressInvoiceGroupType;
		
		private bool _BadDebt;
		
		private string _BadDebtContact;
		
		private string _BadDebtNotes;
		
		private string _BadDebtTel;
		
		private System.Nullable<int> _BatchId;
		
		private System.Nullable<int> _BatchTicketId;
		
		private bool _Cancelled;
		
		private string _CancelledReason;
		
		private string _CarrierId;
		
		private System.Nullable<long> _CertificateOfDestructionNo;
		
		private string _CollectionAddressType;
		
		private System.Nullable<int> _CollectionAddressTypeId;
		
		private System.Nullable<long> _CollectionId;
		
		private string _CollectionTown;
		
		private string _ConsignmentNoteCode;
		
		private string _ContactEmail;
		
		private string _ContactName;
		
		private string _ContactTel;
		
		private string _ContractInvoiceType;
		
		private string _ContractItemOrderNo;
		
		private string _ContractOrderNo;
		
		private string _Directions;
		
		private string _DriverFeedback;
		
		private string _DriverHandheldActual;
		
		private string _EWCCode;
		
		private System.Nullable<bool> _Entry;
		
		private string _EventType;
		
		private string _ExcemptNo;
		
		private string _ExceptionText;
		
		private string _ExternalRef1;
		
		private string _ExternalRef2;
		
		private string _ExternalRef3;
		
		private string _ExternalRef4;
		
		private string _ExternalRef5;
		
		private string _ExtraRef1;
		
		private byte[] _FromEmployeeSignature;
		
		private string _FromEmployeeSignatureSignedBy;
		
		private byte[] _FromOtherSignature;
		
		private string _FromOtherSignatureSignedBy;
		
		private bool _HasParsedThroughWeighbridge;
		
		private string _HaulierCode;
		
		private System.Nullable<int> _HaulierId;
		
		private bool _HaulierInternal;
		
		private string _HaulierRef;
		
		private bool _HaulierSelfBilled;
		
		private System.Nullable<long> _HaulierSelfBilledDocId;
		
		private System.Nullable<bool> _InSuspension;
		
		private System.Nullable<bool> _InSuspensionStillInvoice;
		
		private bool _IsInCongestionCharge;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<decimal> _Latitude;
		
		private string _LoadingAdditionalJobReference;
		
		private System.Nullable<decimal> _Longitude;
		
		private string _NotesMobile;
		
		private System.Nullable<bool> _OnStop;
		
		private string _OrderEWCCode;
		
		private System.Nullable<long> _OriginalTransactionId;
		
		private string _ParkingTicket;
		
		private string _ParkingTicketValue;
		
		private bool _PermitRequired;
		
		private System.Nullable<bool> _PortalCreated;
		
		private System.Nullable<long> _PortalId;
		
		private System.Nullable<long> _RMCOrderId;
		
		private System.Nullable<long> _RMCTicketId;
		
		private string _SealNo;
		
		private System.Nullable<long> _SkipOrderId;
		
		private string _SmallNotes;
		
		private string _SmartWastePosted;
		
		private System.Nullable<int> _SupplierFromId;
		
		private string _SupplierFromInvoiceName;
		
		private string _SupplierFromTicketNo;
		
		private string _ThirdPartyContractNo;
		
		private System.Nullable<System.DateTime> _TicketCreated;
		
		private string _TicketCreatedBy;
		
		private string _TicketOrderedBy;
		
		private string _TicketOrderedFor;
		
		private System.Nullable<System.DateTime> _TimeDelivered;
		
		private string _TimeOffSite;
		
		private System.Nullable<System.DateTime> _TimeOnRouteToCollect;
		
		private System.Nullable<System.DateTime> _TimeOnRouteToDeliver;
		
		private string _TimeOnSite;
		
		private string _TimeScheduled;
		
		private string _TimeSlotCode;
		
		private System.Nullable<int> _TimeSlotId;
		
		private System.Nullable<System.DateTime> _TimeStart;
		
		private string _TimeStop;
		
		private System.Nullable<int> _TimeType;
		
		private System.Nullable<int> _TipOutletId;
		
		private string _TippLocation;
		
		private byte[] _ToEmployeeSignature;
		
		private string _ToEmployeeSignatureSignedBy;
		
		private byte[] _ToOtherSignature;
		
		private string _ToOtherSignatureSignedBy;
		
		private System.Nullable<int> _TradeContractId;
		
		private string _TradeContractRef;
		
		private string _UnloadingAdditionalJobReference;
		
		private System.Nullable<int> _VehicleId;
		
		private bool _WaitingTime;
		
		private System.Nullable<decimal> _WaitingTimeValue;
		
		private string _WasteTypeConfCode;
		
		private string _WasteTypeConfDesc;
		
		private string _WeighbridgeBatchTicketNo;
		
		private System.Nullable<long> _WeighbridgeTicketId;
		
		/// <summary>
		/// Holds the linked Account once loaded or assigned; its HasLoadedOrAssignedValue flag
		/// decides whether the AccountId setter may still run.
		/// </summary>
		private EntityRef<Account> _Account;
		
		private EntityRef<Address> _Address;
		
		/// <summary>
		/// Key column for the ProjectPhase link; the ProjectPhase setter writes this field
		/// directly, bypassing the ProjectPhaseId setter and its lock.
		/// </summary>
		private System.Nullable<int> _ProjectPhaseId;
		
		private EntityRef<ProjectPhase> _ProjectPhase;
		
		/// <summary>
		/// No EntityRef sits beside this id, so nothing locks it and no entity ever fills it in.
		/// </summary>
		private System.Nullable<int> _RoundId;
		
		private string _Round;
		
		private System.Nullable<int> _SicCodeId;
		
		private string _SicCode;
		
		private string _AccountManagerCode;
		
		private string _AccountManagerName;
		
		private string _AddressReportGroupCode;
		
		private string _AddressReportGroupDescription;
		
		private System.Nullable<int> _AddressReportGroupId;
		
		private bool _Broker;
		
		private System.Nullable<int> _SalesRepId;
		
		private bool _WebEnabled;
		
		private string _BatchNo;
		
		private System.Nullable<System.DateTime> _ConcreteTiemStopPour;
		
		private System.Nullable<System.DateTime> _ConcreteTimeStartPour;
		
		private System.Nullable<decimal> _ConcreteUnauthorisedWater;
		
		private string _ConcreteUncarriedQuantity;
		
		private System.Nullable<int> _ContractInvoiceTypeId;
		
		private string _Day;
		
		private System.Data.Linq.Binary _ExtraWaterSignature;
		
		private string _ExtraWaterSignedBy;
		
		private System.Nullable<System.DateTime> _FirstPaymentDate;
		
		private bool _HaulageDirection;
		
		private bool _IsConcreteThroughMaterials;
		
		private string _LicenceNumber;
		
		private string _ManualContractNo;
		
		private System.Nullable<decimal> _Miles;
		
		private string _NotesWeighbridge;
		
		private System.Nullable<decimal> _OnboardGross;
		
		private System.Nullable<decimal> _OnboardNet;
		
		private System.Nullable<decimal> _OnboardTare;
		
		private string _OutletOverrideAddressCounty;
		
		private string _OutletOverrideAddressLine1;
		
		private string _OutletOverrideAddressLine2;
		
		private string _OutletOverrideAddressLine3;
		
		private string _OutletOverrideAddressLine4;
		
		private string _OutletOverrideAddressName;
		
		private string _OutletOverrideAddressNo;
		
		private string _OutletOverrideAddressPostcode;
		
		private string _ProjectPhaseCode;
		
		private string _ProjectPhaseDescription;
		
		private string _ProjectPhaseSmartWasteId;
		
		private string _RFID;
		
		private string _RoundType;
		
		private string _RoundTypeCode;
		
		private System.Nullable<long> _SkipTicketNo;
		
		private string _SourceCode;
		
		private string _SourceDescription;
		
		private string _SupplierFromInvoiceNo;
		
		private string _TimeRequired;
		
		private System.Nullable<decimal> _TippPrice;
		
		private string _TippUnitOfSale;
		
		private bool _WasteAnalysisViaSkipJobSystem;
		
		private bool _WasteAnalysisViaStandaloneSystem;
		
		private string _Week;
		
		private string _WeighbridgeWasteInConfirmationCodes;
		
		/// <summary>
		/// A non-nullable int, so a Transaction created in code holds 0 here and inserts 0 unless a
		/// value is assigned.
		/// </summary>
		private int _HazType;
		
		private EntityRef<TimeSlot> _TimeSlot;
		
		/// <summary>
		/// Third child set, keyed like the others by TransactionId and built with its own attach
		/// and detach callbacks.
		/// </summary>
		private EntitySet<TransactionAssociatedTicketNo> _TransactionAssociatedTicketNos;
		
		private string _SmartWasteId;
		
		/// <summary>
		/// Creates the three child sets with their callbacks and leaves all four references empty;
		/// every instance, whether built in code or read from a query, passes through here, so the
		/// child sets are never null.
		/// </summary>
		public Transaction()
		{
			this._TransactionAssociatedTicketNos = new EntitySet<TransactionAssociatedTicketNo>(new Action<TransactionAssociatedTicketNo>(this.attach_TransactionAssociatedTicketNos), new Action<TransactionAssociatedTicketNo>(this.detach_TransactionAssociatedTicketNos));
			// An empty EntityRef reports HasLoadedOrAssignedValue as false, which is what leaves
			// TimeSlotId free to be set on a new object until TimeSlot is assigned.
			this._TimeSlot = default(EntityRef<TimeSlot>);
			this._ExternalTickets = new EntitySet<ExternalTicket>(new Action<ExternalTicket>(this.attach_ExternalTickets), new Action<ExternalTicket>(this.detach_ExternalTickets));
			this._TransactionItems = new EntitySet<TransactionItem>(new Action<TransactionItem>(this.attach_TransactionItems), new Action<TransactionItem>(this.detach_TransactionItems));
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._ProjectPhase = default(EntityRef<ProjectPhase>);
		}
		
		/// <summary>
		/// Identity key: IsDbGenerated keeps it out of the INSERT and AutoSync.OnInsert reads the
		/// generated value back after submit. With UpdateCheck.Never on this and every other
		/// column, updates are matched on the key alone, so two contexts editing the same row are
		/// not told apart by column comparisons.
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
				// A plain long compare: 0 to 42 raises both events, 42 to 42 raises none.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Holds ExternalTicket rows whose TransactionId equals this Id. On a Transaction not yet
		/// inserted, Id is still 0, so the association object, not the number, is what ties
		/// children added here to this row.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Transaction_ExternalTicket", Storage="_ExternalTickets", ThisKey="Id", OtherKey="TransactionId")]
		public EntitySet<ExternalTicket> ExternalTickets
		{
			get
			{
				return this._ExternalTickets;
			}
			set
			{
				// Copies the given items into the existing set with Assign; the old children are
				// removed through detach_ExternalTickets and the new ones added through
				// attach_ExternalTickets, so each child's Transaction reference follows.
				this._ExternalTickets.Assign(value);
			}
		}
		
		/// <summary>
		/// TransactionItem rows whose TransactionId equals this Id, loaded from the database on
		/// first use when the object came from a DataContext.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Transaction_TransactionItem", Storage="_TransactionItems", ThisKey="Id", OtherKey="TransactionId")]
		public EntitySet<TransactionItem> TransactionItems
		{
			get
			{
				return this._TransactionItems;
			}
			set
			{
				// As with ExternalTickets, assigning copies items into the constructor-built set
				// so attach_TransactionItems and detach_TransactionItems run for each item.
				this._TransactionItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Stored as its own text column; assigning Account copies only the key, so this code and
		/// the linked account can differ unless the caller sets both.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountCode
		{
			get
			{
				return this._AccountCode;
			}
			set
			{
				if ((this._AccountCode != value))
				{
					this.SendPropertyChanging();
					this._AccountCode = value;
					this.SendPropertyChanged("AccountCode");
				}
			}
		}
		
		/// <summary>
		/// Key for the Account link: readable at any time, but writable only while the Account
		/// reference holds nothing loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				// Lifted nullable compare: null to null and 5 to 5 are no change and return here,
				// so even a locked AccountId accepts its current value again without throwing.
				if ((this._AccountId != value))
				{
					// Once Account has been assigned, or read on an object from a DataContext with
					// deferred loading (which loads it), a changed id throws here rather than
					// letting id and entity disagree. E.g. AccountId = 5, then reading Account,
					// then AccountId = 6 throws, while Account = otherAccount still works.
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// PropertyChanging goes out before the write, so a tracking DataContext still
					// sees the old id as the original value.
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		/// <summary>
		/// Key for the Address link, with the same write lock as AccountId driven by the _Address
		/// reference.
		/// </summary>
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
					// Reading Address on a loaded object, or assigning it once, sets this flag;
					// after that, changing AddressId from e.g. 3 to 4 throws, and the change must
					// go through the Address property instead.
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
		/// Nullable Bit with three states: null, false and true; null to false counts as a change
		/// and raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashSale", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> CashSale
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
		
		/// <summary>
		/// First of four free-text collection address lines; none is checked for content or length
		/// here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddress1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddress1
		{
			get
			{
				return this._CollectionAddress1;
			}
			set
			{
				// Strings compare by value, so assigning a new string with the same characters
				// raises nothing and leaves the row unmodified.
				if ((this._CollectionAddress1 != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddress1 = value;
					this.SendPropertyChanged("CollectionAddress1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddress2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddress2
		{
			get
			{
				return this._CollectionAddress2;
			}
			set
			{
				if ((this._CollectionAddress2 != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddress2 = value;
					this.SendPropertyChanged("CollectionAddress2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddress3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddress3
		{
			get
			{
				return this._CollectionAddress3;
			}
			set
			{
				if ((this._CollectionAddress3 != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddress3 = value;
					this.SendPropertyChanged("CollectionAddress3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddress4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddress4
		{
			get
			{
				return this._CollectionAddress4;
			}
			set
			{
				if ((this._CollectionAddress4 != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddress4 = value;
					this.SendPropertyChanged("CollectionAddress4");
				}
			}
		}
		
		/// <summary>
		/// Text column separate from the numbered lines; it is set and compared on its own.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddressName
		{
			get
			{
				return this._CollectionAddressName;
			}
			set
			{
				if ((this._CollectionAddressName != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddressName = value;
					this.SendPropertyChanged("CollectionAddressName");
				}
			}
		}
		
		/// <summary>
		/// Held as text, so whatever the caller writes, including non-numeric content, is stored as
		/// given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddressNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddressNo
		{
			get
			{
				return this._CollectionAddressNo;
			}
			set
			{
				if ((this._CollectionAddressNo != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddressNo = value;
					this.SendPropertyChanged("CollectionAddressNo");
				}
			}
		}
		
		/// <summary>
		/// Set independently of CollectionTown and CollectionPostcode; no setter here fills one
		/// from another.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionCounty", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionCounty
		{
			get
			{
				return this._CollectionCounty;
			}
			set
			{
				if ((this._CollectionCounty != value))
				{
					this.SendPropertyChanging();
					this._CollectionCounty = value;
					this.SendPropertyChanged("CollectionCounty");
				}
			}
		}
		
		/// <summary>
		/// Stored exactly as passed, with no formatting; values that differ only in spacing or case
		/// count as different and raise change events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionPostcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionPostcode
		{
			get
			{
				return this._CollectionPostcode;
			}
			set
			{
				if ((this._CollectionPostcode != value))
				{
					this.SendPropertyChanging();
					this._CollectionPostcode = value;
					this.SendPropertyChanged("CollectionPostcode");
				}
			}
		}
		
		/// <summary>
		/// DateTime equality compares ticks only, so a UTC and a local value with the same ticks
		/// count as equal and raise no events; null to any date is a change.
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
		
		/// <summary>
		/// This class never fills it itself; callers set it alongside Created.
		/// </summary>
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
		/// Bit NOT NULL mapped to bool, so a new Transaction inserts false here unless set; nothing
		/// else in this class reads it.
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
		/// Nullable DateTime with the same tick-only compare as Created; clearing it to null raises
		/// both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventTimestamp", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> EventTimestamp
		{
			get
			{
				return this._EventTimestamp;
			}
			set
			{
				if ((this._EventTimestamp != value))
				{
					this.SendPropertyChanging();
					this._EventTimestamp = value;
					this.SendPropertyChanged("EventTimestamp");
				}
			}
		}
		
		/// <summary>
		/// Number column set independently of the EventType text column; changing one leaves the
		/// other as it was.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EventTypeId
		{
			get
			{
				return this._EventTypeId;
			}
			set
			{
				if ((this._EventTypeId != value))
				{
					this.SendPropertyChanging();
					this._EventTypeId = value;
					this.SendPropertyChanged("EventTypeId");
				}
			}
		}
		
		/// <summary>
		/// Text kept apart from HaulierId and HaulierCode; the three are not synchronised by this
		/// class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HaulierName
		{
			get
			{
				return this._HaulierName;
			}
			set
			{
				if ((this._HaulierName != value))
				{
					this.SendPropertyChanging();
					this._HaulierName = value;
					this.SendPropertyChanged("HaulierName");
				}
			}
		}
		
		/// <summary>
		/// A plain BigInt with no association behind it, so the id is only a number: no order
		/// entity is loaded, checked or locked when it changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialOrderId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialOrderId
		{
			get
			{
				return this._MaterialOrderId;
			}
			set
			{
				if ((this._MaterialOrderId != value))
				{
					this.SendPropertyChanging();
					this._MaterialOrderId = value;
					this.SendPropertyChanged("MaterialOrderId");
				}
			}
		}
		
		/// <summary>
		/// Another unlinked BigInt id; setting it never throws and never touches any other column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialTicketId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialTicketId
		{
			get
			{
				return this._MaterialTicketId;
			}
			set
			{
				if ((this._MaterialTicketId != value))
				{
					this.SendPropertyChanging();
					this._MaterialTicketId = value;
					this.SendPropertyChanged("MaterialTicketId");
				}
			}
		}
		
		/// <summary>
		/// Unbounded text; each assignment of different text raises one PropertyChanging and one
		/// PropertyChanged, however long the value.
		/// </summary>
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
		
		/// <summary>
		/// Text ticket number, separate from the numeric OriginalTransactionId; setting one does
		/// not change the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginalTicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OriginalTicketNo
		{
			get
			{
				return this._OriginalTicketNo;
			}
			set
			{
				if ((this._OriginalTicketNo != value))
				{
					this.SendPropertyChanging();
					this._OriginalTicketNo = value;
					this.SendPropertyChanged("OriginalTicketNo");
				}
			}
		}
		
		/// <summary>
		/// Independent of SalesRepId and SalesRepName; callers keep the three in step.
		/// </summary>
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
		
		/// <summary>
		/// Text column; SupplierFromId beside it is a separate number that this setter leaves
		/// alone.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierFromName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SupplierFromName
		{
			get
			{
				return this._SupplierFromName;
			}
			set
			{
				if ((this._SupplierFromName != value))
				{
					this.SendPropertyChanging();
					this._SupplierFromName = value;
					this.SendPropertyChanged("SupplierFromName");
				}
			}
		}
		
		/// <summary>
		/// Held as text, while SkipTicketNo is a BigInt; the two are independent columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TicketNo
		{
			get
			{
				return this._TicketNo;
			}
			set
			{
				if ((this._TicketNo != value))
				{
					this.SendPropertyChanging();
					this._TicketNo = value;
					this.SendPropertyChanged("TicketNo");
				}
			}
		}
		
		/// <summary>
		/// Text code kept apart from the numeric TipOutletId; neither setter updates the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TipOutletCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TipOutletCode
		{
			get
			{
				return this._TipOutletCode;
			}
			set
			{
				if ((this._TipOutletCode != value))
				{
					this.SendPropertyChanging();
					this._TipOutletCode = value;
					this.SendPropertyChanged("TipOutletCode");
				}
			}
		}
		
		/// <summary>
		/// Another free-text ticket reference, compared by value like the other strings.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippTicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TippTicketNo
		{
			get
			{
				return this._TippTicketNo;
			}
			set
			{
				if ((this._TippTicketNo != value))
				{
					this.SendPropertyChanging();
					this._TippTicketNo = value;
					this.SendPropertyChanged("TippTicketNo");
				}
			}
		}
		
		/// <summary>
		/// Decimal compare ignores trailing zeros, so 10.5 to 10.50 is no change and raises
		/// nothing; the column holds up to 18 digits with two after the point.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
		/// Text for the driver, independent of VehicleId and VehicleReg.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleDriver", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VehicleDriver
		{
			get
			{
				return this._VehicleDriver;
			}
			set
			{
				if ((this._VehicleDriver != value))
				{
					this.SendPropertyChanging();
					this._VehicleDriver = value;
					this.SendPropertyChanged("VehicleDriver");
				}
			}
		}
		
		/// <summary>
		/// Stored as given; no link to VehicleId is kept by this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleReg", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VehicleReg
		{
			get
			{
				return this._VehicleReg;
			}
			set
			{
				if ((this._VehicleReg != value))
				{
					this.SendPropertyChanging();
					this._VehicleReg = value;
					this.SendPropertyChanged("VehicleReg");
				}
			}
		}
		
		/// <summary>
		/// Independent of SalesRepCode and SalesRepId, as with the other code and name pairs on
		/// this row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SalesRepName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SalesRepName
		{
			get
			{
				return this._SalesRepName;
			}
			set
			{
				if ((this._SalesRepName != value))
				{
					this.SendPropertyChanging();
					this._SalesRepName = value;
					this.SendPropertyChanged("SalesRepName");
				}
			}
		}
		
		/// <summary>
		/// Unlinked BigInt; null means no skip ticket is recorded and null to null raises nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipTicketId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipTicketId
		{
			get
			{
				return this._SkipTicketId;
			}
			set
			{
				if ((this._SkipTicketId != value))
				{
					this.SendPropertyChanging();
					this._SkipTicketId = value;
					this.SendPropertyChanged("SkipTicketId");
				}
			}
		}
		
		/// <summary>
		/// AccountAddress1 to 4, AccountAddressName, AccountCounty, AccountTown and AccountPostcode
		/// are columns on this row; assigning Account changes none of them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountAddress1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountAddress1
		{
			get
			{
				return this._AccountAddress1;
			}
			set
			{
				if ((this._AccountAddress1 != value))
				{
					this.SendPropertyChanging();
					this._AccountAddress1 = value;
					this.SendPropertyChanged("AccountAddress1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountAddress2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountAddress2
		{
			get
			{
				return this._AccountAddress2;
			}
			set
			{
				if ((this._AccountAddress2 != value))
				{
					this.SendPropertyChanging();
					this._AccountAddress2 = value;
					this.SendPropertyChanged("AccountAddress2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountAddress3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountAddress3
		{
			get
			{
				return this._AccountAddress3;
			}
			set
			{
				if ((this._AccountAddress3 != value))
				{
					this.SendPropertyChanging();
					this._AccountAddress3 = value;
					this.SendPropertyChanged("AccountAddress3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountAddress4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountAddress4
		{
			get
			{
				return this._AccountAddress4;
			}
			set
			{
				if ((this._AccountAddress4 != value))
				{
					this.SendPropertyChanging();
					this._AccountAddress4 = value;
					this.SendPropertyChanged("AccountAddress4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountAddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountAddressName
		{
			get
			{
				return this._AccountAddressName;
			}
			set
			{
				if ((this._AccountAddressName != value))
				{
					this.SendPropertyChanging();
					this._AccountAddressName = value;
					this.SendPropertyChanged("AccountAddressName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountCounty", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountCounty
		{
			get
			{
				return this._AccountCounty;
			}
			set
			{
				if ((this._AccountCounty != value))
				{
					this.SendPropertyChanging();
					this._AccountCounty = value;
					this.SendPropertyChanged("AccountCounty");
				}
			}
		}
		
		/// <summary>
		/// Text column on this row, not read from the Account entity; it keeps whatever was last
		/// assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountName
		{
			get
			{
				return this._AccountName;
			}
			set
			{
				if ((this._AccountName != value))
				{
					this.SendPropertyChanging();
					this._AccountName = value;
					this.SendPropertyChanged("AccountName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountPostcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountPostcode
		{
			get
			{
				return this._AccountPostcode;
			}
			set
			{
				if ((this._AccountPostcode != value))
				{
					this.SendPropertyChanging();
					this._AccountPostcode = value;
					this.SendPropertyChanged("AccountPostcode");
				}
			}
		}
		
		/// <summary>
		/// Free text, unrelated to AccountId and AccountCode as far as this class is concerned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountRef
		{
			get
			{
				return this._AccountRef;
			}
			set
			{
				if ((this._AccountRef != value))
				{
					this.SendPropertyChanging();
					this._AccountRef = value;
					this.SendPropertyChanged("AccountRef");
				}
			}
		}
		
		/// <summary>
		/// Paired with AccountSegmentId but set separately; neither setter touches the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountSegmentDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountSegmentDescription
		{
			get
			{
				return this._AccountSegmentDescription;
			}
			set
			{
				if ((this._AccountSegmentDescription != value))
				{
					this.SendPropertyChanging();
					this._AccountSegmentDescription = value;
					this.SendPropertyChanged("AccountSegmentDescription");
				}
			}
		}
		
		/// <summary>
		/// Unlinked nullable int; no segment entity is loaded or checked.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountSegmentId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountSegmentId
		{
			get
			{
				return this._AccountSegmentId;
			}
			set
			{
				if ((this._AccountSegmentId != value))
				{
					this.SendPropertyChanging();
					this._AccountSegmentId = value;
					this.SendPropertyChanged("AccountSegmentId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountTown", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountTown
		{
			get
			{
				return this._AccountTown;
			}
			set
			{
				if ((this._AccountTown != value))
				{
					this.SendPropertyChanging();
					this._AccountTown = value;
					this.SendPropertyChanged("AccountTown");
				}
			}
		}
		
		/// <summary>
		/// Char(1) read as a nullable char: null when the column is NULL, and 'A' to 'a' counts as
		/// a change because char compare is case-sensitive.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressInvoiceGroupType", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> AddressInvoiceGroupType
		{
			get
			{
				return this._AddressInvoiceGroupType;
			}
			set
			{
				if ((this._AddressInvoiceGroupType != value))
				{
					this.SendPropertyChanging();
					this._AddressInvoiceGroupType = value;
					this.SendPropertyChanged("AddressInvoiceGroupType");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, so a new Transaction inserts false unless set; the BadDebt contact, notes
		/// and tel columns are set on their own.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BadDebt", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool BadDebt
		{
			get
			{
				return this._BadDebt;
			}
			set
			{
				if ((this._BadDebt != value))
				{
					this.SendPropertyChanging();
					this._BadDebt = value;
					this.SendPropertyChanged("BadDebt");
				}
			}
		}
		
		/// <summary>
		/// Free text; setting or clearing it has no effect on the BadDebt flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BadDebtContact", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BadDebtContact
		{
			get
			{
				return this._BadDebtContact;
			}
			set
			{
				if ((this._BadDebtContact != value))
				{
					this.SendPropertyChanging();
					this._BadDebtContact = value;
					this.SendPropertyChanged("BadDebtContact");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BadDebtNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BadDebtNotes
		{
			get
			{
				return this._BadDebtNotes;
			}
			set
			{
				if ((this._BadDebtNotes != value))
				{
					this.SendPropertyChanging();
					this._BadDebtNotes = value;
					this.SendPropertyChanged("BadDebtNotes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BadDebtTel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BadDebtTel
		{
			get
			{
				return this._BadDebtTel;
			}
			set
			{
				if ((this._BadDebtTel != value))
				{
					this.SendPropertyChanging();
					this._BadDebtTel = value;
					this.SendPropertyChanged("BadDebtTel");
				}
			}
		}
		
		/// <summary>
		/// Nullable int, separate from the BatchNo text column and the BatchTicketId number.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BatchId
		{
			get
			{
				return this._BatchId;
			}
			set
			{
				if ((this._BatchId != value))
				{
					this.SendPropertyChanging();
					this._BatchId = value;
					this.SendPropertyChanged("BatchId");
				}
			}
		}
		
		/// <summary>
		/// Unlinked int; null to 0 counts as a change and raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchTicketId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BatchTicketId
		{
			get
			{
				return this._BatchTicketId;
			}
			set
			{
				if ((this._BatchTicketId != value))
				{
					this.SendPropertyChanging();
					this._BatchTicketId = value;
					this.SendPropertyChanged("BatchTicketId");
				}
			}
		}
		
		/// <summary>
		/// Set independently of CancelledReason; nothing here clears the reason when Cancelled goes
		/// back to false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cancelled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Cancelled
		{
			get
			{
				return this._Cancelled;
			}
			set
			{
				if ((this._Cancelled != value))
				{
					this.SendPropertyChanging();
					this._Cancelled = value;
					this.SendPropertyChanged("Cancelled");
				}
			}
		}
		
		/// <summary>
		/// Text stored as given, whether or not Cancelled is true.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CancelledReason", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CancelledReason
		{
			get
			{
				return this._CancelledReason;
			}
			set
			{
				if ((this._CancelledReason != value))
				{
					this.SendPropertyChanging();
					this._CancelledReason = value;
					this.SendPropertyChanged("CancelledReason");
				}
			}
		}
		
		/// <summary>
		/// Despite the Id ending, this is NVarChar text, and no link is attached to it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CarrierId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CarrierId
		{
			get
			{
				return this._CarrierId;
			}
			set
			{
				if ((this._CarrierId != value))
				{
					this.SendPropertyChanging();
					this._CarrierId = value;
					this.SendPropertyChanged("CarrierId");
				}
			}
		}
		
		/// <summary>
		/// BigInt stored as a nullable long; any value fits, and no range or uniqueness check is
		/// made here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CertificateOfDestructionNo", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> CertificateOfDestructionNo
		{
			get
			{
				return this._CertificateOfDestructionNo;
			}
			set
			{
				if ((this._CertificateOfDestructionNo != value))
				{
					this.SendPropertyChanging();
					this._CertificateOfDestructionNo = value;
					this.SendPropertyChanged("CertificateOfDestructionNo");
				}
			}
		}
		
		/// <summary>
		/// Text kept apart from CollectionAddressTypeId; the two are set separately.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddressType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddressType
		{
			get
			{
				return this._CollectionAddressType;
			}
			set
			{
				if ((this._CollectionAddressType != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddressType = value;
					this.SendPropertyChanged("CollectionAddressType");
				}
			}
		}
		
		/// <summary>
		/// Unlinked int paired with the CollectionAddressType text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddressTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CollectionAddressTypeId
		{
			get
			{
				return this._CollectionAddressTypeId;
			}
			set
			{
				if ((this._CollectionAddressTypeId != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddressTypeId = value;
					this.SendPropertyChanged("CollectionAddressTypeId");
				}
			}
		}
		
		/// <summary>
		/// Unlinked BigInt; null means no collection id is recorded.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> CollectionId
		{
			get
			{
				return this._CollectionId;
			}
			set
			{
				if ((this._CollectionId != value))
				{
					this.SendPropertyChanging();
					this._CollectionId = value;
					this.SendPropertyChanged("CollectionId");
				}
			}
		}
		
		/// <summary>
		/// Set independently of the other collection address columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionTown", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionTown
		{
			get
			{
				return this._CollectionTown;
			}
			set
			{
				if ((this._CollectionTown != value))
				{
					this.SendPropertyChanging();
					this._CollectionTown = value;
					this.SendPropertyChanged("CollectionTown");
				}
			}
		}
		
		/// <summary>
		/// Free text compared by value like every other string column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConsignmentNoteCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ConsignmentNoteCode
		{
			get
			{
				return this._ConsignmentNoteCode;
			}
			set
			{
				if ((this._ConsignmentNoteCode != value))
				{
					this.SendPropertyChanging();
					this._ConsignmentNoteCode = value;
					this.SendPropertyChanged("ConsignmentNoteCode");
				}
			}
		}
		
		/// <summary>
		/// Not validated here; any text, including malformed addresses, is stored.
		/// </summary>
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
		/// Text stored as given, separate from ContactEmail and ContactTel.
		/// </summary>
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
		
		/// <summary>
		/// Text kept apart from ContractInvoiceTypeId; callers keep them consistent.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractInvoiceType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContractInvoiceType
		{
			get
			{
				return this._ContractInvoiceType;
			}
			set
			{
				if ((this._ContractInvoiceType != value))
				{
					this.SendPropertyChanging();
					this._ContractInvoiceType = value;
					this.SendPropertyChanged("ContractInvoiceType");
				}
			}
		}
		
		/// <summary>
		/// Text reference stored as given alongside ContractOrderNo.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractItemOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContractItemOrderNo
		{
			get
			{
				return this._ContractItemOrderNo;
			}
			set
			{
				if ((this._ContractItemOrderNo != value))
				{
					this.SendPropertyChanging();
					this._ContractItemOrderNo = value;
					this.SendPropertyChanged("ContractItemOrderNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContractOrderNo
		{
			get
			{
				return this._ContractOrderNo;
			}
			set
			{
				if ((this._ContractOrderNo != value))
				{
					this.SendPropertyChanging();
					this._ContractOrderNo = value;
					this.SendPropertyChanged("ContractOrderNo");
				}
			}
		}
		
		/// <summary>
		/// Unbounded free text.
		/// </summary>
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
		
		/// <summary>
		/// Free text with the usual value compare; no length limit on the column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverFeedback", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DriverFeedback
		{
			get
			{
				return this._DriverFeedback;
			}
			set
			{
				if ((this._DriverFeedback != value))
				{
					this.SendPropertyChanging();
					this._DriverFeedback = value;
					this.SendPropertyChanged("DriverFeedback");
				}
			}
		}
		
		/// <summary>
		/// Stored as text, not as a number or time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverHandheldActual", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DriverHandheldActual
		{
			get
			{
				return this._DriverHandheldActual;
			}
			set
			{
				if ((this._DriverHandheldActual != value))
				{
					this.SendPropertyChanging();
					this._DriverHandheldActual = value;
					this.SendPropertyChanged("DriverHandheldActual");
				}
			}
		}
		
		/// <summary>
		/// Separate from OrderEWCCode; the two may hold different codes and neither setter copies
		/// into the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		/// Nullable Bit; null, false and true are distinct, so null to false raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Entry", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Entry
		{
			get
			{
				return this._Entry;
			}
			set
			{
				if ((this._Entry != value))
				{
					this.SendPropertyChanging();
					this._Entry = value;
					this.SendPropertyChanged("Entry");
				}
			}
		}
		
		/// <summary>
		/// Text kept apart from EventTypeId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EventType
		{
			get
			{
				return this._EventType;
			}
			set
			{
				if ((this._EventType != value))
				{
					this.SendPropertyChanging();
					this._EventType = value;
					this.SendPropertyChanged("EventType");
				}
			}
		}
		
		/// <summary>
		/// Free text stored as given under this column name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcemptNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExcemptNo
		{
			get
			{
				return this._ExcemptNo;
			}
			set
			{
				if ((this._ExcemptNo != value))
				{
					this.SendPropertyChanging();
					this._ExcemptNo = value;
					this.SendPropertyChanged("ExcemptNo");
				}
			}
		}
		
		/// <summary>
		/// Unbounded text; nothing in this class writes it on failure.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExceptionText", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExceptionText
		{
			get
			{
				return this._ExceptionText;
			}
			set
			{
				if ((this._ExceptionText != value))
				{
					this.SendPropertyChanging();
					this._ExceptionText = value;
					this.SendPropertyChanged("ExceptionText");
				}
			}
		}
		
		/// <summary>
		/// ExternalRef1 to ExternalRef5 are five independent text columns, each with its own setter
		/// and change events.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef4
		{
			get
			{
				return this._ExternalRef4;
			}
			set
			{
				if ((this._ExternalRef4 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef4 = value;
					this.SendPropertyChanged("ExternalRef4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef5", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef5
		{
			get
			{
				return this._ExternalRef5;
			}
			set
			{
				if ((this._ExternalRef5 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef5 = value;
					this.SendPropertyChanged("ExternalRef5");
				}
			}
		}
		
		/// <summary>
		/// Free text separate from the ExternalRef columns.
		/// </summary>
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
		/// Array compare is by reference: assigning a different array with the same bytes still
		/// raises both events, while changing bytes inside the stored array raises nothing and goes
		/// unseen by change tracking.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromEmployeeSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] FromEmployeeSignature
		{
			get
			{
				return this._FromEmployeeSignature;
			}
			set
			{
				if ((this._FromEmployeeSignature != value))
				{
					this.SendPropertyChanging();
					this._FromEmployeeSignature = value;
					this.SendPropertyChanged("FromEmployeeSignature");
				}
			}
		}
		
		/// <summary>
		/// Text name stored apart from the signature bytes; setting one does not clear the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromEmployeeSignatureSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FromEmployeeSignatureSignedBy
		{
			get
			{
				return this._FromEmployeeSignatureSignedBy;
			}
			set
			{
				if ((this._FromEmployeeSignatureSignedBy != value))
				{
					this.SendPropertyChanging();
					this._FromEmployeeSignatureSignedBy = value;
					this.SendPropertyChanged("FromEmployeeSignatureSignedBy");
				}
			}
		}
		
		/// <summary>
		/// Byte array with the same reference compare as FromEmployeeSignature.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromOtherSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] FromOtherSignature
		{
			get
			{
				return this._FromOtherSignature;
			}
			set
			{
				if ((this._FromOtherSignature != value))
				{
					this.SendPropertyChanging();
					this._FromOtherSignature = value;
					this.SendPropertyChanged("FromOtherSignature");
				}
			}
		}
		
		/// <summary>
		/// Set independently of FromOtherSignature.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromOtherSignatureSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FromOtherSignatureSignedBy
		{
			get
			{
				return this._FromOtherSignatureSignedBy;
			}
			set
			{
				if ((this._FromOtherSignatureSignedBy != value))
				{
					this.SendPropertyChanging();
					this._FromOtherSignatureSignedBy = value;
					this.SendPropertyChanged("FromOtherSignatureSignedBy");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL; false on a new object until set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HasParsedThroughWeighbridge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool HasParsedThroughWeighbridge
		{
			get
			{
				return this._HasParsedThroughWeighbridge;
			}
			set
			{
				if ((this._HasParsedThroughWeighbridge != value))
				{
					this.SendPropertyChanging();
					this._HasParsedThroughWeighbridge = value;
					this.SendPropertyChanged("HasParsedThroughWeighbridge");
				}
			}
		}
		
		/// <summary>
		/// Text separate from HaulierId and HaulierName.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HaulierCode
		{
			get
			{
				return this._HaulierCode;
			}
			set
			{
				if ((this._HaulierCode != value))
				{
					this.SendPropertyChanging();
					this._HaulierCode = value;
					this.SendPropertyChanged("HaulierCode");
				}
			}
		}
		
		/// <summary>
		/// Unlinked nullable int; changing it never throws and leaves HaulierCode and HaulierName
		/// as they were.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HaulierId
		{
			get
			{
				return this._HaulierId;
			}
			set
			{
				if ((this._HaulierId != value))
				{
					this.SendPropertyChanging();
					this._HaulierId = value;
					this.SendPropertyChanged("HaulierId");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, false by default on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierInternal", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool HaulierInternal
		{
			get
			{
				return this._HaulierInternal;
			}
			set
			{
				if ((this._HaulierInternal != value))
				{
					this.SendPropertyChanging();
					this._HaulierInternal = value;
					this.SendPropertyChanged("HaulierInternal");
				}
			}
		}
		
		/// <summary>
		/// Free text reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HaulierRef
		{
			get
			{
				return this._HaulierRef;
			}
			set
			{
				if ((this._HaulierRef != value))
				{
					this.SendPropertyChanging();
					this._HaulierRef = value;
					this.SendPropertyChanged("HaulierRef");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, set independently of HaulierSelfBilledDocId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierSelfBilled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool HaulierSelfBilled
		{
			get
			{
				return this._HaulierSelfBilled;
			}
			set
			{
				if ((this._HaulierSelfBilled != value))
				{
					this.SendPropertyChanging();
					this._HaulierSelfBilled = value;
					this.SendPropertyChanged("HaulierSelfBilled");
				}
			}
		}
		
		/// <summary>
		/// Unlinked BigInt; null while no document id is recorded.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierSelfBilledDocId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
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
		/// Nullable Bit, independent of InSuspensionStillInvoice.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InSuspension", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> InSuspension
		{
			get
			{
				return this._InSuspension;
			}
			set
			{
				if ((this._InSuspension != value))
				{
					this.SendPropertyChanging();
					this._InSuspension = value;
					this.SendPropertyChanged("InSuspension");
				}
			}
		}
		
		/// <summary>
		/// Nullable Bit with three states; this class draws no link between it and InSuspension.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InSuspensionStillInvoice", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> InSuspensionStillInvoice
		{
			get
			{
				return this._InSuspensionStillInvoice;
			}
			set
			{
				if ((this._InSuspensionStillInvoice != value))
				{
					this.SendPropertyChanging();
					this._InSuspensionStillInvoice = value;
					this.SendPropertyChanged("InSuspensionStillInvoice");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, false on a new object until set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsInCongestionCharge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsInCongestionCharge
		{
			get
			{
				return this._IsInCongestionCharge;
			}
			set
			{
				if ((this._IsInCongestionCharge != value))
				{
					this.SendPropertyChanging();
					this._IsInCongestionCharge = value;
					this.SendPropertyChanged("IsInCongestionCharge");
				}
			}
		}
		
		/// <summary>
		/// Not stamped by this class; callers set it together with LastModifiedBy, and the
		/// tick-only DateTime compare applies.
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
		/// Free text, filled only by callers.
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
		/// Set apart from Longitude, so moving a position raises two separate pairs of change
		/// events.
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
		
		/// <summary>
		/// Text column paired in name with UnloadingAdditionalJobReference; each is set on its own.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingAdditionalJobReference", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LoadingAdditionalJobReference
		{
			get
			{
				return this._LoadingAdditionalJobReference;
			}
			set
			{
				if ((this._LoadingAdditionalJobReference != value))
				{
					this.SendPropertyChanging();
					this._LoadingAdditionalJobReference = value;
					this.SendPropertyChanged("LoadingAdditionalJobReference");
				}
			}
		}
		
		/// <summary>
		/// Same decimal compare as Latitude: trailing zeros make no difference, so 1.5 to 1.50
		/// raises nothing.
		/// </summary>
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
		/// Free text separate from Notes and SmallNotes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotesMobile", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NotesMobile
		{
			get
			{
				return this._NotesMobile;
			}
			set
			{
				if ((this._NotesMobile != value))
				{
					this.SendPropertyChanging();
					this._NotesMobile = value;
					this.SendPropertyChanged("NotesMobile");
				}
			}
		}
		
		/// <summary>
		/// Nullable Bit; null to false is a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnStop", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> OnStop
		{
			get
			{
				return this._OnStop;
			}
			set
			{
				if ((this._OnStop != value))
				{
					this.SendPropertyChanging();
					this._OnStop = value;
					this.SendPropertyChanged("OnStop");
				}
			}
		}
		
		/// <summary>
		/// Separate from EWCCode; neither setter copies into the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderEWCCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderEWCCode
		{
			get
			{
				return this._OrderEWCCode;
			}
			set
			{
				if ((this._OrderEWCCode != value))
				{
					this.SendPropertyChanging();
					this._OrderEWCCode = value;
					this.SendPropertyChanged("OrderEWCCode");
				}
			}
		}
		
		/// <summary>
		/// Refers to another transaction by number only; no association exists, so the value is not
		/// checked against any row here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginalTransactionId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> OriginalTransactionId
		{
			get
			{
				return this._OriginalTransactionId;
			}
			set
			{
				if ((this._OriginalTransactionId != value))
				{
					this.SendPropertyChanging();
					this._OriginalTransactionId = value;
					this.SendPropertyChanged("OriginalTransactionId");
				}
			}
		}
		
		/// <summary>
		/// Text, set apart from ParkingTicketValue.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParkingTicket", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ParkingTicket
		{
			get
			{
				return this._ParkingTicket;
			}
			set
			{
				if ((this._ParkingTicket != value))
				{
					this.SendPropertyChanging();
					this._ParkingTicket = value;
					this.SendPropertyChanged("ParkingTicket");
				}
			}
		}
		
		/// <summary>
		/// Held as text, so no arithmetic or range check applies to it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParkingTicketValue", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ParkingTicketValue
		{
			get
			{
				return this._ParkingTicketValue;
			}
			set
			{
				if ((this._ParkingTicketValue != value))
				{
					this.SendPropertyChanging();
					this._ParkingTicketValue = value;
					this.SendPropertyChanged("ParkingTicketValue");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, false by default on a new object.
		/// </summary>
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
		
		/// <summary>
		/// Nullable Bit, independent of PortalId.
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
		
		/// <summary>
		/// Unlinked BigInt.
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
		
		/// <summary>
		/// Unlinked BigInt, as is RMCTicketId below; neither loads an entity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCOrderId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> RMCOrderId
		{
			get
			{
				return this._RMCOrderId;
			}
			set
			{
				if ((this._RMCOrderId != value))
				{
					this.SendPropertyChanging();
					this._RMCOrderId = value;
					this.SendPropertyChanged("RMCOrderId");
				}
			}
		}
		
		/// <summary>
		/// Nullable long compare: null to 0 is a change, 0 to 0 is not.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCTicketId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> RMCTicketId
		{
			get
			{
				return this._RMCTicketId;
			}
			set
			{
				if ((this._RMCTicketId != value))
				{
					this.SendPropertyChanging();
					this._RMCTicketId = value;
					this.SendPropertyChanged("RMCTicketId");
				}
			}
		}
		
		/// <summary>
		/// Free text stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SealNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SealNo
		{
			get
			{
				return this._SealNo;
			}
			set
			{
				if ((this._SealNo != value))
				{
					this.SendPropertyChanging();
					this._SealNo = value;
					this.SendPropertyChanged("SealNo");
				}
			}
		}
		
		/// <summary>
		/// Unlinked BigInt alongside SkipTicketId and SkipTicketNo; the three are set separately.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipOrderId
		{
			get
			{
				return this._SkipOrderId;
			}
			set
			{
				if ((this._SkipOrderId != value))
				{
					this.SendPropertyChanging();
					this._SkipOrderId = value;
					this.SendPropertyChanged("SkipOrderId");
				}
			}
		}
		
		/// <summary>
		/// Free text with no length limit despite the name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmallNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SmallNotes
		{
			get
			{
				return this._SmallNotes;
			}
			set
			{
				if ((this._SmallNotes != value))
				{
					this.SendPropertyChanging();
					this._SmallNotes = value;
					this.SendPropertyChanged("SmallNotes");
				}
			}
		}
		
		/// <summary>
		/// Stored as text, not as a bit or date, so any value a caller writes is kept.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWastePosted", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SmartWastePosted
		{
			get
			{
				return this._SmartWastePosted;
			}
			set
			{
				if ((this._SmartWastePosted != value))
				{
					this.SendPropertyChanging();
					this._SmartWastePosted = value;
					this.SendPropertyChanged("SmartWastePosted");
				}
			}
		}
		
		/// <summary>
		/// Unlinked int kept apart from SupplierFromName.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierFromId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SupplierFromId
		{
			get
			{
				return this._SupplierFromId;
			}
			set
			{
				if ((this._SupplierFromId != value))
				{
					this.SendPropertyChanging();
					this._SupplierFromId = value;
					this.SendPropertyChanged("SupplierFromId");
				}
			}
		}
		
		/// <summary>
		/// Text set independently of SupplierFromName.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierFromInvoiceName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SupplierFromInvoiceName
		{
			get
			{
				return this._SupplierFromInvoiceName;
			}
			set
			{
				if ((this._SupplierFromInvoiceName != value))
				{
					this.SendPropertyChanging();
					this._SupplierFromInvoiceName = value;
					this.SendPropertyChanged("SupplierFromInvoiceName");
				}
			}
		}
		
		/// <summary>
		/// Free text separate from TicketNo.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierFromTicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SupplierFromTicketNo
		{
			get
			{
				return this._SupplierFromTicketNo;
			}
			set
			{
				if ((this._SupplierFromTicketNo != value))
				{
					this.SendPropertyChanging();
					this._SupplierFromTicketNo = value;
					this.SendPropertyChanged("SupplierFromTicketNo");
				}
			}
		}
		
		/// <summary>
		/// Free text reference.
		/// </summary>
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
		
		/// <summary>
		/// Separate from Created; each DateTime is set on its own with the tick-only compare.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketCreated", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TicketCreated
		{
			get
			{
				return this._TicketCreated;
			}
			set
			{
				if ((this._TicketCreated != value))
				{
					this.SendPropertyChanging();
					this._TicketCreated = value;
					this.SendPropertyChanged("TicketCreated");
				}
			}
		}
		
		/// <summary>
		/// Free text, filled only by callers.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketCreatedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TicketCreatedBy
		{
			get
			{
				return this._TicketCreatedBy;
			}
			set
			{
				if ((this._TicketCreatedBy != value))
				{
					this.SendPropertyChanging();
					this._TicketCreatedBy = value;
					this.SendPropertyChanged("TicketCreatedBy");
				}
			}
		}
		
		/// <summary>
		/// Text, stored as given alongside TicketOrderedFor.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketOrderedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TicketOrderedBy
		{
			get
			{
				return this._TicketOrderedBy;
			}
			set
			{
				if ((this._TicketOrderedBy != value))
				{
					this.SendPropertyChanging();
					this._TicketOrderedBy = value;
					this.SendPropertyChanged("TicketOrderedBy");
				}
			}
		}
		
		/// <summary>
		/// Free text column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketOrderedFor", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TicketOrderedFor
		{
			get
			{
				return this._TicketOrderedFor;
			}
			set
			{
				if ((this._TicketOrderedFor != value))
				{
					this.SendPropertyChanging();
					this._TicketOrderedFor = value;
					this.SendPropertyChanged("TicketOrderedFor");
				}
			}
		}
		
		/// <summary>
		/// Times on this row come in two forms: DateTime columns such as this one, and text columns
		/// such as TimeOffSite, TimeOnSite, TimeStop and TimeScheduled, which compare as strings.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeDelivered", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeDelivered
		{
			get
			{
				return this._TimeDelivered;
			}
			set
			{
				if ((this._TimeDelivered != value))
				{
					this.SendPropertyChanging();
					this._TimeDelivered = value;
					this.SendPropertyChanged("TimeDelivered");
				}
			}
		}
		
		/// <summary>
		/// Held as text, so e.g. 9:05 and 09:05 count as different values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOffSite", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TimeOffSite
		{
			get
			{
				return this._TimeOffSite;
			}
			set
			{
				if ((this._TimeOffSite != value))
				{
					this.SendPropertyChanging();
					this._TimeOffSite = value;
					this.SendPropertyChanged("TimeOffSite");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime, independent of TimeOnRouteToDeliver.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnRouteToCollect", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeOnRouteToCollect
		{
			get
			{
				return this._TimeOnRouteToCollect;
			}
			set
			{
				if ((this._TimeOnRouteToCollect != value))
				{
					this.SendPropertyChanging();
					this._TimeOnRouteToCollect = value;
					this.SendPropertyChanged("TimeOnRouteToCollect");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime with tick-only compare.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnRouteToDeliver", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeOnRouteToDeliver
		{
			get
			{
				return this._TimeOnRouteToDeliver;
			}
			set
			{
				if ((this._TimeOnRouteToDeliver != value))
				{
					this.SendPropertyChanging();
					this._TimeOnRouteToDeliver = value;
					this.SendPropertyChanged("TimeOnRouteToDeliver");
				}
			}
		}
		
		/// <summary>
		/// Text time, compared by characters rather than by moment.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnSite", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TimeOnSite
		{
			get
			{
				return this._TimeOnSite;
			}
			set
			{
				if ((this._TimeOnSite != value))
				{
					this.SendPropertyChanging();
					this._TimeOnSite = value;
					this.SendPropertyChanged("TimeOnSite");
				}
			}
		}
		
		/// <summary>
		/// Text, not DateTime; stored exactly as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeScheduled", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TimeScheduled
		{
			get
			{
				return this._TimeScheduled;
			}
			set
			{
				if ((this._TimeScheduled != value))
				{
					this.SendPropertyChanging();
					this._TimeScheduled = value;
					this.SendPropertyChanged("TimeScheduled");
				}
			}
		}
		
		/// <summary>
		/// Text kept apart from TimeSlotId; assigning TimeSlot updates only the id, not this code.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeSlotCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TimeSlotCode
		{
			get
			{
				return this._TimeSlotCode;
			}
			set
			{
				if ((this._TimeSlotCode != value))
				{
					this.SendPropertyChanging();
					this._TimeSlotCode = value;
					this.SendPropertyChanged("TimeSlotCode");
				}
			}
		}
		
		/// <summary>
		/// Key for the TimeSlot link, locked in the same way as AccountId.
		/// </summary>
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
					// Assigning TimeSlot, even to null, marks the reference as assigned; after
					// that, changing TimeSlotId from e.g. 2 to 3 throws, and the change must go
					// through the TimeSlot property.
					if (this._TimeSlot.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TimeSlotId = value;
					this.SendPropertyChanged("TimeSlotId");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime, while TimeStop is text; the two cannot be compared directly.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeStart", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeStart
		{
			get
			{
				return this._TimeStart;
			}
			set
			{
				if ((this._TimeStart != value))
				{
					this.SendPropertyChanging();
					this._TimeStart = value;
					this.SendPropertyChanged("TimeStart");
				}
			}
		}
		
		/// <summary>
		/// Text time stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeStop", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TimeStop
		{
			get
			{
				return this._TimeStop;
			}
			set
			{
				if ((this._TimeStop != value))
				{
					this.SendPropertyChanging();
					this._TimeStop = value;
					this.SendPropertyChanged("TimeStop");
				}
			}
		}
		
		/// <summary>
		/// Nullable int with no association or range check.
		/// </summary>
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
		
		/// <summary>
		/// Unlinked int paired with TipOutletCode; neither setter touches the other.
		/// </summary>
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
		/// Free text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippLocation", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TippLocation
		{
			get
			{
				return this._TippLocation;
			}
			set
			{
				if ((this._TippLocation != value))
				{
					this.SendPropertyChanging();
					this._TippLocation = value;
					this.SendPropertyChanged("TippLocation");
				}
			}
		}
		
		/// <summary>
		/// Byte array compared by reference, so a new array with identical bytes still raises both
		/// events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToEmployeeSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] ToEmployeeSignature
		{
			get
			{
				return this._ToEmployeeSignature;
			}
			set
			{
				if ((this._ToEmployeeSignature != value))
				{
					this.SendPropertyChanging();
					this._ToEmployeeSignature = value;
					this.SendPropertyChanged("ToEmployeeSignature");
				}
			}
		}
		
		/// <summary>
		/// Text name set independently of ToEmployeeSignature.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToEmployeeSignatureSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ToEmployeeSignatureSignedBy
		{
			get
			{
				return this._ToEmployeeSignatureSignedBy;
			}
			set
			{
				if ((this._ToEmployeeSignatureSignedBy != value))
				{
					this.SendPropertyChanging();
					this._ToEmployeeSignatureSignedBy = value;
					this.SendPropertyChanged("ToEmployeeSignatureSignedBy");
				}
			}
		}
		
		/// <summary>
		/// Byte array with the same reference compare as the other signatures.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToOtherSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] ToOtherSignature
		{
			get
			{
				return this._ToOtherSignature;
			}
			set
			{
				if ((this._ToOtherSignature != value))
				{
					this.SendPropertyChanging();
					this._ToOtherSignature = value;
					this.SendPropertyChanged("ToOtherSignature");
				}
			}
		}
		
		/// <summary>
		/// Free text set apart from ToOtherSignature.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToOtherSignatureSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ToOtherSignatureSignedBy
		{
			get
			{
				return this._ToOtherSignatureSignedBy;
			}
			set
			{
				if ((this._ToOtherSignatureSignedBy != value))
				{
					this.SendPropertyChanging();
					this._ToOtherSignatureSignedBy = value;
					this.SendPropertyChanged("ToOtherSignatureSignedBy");
				}
			}
		}
		
		/// <summary>
		/// Unlinked int, independent of TradeContractRef.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeContractId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TradeContractId
		{
			get
			{
				return this._TradeContractId;
			}
			set
			{
				if ((this._TradeContractId != value))
				{
					this.SendPropertyChanging();
					this._TradeContractId = value;
					this.SendPropertyChanged("TradeContractId");
				}
			}
		}
		
		/// <summary>
		/// Text kept apart from TradeContractId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeContractRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TradeContractRef
		{
			get
			{
				return this._TradeContractRef;
			}
			set
			{
				if ((this._TradeContractRef != value))
				{
					this.SendPropertyChanging();
					this._TradeContractRef = value;
					this.SendPropertyChanged("TradeContractRef");
				}
			}
		}
		
		/// <summary>
		/// Set independently of LoadingAdditionalJobReference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnloadingAdditionalJobReference", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string UnloadingAdditionalJobReference
		{
			get
			{
				return this._UnloadingAdditionalJobReference;
			}
			set
			{
				if ((this._UnloadingAdditionalJobReference != value))
				{
					this.SendPropertyChanging();
					this._UnloadingAdditionalJobReference = value;
					this.SendPropertyChanged("UnloadingAdditionalJobReference");
				}
			}
		}
		
		/// <summary>
		/// Unlinked int; VehicleReg and VehicleDriver are not updated from it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VehicleId
		{
			get
			{
				return this._VehicleId;
			}
			set
			{
				if ((this._VehicleId != value))
				{
					this.SendPropertyChanging();
					this._VehicleId = value;
					this.SendPropertyChanged("VehicleId");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL set apart from WaitingTimeValue; nothing here clears the value when the
		/// flag goes false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaitingTime", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool WaitingTime
		{
			get
			{
				return this._WaitingTime;
			}
			set
			{
				if ((this._WaitingTime != value))
				{
					this.SendPropertyChanging();
					this._WaitingTime = value;
					this.SendPropertyChanged("WaitingTime");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) with the trailing-zero-blind compare: 5.0 to 5.00 raises nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaitingTimeValue", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WaitingTimeValue
		{
			get
			{
				return this._WaitingTimeValue;
			}
			set
			{
				if ((this._WaitingTimeValue != value))
				{
					this.SendPropertyChanging();
					this._WaitingTimeValue = value;
					this.SendPropertyChanged("WaitingTimeValue");
				}
			}
		}
		
		/// <summary>
		/// Text kept apart from WasteTypeConfDesc.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeConfCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WasteTypeConfCode
		{
			get
			{
				return this._WasteTypeConfCode;
			}
			set
			{
				if ((this._WasteTypeConfCode != value))
				{
					this.SendPropertyChanging();
					this._WasteTypeConfCode = value;
					this.SendPropertyChanged("WasteTypeConfCode");
				}
			}
		}
		
		/// <summary>
		/// Free text description.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeConfDesc", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WasteTypeConfDesc
		{
			get
			{
				return this._WasteTypeConfDesc;
			}
			set
			{
				if ((this._WasteTypeConfDesc != value))
				{
					this.SendPropertyChanging();
					this._WasteTypeConfDesc = value;
					this.SendPropertyChanged("WasteTypeConfDesc");
				}
			}
		}
		
		/// <summary>
		/// Text number stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeBatchTicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WeighbridgeBatchTicketNo
		{
			get
			{
				return this._WeighbridgeBatchTicketNo;
			}
			set
			{
				if ((this._WeighbridgeBatchTicketNo != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeBatchTicketNo = value;
					this.SendPropertyChanged("WeighbridgeBatchTicketNo");
				}
			}
		}
		
		/// <summary>
		/// Unlinked BigInt.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeTicketId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WeighbridgeTicketId
		{
			get
			{
				return this._WeighbridgeTicketId;
			}
			set
			{
				if ((this._WeighbridgeTicketId != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeTicketId = value;
					this.SendPropertyChanged("WeighbridgeTicketId");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey puts the key on this side: AccountId on this row matches Account.Id, and
		/// the getter returns whatever the EntityRef holds or loads.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Transaction", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				// Runs for a different Account, or when the reference was never loaded or
				// assigned; the second case lets Account = null on a fresh object still run, which
				// marks the reference assigned and locks AccountId from then on.
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// PropertyChanging goes first, then any old entity is cleared before the new
					// one is stored.
					if ((previousValue != null))
					{
						this._Account.Entity = null;
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						// Writes the field, not the AccountId property, so the lock check and the
						// AccountId events are skipped and watchers hear only about Account; e.g.
						// assigning an Account whose Id is 12 leaves AccountId reading 12 with no
						// AccountId event.
						this._AccountId = value.Id;
					}
					else
					{
						// Clearing the link also clears the key, so the column is written as NULL
						// on submit.
						this._AccountId = default(Nullable<int>);
					}
					// Only Account is named here, even though AccountId changed too.
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		/// <summary>
		/// Same pattern as Account: AddressId on this row matches Address.Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Transaction", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				// A first assignment proceeds even when both values are null, since the reference
				// has not yet been assigned.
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
						// Copies the key into the field directly, bypassing the AddressId lock and
						// its events.
						this._AddressId = value.Id;
					}
					else
					{
						// A null Address gives a null AddressId.
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// Key for the ProjectPhase link; ProjectPhaseCode, ProjectPhaseDescription and
		/// ProjectPhaseSmartWasteId are separate text columns it does not update.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectPhaseId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProjectPhaseId
		{
			get
			{
				return this._ProjectPhaseId;
			}
			set
			{
				if ((this._ProjectPhaseId != value))
				{
					// Once ProjectPhase has been loaded or assigned, a changed id throws here
					// instead of leaving id and entity out of step.
					if (this._ProjectPhase.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProjectPhaseId = value;
					this.SendPropertyChanged("ProjectPhaseId");
				}
			}
		}
		
		/// <summary>
		/// ProjectPhaseId on this row matches ProjectPhase.Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ProjectPhase_Transaction", Storage="_ProjectPhase", ThisKey="ProjectPhaseId", OtherKey="Id", IsForeignKey=true)]
		public ProjectPhase ProjectPhase
		{
			get
			{
				return this._ProjectPhase.Entity;
			}
			set
			{
				ProjectPhase previousValue = this._ProjectPhase.Entity;
				// Proceeds on a different entity or on the first assignment of any value, null
				// included.
				if (((previousValue != value) 
							|| (this._ProjectPhase.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ProjectPhase.Entity = null;
					}
					this._ProjectPhase.Entity = value;
					if ((value != null))
					{
						// Writes _ProjectPhaseId directly, so only the ProjectPhase change event
						// is raised, with no separate ProjectPhaseId event.
						this._ProjectPhaseId = value.Id;
					}
					else
					{
						this._ProjectPhaseId = default(Nullable<int>);
					}
					this.SendPropertyChanged("ProjectPhase");
				}
			}
		}
		
		/// <summary>
		/// No association guards this id, so it can change at any time; setting it leaves the Round
		/// text column untouched.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundId
		{
			get
			{
				return this._RoundId;
			}
			set
			{
				if ((this._RoundId != value))
				{
					this.SendPropertyChanging();
					this._RoundId = value;
					this.SendPropertyChanged("RoundId");
				}
			}
		}
		
		/// <summary>
		/// Text kept apart from RoundId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Round", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Round
		{
			get
			{
				return this._Round;
			}
			set
			{
				if ((this._Round != value))
				{
					this.SendPropertyChanging();
					this._Round = value;
					this.SendPropertyChanged("Round");
				}
			}
		}
		
		/// <summary>
		/// Unlinked int kept apart from the SicCode text.
		/// </summary>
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
					this.SendPropertyChanging();
					this._SicCodeId = value;
					this.SendPropertyChanged("SicCodeId");
				}
			}
		}
		
		/// <summary>
		/// Text set independently of SicCodeId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SicCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SicCode
		{
			get
			{
				return this._SicCode;
			}
			set
			{
				if ((this._SicCode != value))
				{
					this.SendPropertyChanging();
					this._SicCode = value;
					this.SendPropertyChanged("SicCode");
				}
			}
		}
		
		/// <summary>
		/// Text, set alongside AccountManagerName but not tied to it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountManagerCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountManagerCode
		{
			get
			{
				return this._AccountManagerCode;
			}
			set
			{
				if ((this._AccountManagerCode != value))
				{
					this.SendPropertyChanging();
					this._AccountManagerCode = value;
					this.SendPropertyChanged("AccountManagerCode");
				}
			}
		}
		
		/// <summary>
		/// Free text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountManagerName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountManagerName
		{
			get
			{
				return this._AccountManagerName;
			}
			set
			{
				if ((this._AccountManagerName != value))
				{
					this.SendPropertyChanging();
					this._AccountManagerName = value;
					this.SendPropertyChanged("AccountManagerName");
				}
			}
		}
		
		/// <summary>
		/// AddressReportGroupCode, Description and Id are three separate columns; none is derived
		/// from another here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressReportGroupCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressReportGroupCode
		{
			get
			{
				return this._AddressReportGroupCode;
			}
			set
			{
				if ((this._AddressReportGroupCode != value))
				{
					this.SendPropertyChanging();
					this._AddressReportGroupCode = value;
					this.SendPropertyChanged("AddressReportGroupCode");
				}
			}
		}
		
		/// <summary>
		/// Free text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressReportGroupDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressReportGroupDescription
		{
			get
			{
				return this._AddressReportGroupDescription;
			}
			set
			{
				if ((this._AddressReportGroupDescription != value))
				{
					this.SendPropertyChanging();
					this._AddressReportGroupDescription = value;
					this.SendPropertyChanged("AddressReportGroupDescription");
				}
			}
		}
		
		/// <summary>
		/// Unlinked int.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressReportGroupId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressReportGroupId
		{
			get
			{
				return this._AddressReportGroupId;
			}
			set
			{
				if ((this._AddressReportGroupId != value))
				{
					this.SendPropertyChanging();
					this._AddressReportGroupId = value;
					this.SendPropertyChanged("AddressReportGroupId");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, false by default on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Broker", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Broker
		{
			get
			{
				return this._Broker;
			}
			set
			{
				if ((this._Broker != value))
				{
					this.SendPropertyChanging();
					this._Broker = value;
					this.SendPropertyChanged("Broker");
				}
			}
		}
		
		/// <summary>
		/// Unlinked int; SalesRepCode and SalesRepName are not filled from it.
		/// </summary>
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
					this.SendPropertyChanging();
					this._SalesRepId = value;
					this.SendPropertyChanged("SalesRepId");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, false by default on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WebEnabled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool WebEnabled
		{
			get
			{
				return this._WebEnabled;
			}
			set
			{
				if ((this._WebEnabled != value))
				{
					this.SendPropertyChanging();
					this._WebEnabled = value;
					this.SendPropertyChanged("WebEnabled");
				}
			}
		}
		
		/// <summary>
		/// Text, separate from BatchId and BatchTicketId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BatchNo
		{
			get
			{
				return this._BatchNo;
			}
			set
			{
				if ((this._BatchNo != value))
				{
					this.SendPropertyChanging();
					this._BatchNo = value;
					this.SendPropertyChanged("BatchNo");
				}
			}
		}
		
		/// <summary>
		/// Pairs with ConcreteTimeStartPour; nothing here checks that the stop follows the start.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteTiemStopPour", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ConcreteTiemStopPour
		{
			get
			{
				return this._ConcreteTiemStopPour;
			}
			set
			{
				if ((this._ConcreteTiemStopPour != value))
				{
					this.SendPropertyChanging();
					this._ConcreteTiemStopPour = value;
					this.SendPropertyChanged("ConcreteTiemStopPour");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime compared by ticks only.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteTimeStartPour", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ConcreteTimeStartPour
		{
			get
			{
				return this._ConcreteTimeStartPour;
			}
			set
			{
				if ((this._ConcreteTimeStartPour != value))
				{
					this.SendPropertyChanging();
					this._ConcreteTimeStartPour = value;
					this.SendPropertyChanged("ConcreteTimeStartPour");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) compared without regard to trailing zeros.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteUnauthorisedWater", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ConcreteUnauthorisedWater
		{
			get
			{
				return this._ConcreteUnauthorisedWater;
			}
			set
			{
				if ((this._ConcreteUnauthorisedWater != value))
				{
					this.SendPropertyChanging();
					this._ConcreteUnauthorisedWater = value;
					this.SendPropertyChanged("ConcreteUnauthorisedWater");
				}
			}
		}
		
		/// <summary>
		/// Unlike the NVarChar(MAX) columns, this one holds at most 50 characters in the database;
		/// the setter itself imposes no limit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteUncarriedQuantity", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string ConcreteUncarriedQuantity
		{
			get
			{
				return this._ConcreteUncarriedQuantity;
			}
			set
			{
				if ((this._ConcreteUncarriedQuantity != value))
				{
					this.SendPropertyChanging();
					this._ConcreteUncarriedQuantity = value;
					this.SendPropertyChanged("ConcreteUncarriedQuantity");
				}
			}
		}
		
		/// <summary>
		/// Unlinked int kept apart from the ContractInvoiceType text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractInvoiceTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContractInvoiceTypeId
		{
			get
			{
				return this._ContractInvoiceTypeId;
			}
			set
			{
				if ((this._ContractInvoiceTypeId != value))
				{
					this.SendPropertyChanging();
					this._ContractInvoiceTypeId = value;
					this.SendPropertyChanged("ContractInvoiceTypeId");
				}
			}
		}
		
		/// <summary>
		/// Held as text, like Week; no date logic applies.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Day", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Day
		{
			get
			{
				return this._Day;
			}
			set
			{
				if ((this._Day != value))
				{
					this.SendPropertyChanging();
					this._Day = value;
					this.SendPropertyChanged("Day");
				}
			}
		}
		
		/// <summary>
		/// Stored as a System.Data.Linq.Binary rather than the byte[] used by the other signature
		/// columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtraWaterSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public System.Data.Linq.Binary ExtraWaterSignature
		{
			get
			{
				return this._ExtraWaterSignature;
			}
			set
			{
				if ((this._ExtraWaterSignature != value))
				{
					this.SendPropertyChanging();
					this._ExtraWaterSignature = value;
					this.SendPropertyChanged("ExtraWaterSignature");
				}
			}
		}
		
		/// <summary>
		/// Text name set independently of ExtraWaterSignature.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtraWaterSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExtraWaterSignedBy
		{
			get
			{
				return this._ExtraWaterSignedBy;
			}
			set
			{
				if ((this._ExtraWaterSignedBy != value))
				{
					this.SendPropertyChanging();
					this._ExtraWaterSignedBy = value;
					this.SendPropertyChanged("ExtraWaterSignedBy");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime with tick-only compare.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FirstPaymentDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> FirstPaymentDate
		{
			get
			{
				return this._FirstPaymentDate;
			}
			set
			{
				if ((this._FirstPaymentDate != value))
				{
					this.SendPropertyChanging();
					this._FirstPaymentDate = value;
					this.SendPropertyChanged("FirstPaymentDate");
				}
			}
		}
		
		/// <summary>
		/// A bool column, so it has only two states and false on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageDirection", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool HaulageDirection
		{
			get
			{
				return this._HaulageDirection;
			}
			set
			{
				if ((this._HaulageDirection != value))
				{
					this.SendPropertyChanging();
					this._HaulageDirection = value;
					this.SendPropertyChanged("HaulageDirection");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, false by default on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsConcreteThroughMaterials", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsConcreteThroughMaterials
		{
			get
			{
				return this._IsConcreteThroughMaterials;
			}
			set
			{
				if ((this._IsConcreteThroughMaterials != value))
				{
					this.SendPropertyChanging();
					this._IsConcreteThroughMaterials = value;
					this.SendPropertyChanged("IsConcreteThroughMaterials");
				}
			}
		}
		
		/// <summary>
		/// Free text stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenceNumber", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LicenceNumber
		{
			get
			{
				return this._LicenceNumber;
			}
			set
			{
				if ((this._LicenceNumber != value))
				{
					this.SendPropertyChanging();
					this._LicenceNumber = value;
					this.SendPropertyChanged("LicenceNumber");
				}
			}
		}
		
		/// <summary>
		/// Free text reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ManualContractNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ManualContractNo
		{
			get
			{
				return this._ManualContractNo;
			}
			set
			{
				if ((this._ManualContractNo != value))
				{
					this.SendPropertyChanging();
					this._ManualContractNo = value;
					this.SendPropertyChanged("ManualContractNo");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2); 12 to 12.00 is no change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Miles", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Miles
		{
			get
			{
				return this._Miles;
			}
			set
			{
				if ((this._Miles != value))
				{
					this.SendPropertyChanging();
					this._Miles = value;
					this.SendPropertyChanged("Miles");
				}
			}
		}
		
		/// <summary>
		/// Free text separate from Notes and NotesMobile.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotesWeighbridge", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NotesWeighbridge
		{
			get
			{
				return this._NotesWeighbridge;
			}
			set
			{
				if ((this._NotesWeighbridge != value))
				{
					this.SendPropertyChanging();
					this._NotesWeighbridge = value;
					this.SendPropertyChanged("NotesWeighbridge");
				}
			}
		}
		
		/// <summary>
		/// OnboardGross, OnboardNet and OnboardTare are stored as given; nothing here derives Net
		/// from Gross minus Tare, so setting Gross 20.00 and Tare 8.00 leaves Net as whatever was
		/// last assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnboardGross", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OnboardGross
		{
			get
			{
				return this._OnboardGross;
			}
			set
			{
				if ((this._OnboardGross != value))
				{
					this.SendPropertyChanging();
					this._OnboardGross = value;
					this.SendPropertyChanged("OnboardGross");
				}
			}
		}
		
		/// <summary>
		/// Independent of OnboardGross and OnboardTare.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnboardNet", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OnboardNet
		{
			get
			{
				return this._OnboardNet;
			}
			set
			{
				if ((this._OnboardNet != value))
				{
					this.SendPropertyChanging();
					this._OnboardNet = value;
					this.SendPropertyChanged("OnboardNet");
				}
			}
		}
		
		/// <summary>
		/// Set on its own, like the other onboard weights.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnboardTare", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OnboardTare
		{
			get
			{
				return this._OnboardTare;
			}
			set
			{
				if ((this._OnboardTare != value))
				{
					this.SendPropertyChanging();
					this._OnboardTare = value;
					this.SendPropertyChanged("OnboardTare");
				}
			}
		}
		
		/// <summary>
		/// The OutletOverrideAddress columns are separate text fields; none is copied from the tip
		/// outlet.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressCounty", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressCounty
		{
			get
			{
				return this._OutletOverrideAddressCounty;
			}
			set
			{
				if ((this._OutletOverrideAddressCounty != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressCounty = value;
					this.SendPropertyChanged("OutletOverrideAddressCounty");
				}
			}
		}
		
		/// <summary>
		/// First override line, stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressLine1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressLine1
		{
			get
			{
				return this._OutletOverrideAddressLine1;
			}
			set
			{
				if ((this._OutletOverrideAddressLine1 != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressLine1 = value;
					this.SendPropertyChanged("OutletOverrideAddressLine1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressLine2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressLine2
		{
			get
			{
				return this._OutletOverrideAddressLine2;
			}
			set
			{
				if ((this._OutletOverrideAddressLine2 != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressLine2 = value;
					this.SendPropertyChanged("OutletOverrideAddressLine2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressLine3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressLine3
		{
			get
			{
				return this._OutletOverrideAddressLine3;
			}
			set
			{
				if ((this._OutletOverrideAddressLine3 != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressLine3 = value;
					this.SendPropertyChanged("OutletOverrideAddressLine3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressLine4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressLine4
		{
			get
			{
				return this._OutletOverrideAddressLine4;
			}
			set
			{
				if ((this._OutletOverrideAddressLine4 != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressLine4 = value;
					this.SendPropertyChanged("OutletOverrideAddressLine4");
				}
			}
		}
		
		/// <summary>
		/// Free text, set apart from the override lines.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressName
		{
			get
			{
				return this._OutletOverrideAddressName;
			}
			set
			{
				if ((this._OutletOverrideAddressName != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressName = value;
					this.SendPropertyChanged("OutletOverrideAddressName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressNo
		{
			get
			{
				return this._OutletOverrideAddressNo;
			}
			set
			{
				if ((this._OutletOverrideAddressNo != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressNo = value;
					this.SendPropertyChanged("OutletOverrideAddressNo");
				}
			}
		}
		
		/// <summary>
		/// Stored exactly as passed, with no formatting.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressPostcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressPostcode
		{
			get
			{
				return this._OutletOverrideAddressPostcode;
			}
			set
			{
				if ((this._OutletOverrideAddressPostcode != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressPostcode = value;
					this.SendPropertyChanged("OutletOverrideAddressPostcode");
				}
			}
		}
		
		/// <summary>
		/// Text column; assigning ProjectPhase updates only ProjectPhaseId, not this code.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectPhaseCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProjectPhaseCode
		{
			get
			{
				return this._ProjectPhaseCode;
			}
			set
			{
				if ((this._ProjectPhaseCode != value))
				{
					this.SendPropertyChanging();
					this._ProjectPhaseCode = value;
					this.SendPropertyChanged("ProjectPhaseCode");
				}
			}
		}
		
		/// <summary>
		/// Free text, not read from the ProjectPhase entity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectPhaseDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProjectPhaseDescription
		{
			get
			{
				return this._ProjectPhaseDescription;
			}
			set
			{
				if ((this._ProjectPhaseDescription != value))
				{
					this.SendPropertyChanging();
					this._ProjectPhaseDescription = value;
					this.SendPropertyChanged("ProjectPhaseDescription");
				}
			}
		}
		
		/// <summary>
		/// Text, separate from SmartWasteId and SmartWastePosted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectPhaseSmartWasteId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProjectPhaseSmartWasteId
		{
			get
			{
				return this._ProjectPhaseSmartWasteId;
			}
			set
			{
				if ((this._ProjectPhaseSmartWasteId != value))
				{
					this.SendPropertyChanging();
					this._ProjectPhaseSmartWasteId = value;
					this.SendPropertyChanged("ProjectPhaseSmartWasteId");
				}
			}
		}
		
		/// <summary>
		/// Free text stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RFID", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RFID
		{
			get
			{
				return this._RFID;
			}
			set
			{
				if ((this._RFID != value))
				{
					this.SendPropertyChanging();
					this._RFID = value;
					this.SendPropertyChanged("RFID");
				}
			}
		}
		
		/// <summary>
		/// Text set apart from RoundTypeCode.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RoundType
		{
			get
			{
				return this._RoundType;
			}
			set
			{
				if ((this._RoundType != value))
				{
					this.SendPropertyChanging();
					this._RoundType = value;
					this.SendPropertyChanged("RoundType");
				}
			}
		}
		
		/// <summary>
		/// Free text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTypeCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RoundTypeCode
		{
			get
			{
				return this._RoundTypeCode;
			}
			set
			{
				if ((this._RoundTypeCode != value))
				{
					this.SendPropertyChanging();
					this._RoundTypeCode = value;
					this.SendPropertyChanged("RoundTypeCode");
				}
			}
		}
		
		/// <summary>
		/// BigInt here, while TicketNo is text; no link between them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipTicketNo", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipTicketNo
		{
			get
			{
				return this._SkipTicketNo;
			}
			set
			{
				if ((this._SkipTicketNo != value))
				{
					this.SendPropertyChanging();
					this._SkipTicketNo = value;
					this.SendPropertyChanged("SkipTicketNo");
				}
			}
		}
		
		/// <summary>
		/// Set independently of SourceDescription.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourceCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SourceCode
		{
			get
			{
				return this._SourceCode;
			}
			set
			{
				if ((this._SourceCode != value))
				{
					this.SendPropertyChanging();
					this._SourceCode = value;
					this.SendPropertyChanged("SourceCode");
				}
			}
		}
		
		/// <summary>
		/// Free text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourceDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SourceDescription
		{
			get
			{
				return this._SourceDescription;
			}
			set
			{
				if ((this._SourceDescription != value))
				{
					this.SendPropertyChanging();
					this._SourceDescription = value;
					this.SendPropertyChanged("SourceDescription");
				}
			}
		}
		
		/// <summary>
		/// Text, separate from SupplierFromTicketNo.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierFromInvoiceNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SupplierFromInvoiceNo
		{
			get
			{
				return this._SupplierFromInvoiceNo;
			}
			set
			{
				if ((this._SupplierFromInvoiceNo != value))
				{
					this.SendPropertyChanging();
					this._SupplierFromInvoiceNo = value;
					this.SendPropertyChanged("SupplierFromInvoiceNo");
				}
			}
		}
		
		/// <summary>
		/// Held as text, not a time value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeRequired", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TimeRequired
		{
			get
			{
				return this._TimeRequired;
			}
			set
			{
				if ((this._TimeRequired != value))
				{
					this.SendPropertyChanging();
					this._TimeRequired = value;
					this.SendPropertyChanged("TimeRequired");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2), independent of TotalPrice; nothing here sums or copies prices.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TippPrice
		{
			get
			{
				return this._TippPrice;
			}
			set
			{
				if ((this._TippPrice != value))
				{
					this.SendPropertyChanging();
					this._TippPrice = value;
					this.SendPropertyChanged("TippPrice");
				}
			}
		}
		
		/// <summary>
		/// Free text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippUnitOfSale", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TippUnitOfSale
		{
			get
			{
				return this._TippUnitOfSale;
			}
			set
			{
				if ((this._TippUnitOfSale != value))
				{
					this.SendPropertyChanging();
					this._TippUnitOfSale = value;
					this.SendPropertyChanged("TippUnitOfSale");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL; nothing here keeps it exclusive with WasteAnalysisViaStandaloneSystem.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteAnalysisViaSkipJobSystem", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool WasteAnalysisViaSkipJobSystem
		{
			get
			{
				return this._WasteAnalysisViaSkipJobSystem;
			}
			set
			{
				if ((this._WasteAnalysisViaSkipJobSystem != value))
				{
					this.SendPropertyChanging();
					this._WasteAnalysisViaSkipJobSystem = value;
					this.SendPropertyChanged("WasteAnalysisViaSkipJobSystem");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, false by default on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteAnalysisViaStandaloneSystem", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool WasteAnalysisViaStandaloneSystem
		{
			get
			{
				return this._WasteAnalysisViaStandaloneSystem;
			}
			set
			{
				if ((this._WasteAnalysisViaStandaloneSystem != value))
				{
					this.SendPropertyChanging();
					this._WasteAnalysisViaStandaloneSystem = value;
					this.SendPropertyChanged("WasteAnalysisViaStandaloneSystem");
				}
			}
		}
		
		/// <summary>
		/// Held as text, like Day.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Week", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Week
		{
			get
			{
				return this._Week;
			}
			set
			{
				if ((this._Week != value))
				{
					this.SendPropertyChanging();
					this._Week = value;
					this.SendPropertyChanged("Week");
				}
			}
		}
		
		/// <summary>
		/// Free text, separate from WasteTypeConfCode.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeWasteInConfirmationCodes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WeighbridgeWasteInConfirmationCodes
		{
			get
			{
				return this._WeighbridgeWasteInConfirmationCodes;
			}
			set
			{
				if ((this._WeighbridgeWasteInConfirmationCodes != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeWasteInConfirmationCodes = value;
					this.SendPropertyChanged("WeighbridgeWasteInConfirmationCodes");
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL; a new object inserts 0 unless set.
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
		/// TimeSlotId on this row matches TimeSlot.Id; only the id is copied across when the link
		/// changes, not TimeSlotCode.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TimeSlot_Transaction", Storage="_TimeSlot", ThisKey="TimeSlotId", OtherKey="Id", IsForeignKey=true)]
		public TimeSlot TimeSlot
		{
			get
			{
				return this._TimeSlot.Entity;
			}
			set
			{
				TimeSlot previousValue = this._TimeSlot.Entity;
				// Proceeds on a different entity, or on the first assignment even of null, which
				// then locks TimeSlotId.
				if (((previousValue != value) 
							|| (this._TimeSlot.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TimeSlot.Entity = null;
					}
					this._TimeSlot.Entity = value;
					if ((value != null))
					{
						// Written straight into the field, so the TimeSlotId lock and events are
						// bypassed.
						this._TimeSlotId = value.Id;
					}
					else
					{
						this._TimeSlotId = default(Nullable<int>);
					}
					this.SendPropertyChanged("TimeSlot");
				}
			}
		}
		
		/// <summary>
		/// TransactionAssociatedTicketNo rows whose TransactionId equals this Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Transaction_TransactionAssociatedTicketNo", Storage="_TransactionAssociatedTicketNos", ThisKey="Id", OtherKey="TransactionId")]
		public EntitySet<TransactionAssociatedTicketNo> TransactionAssociatedTicketNos
		{
			get
			{
				return this._TransactionAssociatedTicketNos;
			}
			set
			{
				// Assign keeps the constructor-built set, so attach_TransactionAssociatedTicketNos
				// and detach_TransactionAssociatedTicketNos run for each item moved.
				this._TransactionAssociatedTicketNos.Assign(value);
			}
		}
		
		/// <summary>
		/// Text, separate from ProjectPhaseSmartWasteId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SmartWasteId
		{
			get
			{
				return this._SmartWasteId;
			}
			set
			{
				if ((this._SmartWasteId != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteId = value;
					this.SendPropertyChanged("SmartWasteId");
				}
			}
		}
		
		/// <summary>
		/// A tracking DataContext subscribes here; every setter raises it before writing.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after each real change with the property name; the link setters name only the
		/// link, not its id.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Must run before a field is written, so that a tracking DataContext marks the object
		/// modified while the old value is still in place.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, this allocates fresh args per call so the changed property's
		/// name can be passed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the ExternalTickets set when a ticket is added; the parent raises
		/// PropertyChanging first so it is marked changed, then points the ticket at itself.
		/// </summary>
		private void attach_ExternalTickets(ExternalTicket entity)
		{
			this.SendPropertyChanging();
			entity.Transaction = this;
		}
		
		/// <summary>
		/// Called when a ticket leaves the set; the ticket's Transaction is set to null after the
		/// parent's changing event.
		/// </summary>
		private void detach_ExternalTickets(ExternalTicket entity)
		{
			this.SendPropertyChanging();
			entity.Transaction = null;
		}
		
		/// <summary>
		/// Same order as for tickets: parent changing event first, then the item points at this
		/// transaction.
		/// </summary>
		private void attach_TransactionItems(TransactionItem entity)
		{
			this.SendPropertyChanging();
			entity.Transaction = this;
		}
		
		/// <summary>
		/// Clears the item's Transaction when it leaves the set.
		/// </summary>
		private void detach_TransactionItems(TransactionItem entity)
		{
			this.SendPropertyChanging();
			entity.Transaction = null;
		}
		
		/// <summary>
		/// Points an added associated ticket number at this transaction after the parent's changing
		/// event.
		/// </summary>
		private void attach_TransactionAssociatedTicketNos(TransactionAssociatedTicketNo entity)
		{
			this.SendPropertyChanging();
			entity.Transaction = this;
		}
		
		/// <summary>
		/// Clears the link on removal, raising the parent's changing event first.
		/// </summary>
		private void detach_TransactionAssociatedTicketNos(TransactionAssociatedTicketNo entity)
		{
			this.SendPropertyChanging();
			entity.Transaction = null;
		}
	}
}
