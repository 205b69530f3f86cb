/*
 * Maps one row of the dbo.Address table to an object for LINQ to SQL, so a DataContext can load,
 * track and save it. Each column property checks for a real change, raises PropertyChanging,
 * writes its private field and then raises PropertyChanged, so the change tracker hears of every
 * edit. Child collections are EntitySet fields whose attach and detach callbacks point each added
 * or removed child back at this address. Parent links are EntityRef fields paired with a nullable
 * key field. Once a parent object has been loaded or assigned, its key may only change through the
 * parent property, never by setting the key directly.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Address")]
	public partial class Address : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared argument object with an empty property name serves every PropertyChanging
		/// event, so raising it allocates nothing; listeners cannot tell from it which property is
		/// about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Primary key backing field; it stays 0 on a new object until the database assigns a value
		/// during insert.
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// Each EntitySet field holds the child rows whose key points at this address; it is
		/// created in the constructor and never replaced, since the public setter only copies
		/// contents into it.
		/// </summary>
		private EntitySet<InvoiceItem> _InvoiceItems;
		
		private EntitySet<Permit> _Permits;
		
		private EntitySet<EmailRule> _EmailRules;
		
		private EntitySet<AddressHaulageRate> _AddressHaulageRates;
		
		private EntitySet<TradeSingleCharge> _TradeSingleCharges;
		
		private EntitySet<Price> _Prices;
		
		private EntitySet<TradeContract> _TradeContracts;
		
		/// <summary>
		/// A second TradeContract collection, separate from _TradeContracts; its attach callback
		/// sets the child's Address1 reference instead of Address.
		/// </summary>
		private EntitySet<TradeContract> _TradeContracts1;
		
		/// <summary>
		/// Holds the Quote rows linked through their DeliveryAddressId rather than an AddressId
		/// column.
		/// </summary>
		private EntitySet<Quote> _Quotes;
		
		/// <summary>
		/// Foreign key value for _Zone; the two must agree, and the ZoneId and Zone setters keep
		/// them in step.
		/// </summary>
		private System.Nullable<int> _ZoneId;
		
		/// <summary>
		/// Starts as an empty reference; once the Zone property is read after loading or is
		/// assigned, it reports a loaded or assigned value, and ZoneId can no longer be set
		/// directly.
		/// </summary>
		private EntityRef<Zone> _Zone;
		
		private System.Nullable<int> _RMCMargin;
		
		private EntitySet<AccountAddress> _AccountAddresses;
		
		private EntitySet<Account> _Accounts;
		
		private bool _Active;
		
		private string _AddressNo;
		
		private EntitySet<AddressOutlet> _AddressOutlets;
		
		private System.Nullable<int> _AddressReportGroupId;
		
		private EntityRef<AddressReportGroup> _AddressReportGroup;
		
		private System.Nullable<int> _AddressTypeId;
		
		private EntityRef<AddressType> _AddressType;
		
		private System.Nullable<int> _AreaCodeId;
		
		private EntityRef<AreaCode> _AreaCode;
		
		private System.Nullable<int> _AreaId;
		
		private bool _Assisted;
		
		private EntitySet<Collection> _Collections;
		
		private bool _CongestionCharge;
		
		private EntitySet<Contact> _Contacts;
		
		private string _County;
		
		/// <summary>
		/// Non-nullable, so a new object holds DateTime.MinValue until something sets it, which
		/// lies below the smallest value the SQL DateTime column type can store.
		/// </summary>
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private string _DefaultOrderNo;
		
		private bool _Deleted;
		
		private System.Nullable<decimal> _DutyOfCareCharge;
		
		private System.Nullable<int> _DutyOfCareChargeRecurring;
		
		private System.Nullable<System.DateTime> _DutyOfCareDue;
		
		private System.Nullable<int> _DutyOfCareMonthyPrice;
		
		private System.Nullable<System.DateTime> _DutyOfCarePaymentDue;
		
		private bool _DutyOfCarePaymentRequired;
		
		private System.Nullable<System.DateTime> _ExpiresOn;
		
		private string _ExternalReference1;
		
		private string _ExternalReference2;
		
		private string _ExternalReference3;
		
		private string _ExternalReference4;
		
		private System.Nullable<int> _FromAddressAccessTimeId;
		
		private EntityRef<AddressAccessTime> _FromAddressAccessTime;
		
		private string _FullAddressString;
		
		private System.Nullable<int> _GroupingLevel1SubId;
		
		private EntityRef<GroupingLevel1Sub> _GroupingLevel1Sub;
		
		private System.Nullable<int> _InvoiceCategoryId;
		
		private string _InvoiceComment;
		
		private int _InvoiceGroupLevel1;
		
		private bool _InvoiceGroupLevel2;
		
		private bool _InvoiceGroupLevel3;
		
		private int _InvoiceOutputGrouping;
		
		private System.Nullable<int> _InvoiceOutputGroupingTrade;
		
		private string _InvoiceTerms;
		
		private int _InvoiceTradeGroupLevel1;
		
		private string _JobRefRequired;
		
		/// <summary>
		/// Same range limit as _Created: the mapped column is DateTime NOT NULL, so the default
		/// DateTime.MinValue cannot be saved.
		/// </summary>
		private System.DateTime _LastModified;
		
		private string _LastModifiedUser;
		
		/// <summary>
		/// Mapped to Decimal(18,2), so the database keeps only two digits after the point, whatever
		/// precision the .NET decimal held before saving.
		/// </summary>
		private System.Nullable<decimal> _Latitude;
		
		private string _Line1;
		
		private string _Line2;
		
		private string _Line3;
		
		private bool _Live;
		
		private System.Nullable<int> _LoadSize;
		
		private System.Nullable<decimal> _Longitude;
		
		private string _Name;
		
		private string _NominalAccountCode;
		
		private string _NominalCostCentreCode;
		
		private string _NominalDepartmentCode;
		
		private string _Notes;
		
		private bool _OnStop;
		
		private bool _OrderNoJobUnique;
		
		private bool _OrderRefRequired;
		
		private bool _PortalCreated;
		
		private System.Nullable<long> _PortalId;
		
		private System.Nullable<bool> _Postal;
		
		private string _Postcode;
		
		private System.Nullable<int> _Priority;
		
		private System.Nullable<int> _SalesRepId;
		
		private EntityRef<SalesRep> _SalesRep;
		
		private string _ShortName;
		
		private System.Nullable<int> _SicCodeId;
		
		private EntityRef<SicCode> _SicCode;
		
		/// <summary>
		/// Unlike the other collections, this set is built in the constructor without attach or
		/// detach callbacks.
		/// </summary>
		private EntitySet<SmartWasteProjectAddress> _SmartWasteProjectAddresses;
		
		private System.Nullable<int> _ToAddressAccessTimeId;
		
		private EntityRef<AddressAccessTime> _ToAddressAccessTime;
		
		private string _Town;
		
		private System.Nullable<long> _UPRN;
		
		private System.Nullable<int> _USRN;
		
		private System.Nullable<int> _VATCodeId;
		
		private EntityRef<VATCode> _VATCode;
		
		private bool _WasteAnalyserRequired;
		
		private string _WastePremisesCode;
		
		private string _Address1;
		
		/// <summary>
		/// Holds the Bin rows whose AddressId matches this Id; Add and Remove run attach_Bins and
		/// detach_Bins.
		/// </summary>
		private EntitySet<Bin> _Bins;
		
		private System.Nullable<int> _ConsignmentNoIncrementValue;
		
		private string _ConsignmentNoPostfix;
		
		private string _ConsignmentNoPrefix;
		
		private System.Nullable<int> _PaymentTypeOutDefaultId;
		
		private bool _RestrictedOrderNo;
		
		private System.Nullable<decimal> _WaitingTimeCharge;
		
		private System.Nullable<int> _LegId;
		
		private bool _ShowCashValuesOnTicket;
		
		private EntityRef<Leg> _Leg;
		
		/// <summary>
		/// Sets up every relationship field before LINQ to SQL fills the column fields, so no
		/// collection is ever null and every parent reference starts empty.
		/// </summary>
		public Address()
		{
			// Passing attach and detach callbacks makes each Add or Remove on the collection also
			// set or clear the child's reference to this address.
			this._InvoiceItems = new EntitySet<InvoiceItem>(new Action<InvoiceItem>(this.attach_InvoiceItems), new Action<InvoiceItem>(this.detach_InvoiceItems));
			this._Permits = new EntitySet<Permit>(new Action<Permit>(this.attach_Permits), new Action<Permit>(this.detach_Permits));
			this._EmailRules = new EntitySet<EmailRule>(new Action<EmailRule>(this.attach_EmailRules), new Action<EmailRule>(this.detach_EmailRules));
			this._AddressHaulageRates = new EntitySet<AddressHaulageRate>(new Action<AddressHaulageRate>(this.attach_AddressHaulageRates), new Action<AddressHaulageRate>(this.detach_AddressHaulageRates));
			this._TradeSingleCharges = new EntitySet<TradeSingleCharge>(new Action<TradeSingleCharge>(this.attach_TradeSingleCharges), new Action<TradeSingleCharge>(this.detach_TradeSingleCharges));
			this._Prices = new EntitySet<Price>(new Action<Price>(this.attach_Prices), new Action<Price>(this.detach_Prices));
			this._TradeContracts = new EntitySet<TradeContract>(new Action<TradeContract>(this.attach_TradeContracts), new Action<TradeContract>(this.detach_TradeContracts));
			this._TradeContracts1 = new EntitySet<TradeContract>(new Action<TradeContract>(this.attach_TradeContracts1), new Action<TradeContract>(this.detach_TradeContracts1));
			this._Quotes = new EntitySet<Quote>(new Action<Quote>(this.attach_Quotes), new Action<Quote>(this.detach_Quotes));
			// An empty EntityRef holds no entity and is not marked as loaded, so the ZoneId setter
			// still accepts values until Zone is read or assigned.
			this._Zone = default(EntityRef<Zone>);
			this._AccountAddresses = new EntitySet<AccountAddress>(new Action<AccountAddress>(this.attach_AccountAddresses), new Action<AccountAddress>(this.detach_AccountAddresses));
			this._Accounts = new EntitySet<Account>(new Action<Account>(this.attach_Accounts), new Action<Account>(this.detach_Accounts));
			this._AddressOutlets = new EntitySet<AddressOutlet>(new Action<AddressOutlet>(this.attach_AddressOutlets), new Action<AddressOutlet>(this.detach_AddressOutlets));
			this._AddressReportGroup = default(EntityRef<AddressReportGroup>);
			this._AddressType = default(EntityRef<AddressType>);
			this._AreaCode = default(EntityRef<AreaCode>);
			this._Collections = new EntitySet<Collection>(new Action<Collection>(this.attach_Collections), new Action<Collection>(this.detach_Collections));
			this._Contacts = new EntitySet<Contact>(new Action<Contact>(this.attach_Contacts), new Action<Contact>(this.detach_Contacts));
			this._FromAddressAccessTime = default(EntityRef<AddressAccessTime>);
			this._GroupingLevel1Sub = default(EntityRef<GroupingLevel1Sub>);
			this._SalesRep = default(EntityRef<SalesRep>);
			this._SicCode = default(EntityRef<SicCode>);
			// No callbacks are given here, so Add and Remove on this set run no code from this
			// class against the added or removed entity.
			this._SmartWasteProjectAddresses = new EntitySet<SmartWasteProjectAddress>();
			this._ToAddressAccessTime = default(EntityRef<AddressAccessTime>);
			this._VATCode = default(EntityRef<VATCode>);
			this._Bins = new EntitySet<Bin>(new Action<Bin>(this.attach_Bins), new Action<Bin>(this.detach_Bins));
			this._Leg = default(EntityRef<Leg>);
		}
		
		/// <summary>
		/// The database generates the key on insert and AutoSync.OnInsert reads it back into _Id
		/// after SubmitChanges; UpdateCheck.Never on every column here means no column is compared
		/// in the update's WHERE clause for concurrency.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Assigning the value already held returns at once, so no events fire and the
				// change tracker sees no edit; this pattern repeats in every column setter below.
				if ((this._Id != value))
				{
					// PropertyChanging must come before the field write so a listener can still
					// read the old value; swapping the two lines would hand it the new one.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a plain bool, so a new object starts false and false is what is
		/// saved unless set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowCashValuesOnTicket", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ShowCashValuesOnTicket
		{
			get
			{
				return this._ShowCashValuesOnTicket;
			}
			set
			{
				if ((this._ShowCashValuesOnTicket != value))
				{
					this.SendPropertyChanging();
					this._ShowCashValuesOnTicket = value;
					this.SendPropertyChanged("ShowCashValuesOnTicket");
				}
			}
		}
		
		/// <summary>
		/// Nullable foreign key to Zone; null means no zone, and the comparison below treats null
		/// and a number as different values.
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
				// Lifted comparison on Nullable<int>: null to null counts as equal, null to 5 as
				// changed, so only a real change reaches the checks below.
				if ((this._ZoneId != value))
				{
					// Once the Zone reference has been loaded or assigned, the key must follow
					// that object; with Zone holding Id 7, setting ZoneId to 7 does nothing, but
					// setting it to 8 reaches the throw below.
					if (this._Zone.HasLoadedOrAssignedValue)
					{
						// Throws before any event is raised or any field written, so the object is
						// left as it was.
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ZoneId = value;
					this.SendPropertyChanged("ZoneId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCMargin", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RMCMargin
		{
			get
			{
				return this._RMCMargin;
			}
			set
			{
				if ((this._RMCMargin != value))
				{
					this.SendPropertyChanging();
					this._RMCMargin = value;
					this.SendPropertyChanged("RMCMargin");
				}
			}
		}
		
		/// <summary>
		/// Non-nullable bit, so a new Address starts inactive until Active is set to true.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Active", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Active
		{
			get
			{
				return this._Active;
			}
			set
			{
				if ((this._Active != value))
				{
					this.SendPropertyChanging();
					this._Active = value;
					this.SendPropertyChanged("Active");
				}
			}
		}
		
		/// <summary>
		/// Stored as NVarChar(MAX), so null and any length of text are allowed and no length check
		/// happens here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressNo
		{
			get
			{
				return this._AddressNo;
			}
			set
			{
				// String != compares contents, not references, so assigning an equal string held
				// in another instance raises no events.
				if ((this._AddressNo != value))
				{
					this.SendPropertyChanging();
					this._AddressNo = value;
					this.SendPropertyChanged("AddressNo");
				}
			}
		}
		
		/// <summary>
		/// Follows the same rule as ZoneId: it can be changed directly only while the
		/// AddressReportGroup reference has not been loaded or assigned.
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
					// Checked before raising PropertyChanging, so a rejected change leaves no
					// pending change behind.
					if (this._AddressReportGroup.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressReportGroupId = value;
					this.SendPropertyChanged("AddressReportGroupId");
				}
			}
		}
		
		/// <summary>
		/// Nullable key for AddressType, guarded by the loaded or assigned state of _AddressType.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressTypeId
		{
			get
			{
				return this._AddressTypeId;
			}
			set
			{
				if ((this._AddressTypeId != value))
				{
					if (this._AddressType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressTypeId = value;
					this.SendPropertyChanged("AddressTypeId");
				}
			}
		}
		
		/// <summary>
		/// Nullable key for AreaCode; the AreaCode property writes _AreaCodeId directly and so
		/// bypasses the check in this setter.
		/// </summary>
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
		/// No EntityRef is paired with this key in this class, so the setter has no
		/// loaded-reference check and any value, including null, is accepted.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Assisted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Assisted
		{
			get
			{
				return this._Assisted;
			}
			set
			{
				if ((this._Assisted != value))
				{
					this.SendPropertyChanging();
					this._Assisted = value;
					this.SendPropertyChanged("Assisted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CongestionCharge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CongestionCharge
		{
			get
			{
				return this._CongestionCharge;
			}
			set
			{
				if ((this._CongestionCharge != value))
				{
					this.SendPropertyChanging();
					this._CongestionCharge = value;
					this.SendPropertyChanged("CongestionCharge");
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
		/// Must hold a value the SQL DateTime type accepts before the row is inserted, since the
		/// column is NOT NULL and the default DateTime.MinValue is out of its range.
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
		/// Plain text column with no link to any user table here; any string or null is stored as
		/// given.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DefaultOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DefaultOrderNo
		{
			get
			{
				return this._DefaultOrderNo;
			}
			set
			{
				if ((this._DefaultOrderNo != value))
				{
					this.SendPropertyChanging();
					this._DefaultOrderNo = value;
					this.SendPropertyChanged("DefaultOrderNo");
				}
			}
		}
		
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
		/// Nullable money value kept at two decimal places by its Decimal(18,2) column; null and 0
		/// are distinct, and moving between them counts as a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareCharge", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> DutyOfCareCharge
		{
			get
			{
				return this._DutyOfCareCharge;
			}
			set
			{
				// Lifted decimal comparison compares numbers, so 5.0 and 5.00 count as equal and
				// raise nothing.
				if ((this._DutyOfCareCharge != value))
				{
					this.SendPropertyChanging();
					this._DutyOfCareCharge = value;
					this.SendPropertyChanged("DutyOfCareCharge");
				}
			}
		}
		
		/// <summary>
		/// Stored as Int even though a charge amount sits beside it; the setter places no limit on
		/// its range.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareChargeRecurring", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DutyOfCareChargeRecurring
		{
			get
			{
				return this._DutyOfCareChargeRecurring;
			}
			set
			{
				if ((this._DutyOfCareChargeRecurring != value))
				{
					this.SendPropertyChanging();
					this._DutyOfCareChargeRecurring = value;
					this.SendPropertyChanged("DutyOfCareChargeRecurring");
				}
			}
		}
		
		/// <summary>
		/// Nullable date, so null is allowed, and any value set must still fit the SQL DateTime
		/// range on save.
		/// </summary>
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
		
		/// <summary>
		/// Whole-number Int column, so any fractional part must be dropped by the caller before
		/// assignment.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareMonthyPrice", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DutyOfCareMonthyPrice
		{
			get
			{
				return this._DutyOfCareMonthyPrice;
			}
			set
			{
				if ((this._DutyOfCareMonthyPrice != value))
				{
					this.SendPropertyChanging();
					this._DutyOfCareMonthyPrice = value;
					this.SendPropertyChanged("DutyOfCareMonthyPrice");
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
		
		/// <summary>
		/// Non-nullable bit, so a new object starts false.
		/// </summary>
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
		
		/// <summary>
		/// Nullable DateTime column; this class applies no rule linking it to Active, Live or
		/// Deleted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExpiresOn", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ExpiresOn
		{
			get
			{
				return this._ExpiresOn;
			}
			set
			{
				if ((this._ExpiresOn != value))
				{
					this.SendPropertyChanging();
					this._ExpiresOn = value;
					this.SendPropertyChanged("ExpiresOn");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalReference1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalReference1
		{
			get
			{
				return this._ExternalReference1;
			}
			set
			{
				if ((this._ExternalReference1 != value))
				{
					this.SendPropertyChanging();
					this._ExternalReference1 = value;
					this.SendPropertyChanged("ExternalReference1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalReference2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalReference2
		{
			get
			{
				return this._ExternalReference2;
			}
			set
			{
				if ((this._ExternalReference2 != value))
				{
					this.SendPropertyChanging();
					this._ExternalReference2 = value;
					this.SendPropertyChanged("ExternalReference2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalReference3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalReference3
		{
			get
			{
				return this._ExternalReference3;
			}
			set
			{
				if ((this._ExternalReference3 != value))
				{
					this.SendPropertyChanging();
					this._ExternalReference3 = value;
					this.SendPropertyChanged("ExternalReference3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalReference4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalReference4
		{
			get
			{
				return this._ExternalReference4;
			}
			set
			{
				if ((this._ExternalReference4 != value))
				{
					this.SendPropertyChanging();
					this._ExternalReference4 = value;
					this.SendPropertyChanged("ExternalReference4");
				}
			}
		}
		
		/// <summary>
		/// Key for the FromAddressAccessTime reference; blocked once that reference is loaded or
		/// assigned, like the other foreign keys.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromAddressAccessTimeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> FromAddressAccessTimeId
		{
			get
			{
				return this._FromAddressAccessTimeId;
			}
			set
			{
				if ((this._FromAddressAccessTimeId != value))
				{
					if (this._FromAddressAccessTime.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._FromAddressAccessTimeId = value;
					this.SendPropertyChanged("FromAddressAccessTimeId");
				}
			}
		}
		
		/// <summary>
		/// Kept as its own column; nothing in this class rebuilds it from Line1, Line2, Line3, Town
		/// or Postcode when those change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FullAddressString", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FullAddressString
		{
			get
			{
				return this._FullAddressString;
			}
			set
			{
				if ((this._FullAddressString != value))
				{
					this.SendPropertyChanging();
					this._FullAddressString = value;
					this.SendPropertyChanged("FullAddressString");
				}
			}
		}
		
		/// <summary>
		/// Key for GroupingLevel1Sub, guarded by the same loaded-reference rule as ZoneId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupingLevel1SubId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> GroupingLevel1SubId
		{
			get
			{
				return this._GroupingLevel1SubId;
			}
			set
			{
				if ((this._GroupingLevel1SubId != value))
				{
					if (this._GroupingLevel1Sub.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._GroupingLevel1SubId = value;
					this.SendPropertyChanged("GroupingLevel1SubId");
				}
			}
		}
		
		/// <summary>
		/// Has no paired reference property in this class, so it can be changed freely at any time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceCategoryId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> InvoiceCategoryId
		{
			get
			{
				return this._InvoiceCategoryId;
			}
			set
			{
				if ((this._InvoiceCategoryId != value))
				{
					this.SendPropertyChanging();
					this._InvoiceCategoryId = value;
					this.SendPropertyChanged("InvoiceCategoryId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceComment", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceComment
		{
			get
			{
				return this._InvoiceComment;
			}
			set
			{
				if ((this._InvoiceComment != value))
				{
					this.SendPropertyChanging();
					this._InvoiceComment = value;
					this.SendPropertyChanged("InvoiceComment");
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL, so a new object holds 0 until set; unlike InvoiceGroupLevel2 and
		/// InvoiceGroupLevel3, which are bits.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceGroupLevel1", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int InvoiceGroupLevel1
		{
			get
			{
				return this._InvoiceGroupLevel1;
			}
			set
			{
				if ((this._InvoiceGroupLevel1 != value))
				{
					this.SendPropertyChanging();
					this._InvoiceGroupLevel1 = value;
					this.SendPropertyChanged("InvoiceGroupLevel1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceGroupLevel2", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool InvoiceGroupLevel2
		{
			get
			{
				return this._InvoiceGroupLevel2;
			}
			set
			{
				if ((this._InvoiceGroupLevel2 != value))
				{
					this.SendPropertyChanging();
					this._InvoiceGroupLevel2 = value;
					this.SendPropertyChanged("InvoiceGroupLevel2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceGroupLevel3", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool InvoiceGroupLevel3
		{
			get
			{
				return this._InvoiceGroupLevel3;
			}
			set
			{
				if ((this._InvoiceGroupLevel3 != value))
				{
					this.SendPropertyChanging();
					this._InvoiceGroupLevel3 = value;
					this.SendPropertyChanged("InvoiceGroupLevel3");
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL with no range check in the setter; every int value is accepted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceOutputGrouping", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int InvoiceOutputGrouping
		{
			get
			{
				return this._InvoiceOutputGrouping;
			}
			set
			{
				if ((this._InvoiceOutputGrouping != value))
				{
					this.SendPropertyChanging();
					this._InvoiceOutputGrouping = value;
					this.SendPropertyChanged("InvoiceOutputGrouping");
				}
			}
		}
		
		/// <summary>
		/// The nullable counterpart of InvoiceOutputGrouping, so null here is a distinct value from
		/// 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceOutputGroupingTrade", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> InvoiceOutputGroupingTrade
		{
			get
			{
				return this._InvoiceOutputGroupingTrade;
			}
			set
			{
				if ((this._InvoiceOutputGroupingTrade != value))
				{
					this.SendPropertyChanging();
					this._InvoiceOutputGroupingTrade = value;
					this.SendPropertyChanged("InvoiceOutputGroupingTrade");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceTerms", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceTerms
		{
			get
			{
				return this._InvoiceTerms;
			}
			set
			{
				if ((this._InvoiceTerms != value))
				{
					this.SendPropertyChanging();
					this._InvoiceTerms = value;
					this.SendPropertyChanged("InvoiceTerms");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceTradeGroupLevel1", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int InvoiceTradeGroupLevel1
		{
			get
			{
				return this._InvoiceTradeGroupLevel1;
			}
			set
			{
				if ((this._InvoiceTradeGroupLevel1 != value))
				{
					this.SendPropertyChanging();
					this._InvoiceTradeGroupLevel1 = value;
					this.SendPropertyChanged("InvoiceTradeGroupLevel1");
				}
			}
		}
		
		/// <summary>
		/// Despite its name this is a text column, not a bit like OrderRefRequired.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobRefRequired", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string JobRefRequired
		{
			get
			{
				return this._JobRefRequired;
			}
			set
			{
				if ((this._JobRefRequired != value))
				{
					this.SendPropertyChanging();
					this._JobRefRequired = value;
					this.SendPropertyChanged("JobRefRequired");
				}
			}
		}
		
		/// <summary>
		/// The setter does not stamp the time itself; callers must assign it, and the value must
		/// fit the SQL DateTime range.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime LastModified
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
		/// Plain text with no link to a user record in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedUser
		{
			get
			{
				return this._LastModifiedUser;
			}
			set
			{
				if ((this._LastModifiedUser != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedUser = value;
					this.SendPropertyChanged("LastModifiedUser");
				}
			}
		}
		
		/// <summary>
		/// Two decimal places in the mapped column, so a latitude given to more places loses
		/// precision once saved and reloaded.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Line1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Line1
		{
			get
			{
				return this._Line1;
			}
			set
			{
				if ((this._Line1 != value))
				{
					this.SendPropertyChanging();
					this._Line1 = value;
					this.SendPropertyChanged("Line1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Line2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Line2
		{
			get
			{
				return this._Line2;
			}
			set
			{
				if ((this._Line2 != value))
				{
					this.SendPropertyChanging();
					this._Line2 = value;
					this.SendPropertyChanged("Line2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Line3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Line3
		{
			get
			{
				return this._Line3;
			}
			set
			{
				if ((this._Line3 != value))
				{
					this.SendPropertyChanging();
					this._Line3 = value;
					this.SendPropertyChanged("Line3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Live", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Live
		{
			get
			{
				return this._Live;
			}
			set
			{
				if ((this._Live != value))
				{
					this.SendPropertyChanging();
					this._Live = value;
					this.SendPropertyChanged("Live");
				}
			}
		}
		
		/// <summary>
		/// Nullable Int, so null and 0 are distinct states that both pass through unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadSize", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LoadSize
		{
			get
			{
				return this._LoadSize;
			}
			set
			{
				if ((this._LoadSize != value))
				{
					this.SendPropertyChanging();
					this._LoadSize = value;
					this.SendPropertyChanged("LoadSize");
				}
			}
		}
		
		/// <summary>
		/// Same Decimal(18,2) mapping as Latitude, with two digits kept after the point.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalAccountCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NominalAccountCode
		{
			get
			{
				return this._NominalAccountCode;
			}
			set
			{
				if ((this._NominalAccountCode != value))
				{
					this.SendPropertyChanging();
					this._NominalAccountCode = value;
					this.SendPropertyChanged("NominalAccountCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalCostCentreCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NominalCostCentreCode
		{
			get
			{
				return this._NominalCostCentreCode;
			}
			set
			{
				if ((this._NominalCostCentreCode != value))
				{
					this.SendPropertyChanging();
					this._NominalCostCentreCode = value;
					this.SendPropertyChanged("NominalCostCentreCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalDepartmentCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NominalDepartmentCode
		{
			get
			{
				return this._NominalDepartmentCode;
			}
			set
			{
				if ((this._NominalDepartmentCode != value))
				{
					this.SendPropertyChanging();
					this._NominalDepartmentCode = value;
					this.SendPropertyChanged("NominalDepartmentCode");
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
		
		/// <summary>
		/// Non-nullable bit, starting false on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnStop", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool OnStop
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderNoJobUnique", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool OrderNoJobUnique
		{
			get
			{
				return this._OrderNoJobUnique;
			}
			set
			{
				if ((this._OrderNoJobUnique != value))
				{
					this.SendPropertyChanging();
					this._OrderNoJobUnique = value;
					this.SendPropertyChanged("OrderNoJobUnique");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderRefRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool OrderRefRequired
		{
			get
			{
				return this._OrderRefRequired;
			}
			set
			{
				if ((this._OrderRefRequired != value))
				{
					this.SendPropertyChanging();
					this._OrderRefRequired = value;
					this.SendPropertyChanged("OrderRefRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalCreated", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PortalCreated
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
		/// BigInt column, hence long rather than int; it has no association in this class.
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
		/// Nullable bit, so this column has three states: true, false and null, unlike the NOT NULL
		/// bit columns elsewhere here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Postal", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Postal
		{
			get
			{
				return this._Postal;
			}
			set
			{
				// Lifted bool comparison: moving from null to false counts as a change and raises
				// both events.
				if ((this._Postal != value))
				{
					this.SendPropertyChanging();
					this._Postal = value;
					this.SendPropertyChanged("Postal");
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
		
		/// <summary>
		/// Nullable Int with no range or ordering rule applied here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Priority", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Priority
		{
			get
			{
				return this._Priority;
			}
			set
			{
				if ((this._Priority != value))
				{
					this.SendPropertyChanging();
					this._Priority = value;
					this.SendPropertyChanged("Priority");
				}
			}
		}
		
		/// <summary>
		/// Key for SalesRep; once SalesRep is loaded or assigned, change it through SalesRep
		/// instead or this setter throws.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShortName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ShortName
		{
			get
			{
				return this._ShortName;
			}
			set
			{
				if ((this._ShortName != value))
				{
					this.SendPropertyChanging();
					this._ShortName = value;
					this.SendPropertyChanged("ShortName");
				}
			}
		}
		
		/// <summary>
		/// Key for SicCode, with the same guard against changing the key beneath a loaded
		/// reference.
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
		/// Key for the ToAddressAccessTime reference, which points at the same AddressAccessTime
		/// table as FromAddressAccessTimeId but through a separate association.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToAddressAccessTimeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ToAddressAccessTimeId
		{
			get
			{
				return this._ToAddressAccessTimeId;
			}
			set
			{
				if ((this._ToAddressAccessTimeId != value))
				{
					if (this._ToAddressAccessTime.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ToAddressAccessTimeId = value;
					this.SendPropertyChanged("ToAddressAccessTimeId");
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
		/// BigInt column, held as long; no association.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UPRN", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> UPRN
		{
			get
			{
				return this._UPRN;
			}
			set
			{
				if ((this._UPRN != value))
				{
					this.SendPropertyChanging();
					this._UPRN = value;
					this.SendPropertyChanged("UPRN");
				}
			}
		}
		
		/// <summary>
		/// Int column, held as int; no association.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_USRN", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> USRN
		{
			get
			{
				return this._USRN;
			}
			set
			{
				if ((this._USRN != value))
				{
					this.SendPropertyChanging();
					this._USRN = value;
					this.SendPropertyChanged("USRN");
				}
			}
		}
		
		/// <summary>
		/// Key for VATCode, guarded by _VATCode's loaded or assigned state.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VATCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VATCodeId
		{
			get
			{
				return this._VATCodeId;
			}
			set
			{
				if ((this._VATCodeId != value))
				{
					if (this._VATCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VATCodeId = value;
					this.SendPropertyChanged("VATCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteAnalyserRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool WasteAnalyserRequired
		{
			get
			{
				return this._WasteAnalyserRequired;
			}
			set
			{
				if ((this._WasteAnalyserRequired != value))
				{
					this.SendPropertyChanging();
					this._WasteAnalyserRequired = value;
					this.SendPropertyChanged("WasteAnalyserRequired");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address1
		{
			get
			{
				return this._Address1;
			}
			set
			{
				if ((this._Address1 != value))
				{
					this.SendPropertyChanging();
					this._Address1 = value;
					this.SendPropertyChanged("Address1");
				}
			}
		}
		
		/// <summary>
		/// Nullable Int stored as given; this class does not itself build consignment numbers from
		/// it or from the prefix and postfix.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConsignmentNoIncrementValue", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ConsignmentNoIncrementValue
		{
			get
			{
				return this._ConsignmentNoIncrementValue;
			}
			set
			{
				if ((this._ConsignmentNoIncrementValue != value))
				{
					this.SendPropertyChanging();
					this._ConsignmentNoIncrementValue = value;
					this.SendPropertyChanged("ConsignmentNoIncrementValue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConsignmentNoPostfix", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ConsignmentNoPostfix
		{
			get
			{
				return this._ConsignmentNoPostfix;
			}
			set
			{
				if ((this._ConsignmentNoPostfix != value))
				{
					this.SendPropertyChanging();
					this._ConsignmentNoPostfix = value;
					this.SendPropertyChanged("ConsignmentNoPostfix");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConsignmentNoPrefix", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ConsignmentNoPrefix
		{
			get
			{
				return this._ConsignmentNoPrefix;
			}
			set
			{
				if ((this._ConsignmentNoPrefix != value))
				{
					this.SendPropertyChanging();
					this._ConsignmentNoPrefix = value;
					this.SendPropertyChanged("ConsignmentNoPrefix");
				}
			}
		}
		
		/// <summary>
		/// No paired reference here, so this key can be changed freely.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentTypeOutDefaultId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PaymentTypeOutDefaultId
		{
			get
			{
				return this._PaymentTypeOutDefaultId;
			}
			set
			{
				if ((this._PaymentTypeOutDefaultId != value))
				{
					this.SendPropertyChanging();
					this._PaymentTypeOutDefaultId = value;
					this.SendPropertyChanged("PaymentTypeOutDefaultId");
				}
			}
		}
		
		/// <summary>
		/// Non-nullable bit, false on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RestrictedOrderNo", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool RestrictedOrderNo
		{
			get
			{
				return this._RestrictedOrderNo;
			}
			set
			{
				if ((this._RestrictedOrderNo != value))
				{
					this.SendPropertyChanging();
					this._RestrictedOrderNo = value;
					this.SendPropertyChanged("RestrictedOrderNo");
				}
			}
		}
		
		/// <summary>
		/// Nullable two-decimal column; null and 0 are kept apart.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaitingTimeCharge", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WaitingTimeCharge
		{
			get
			{
				return this._WaitingTimeCharge;
			}
			set
			{
				if ((this._WaitingTimeCharge != value))
				{
					this.SendPropertyChanging();
					this._WaitingTimeCharge = value;
					this.SendPropertyChanged("WaitingTimeCharge");
				}
			}
		}
		
		/// <summary>
		/// Key for Leg; the last foreign key guarded by the loaded-reference rule.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LegId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LegId
		{
			get
			{
				return this._LegId;
			}
			set
			{
				if ((this._LegId != value))
				{
					if (this._Leg.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LegId = value;
					this.SendPropertyChanged("LegId");
				}
			}
		}
		
		/// <summary>
		/// One-to-many link: InvoiceItem rows whose AddressId equals this Id; the getter returns
		/// the same EntitySet instance every time.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_InvoiceItem", Storage="_InvoiceItems", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<InvoiceItem> InvoiceItems
		{
			get
			{
				return this._InvoiceItems;
			}
			set
			{
				// Assign replaces the set's contents with the given items rather than swapping the
				// field, so the callbacks stay attached and detach runs for removed items and
				// attach for added ones.
				this._InvoiceItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Permit", Storage="_Permits", ThisKey="Id", OtherKey="AddressId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_EmailRule", Storage="_EmailRules", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<EmailRule> EmailRules
		{
			get
			{
				return this._EmailRules;
			}
			set
			{
				this._EmailRules.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_AddressHaulageRate", Storage="_AddressHaulageRates", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<AddressHaulageRate> AddressHaulageRates
		{
			get
			{
				return this._AddressHaulageRates;
			}
			set
			{
				this._AddressHaulageRates.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_TradeSingleCharge", Storage="_TradeSingleCharges", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<TradeSingleCharge> TradeSingleCharges
		{
			get
			{
				return this._TradeSingleCharges;
			}
			set
			{
				this._TradeSingleCharges.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Price", Storage="_Prices", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<Price> Prices
		{
			get
			{
				return this._Prices;
			}
			set
			{
				this._Prices.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_TradeContract", Storage="_TradeContracts", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<TradeContract> TradeContracts
		{
			get
			{
				return this._TradeContracts;
			}
			set
			{
				this._TradeContracts.Assign(value);
			}
		}
		
		/// <summary>
		/// Joins on the same AddressId column as TradeContracts, yet lives in its own set, and its
		/// callbacks work through TradeContract.Address1.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_TradeContract1", Storage="_TradeContracts1", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<TradeContract> TradeContracts1
		{
			get
			{
				return this._TradeContracts1;
			}
			set
			{
				this._TradeContracts1.Assign(value);
			}
		}
		
		/// <summary>
		/// The only collection here keyed by DeliveryAddressId on the child side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Quote", Storage="_Quotes", ThisKey="Id", OtherKey="DeliveryAddressId")]
		public EntitySet<Quote> Quotes
		{
			get
			{
				return this._Quotes;
			}
			set
			{
				this._Quotes.Assign(value);
			}
		}
		
		/// <summary>
		/// The only parent reference in this class that also updates the parent's own collection,
		/// removing from the old zone's Addresses and adding to the new one's.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_Address", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
		public Zone Zone
		{
			get
			{
				return this._Zone.Entity;
			}
			set
			{
				// The old entity is captured first because _Zone.Entity is overwritten below and
				// the old zone's collection must still be reached.
				Zone previousValue = this._Zone.Entity;
				// Also runs when the reference was never loaded or assigned, so assigning null to
				// a fresh Address still marks Zone as assigned and clears ZoneId.
				if (((previousValue != value) 
							|| (this._Zone.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before the Remove call, so if Remove leads back into this setter
						// with null, that call sees nothing left to change and returns.
						this._Zone.Entity = null;
						// Takes this address out of the old zone's Addresses collection so the two
						// sides keep agreeing.
						previousValue.Addresses.Remove(this);
					}
					// Set before the Add below for the same re-entrancy reason: a nested
					// assignment of the same zone finds it already in place.
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.Addresses.Add(this);
						// Copies the zone's key into the field directly, bypassing the ZoneId
						// setter and its exception; a zone with Id 7 leaves ZoneId at 7, and an
						// unsaved zone gives its current Id.
						this._ZoneId = value.Id;
					}
					else
					{
						// A null zone clears the key, so the row is saved with a null ZoneId.
						this._ZoneId = default(System.Nullable<int>);
					}
					// Only the name Zone is announced, although ZoneId may have changed as well.
					this.SendPropertyChanged("Zone");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_AccountAddress", Storage="_AccountAddresses", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<AccountAddress> AccountAddresses
		{
			get
			{
				return this._AccountAddresses;
			}
			set
			{
				this._AccountAddresses.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Account", Storage="_Accounts", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<Account> Accounts
		{
			get
			{
				return this._Accounts;
			}
			set
			{
				this._Accounts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_AddressOutlet", Storage="_AddressOutlets", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<AddressOutlet> AddressOutlets
		{
			get
			{
				return this._AddressOutlets;
			}
			set
			{
				this._AddressOutlets.Assign(value);
			}
		}
		
		/// <summary>
		/// Compares and swaps only the entity; unlike Zone, it does not touch any collection on the
		/// AddressReportGroup side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressReportGroup_Address", Storage="_AddressReportGroup", ThisKey="AddressReportGroupId", OtherKey="Id", IsForeignKey=true)]
		public AddressReportGroup AddressReportGroup
		{
			get
			{
				return this._AddressReportGroup.Entity;
			}
			set
			{
				// Reading .Entity here can trigger a deferred load of the current group before the
				// comparison.
				if ((this._AddressReportGroup.Entity != value))
				{
					this.SendPropertyChanging();
					this._AddressReportGroup.Entity = value;
					if ((value != null))
					{
						// Writes the key field directly, so the ZoneId-style exception in the
						// AddressReportGroupId setter is never hit on this path.
						this._AddressReportGroupId = value.Id;
					}
					else
					{
						this._AddressReportGroupId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("AddressReportGroup");
				}
			}
		}
		
		/// <summary>
		/// Same pattern as AddressReportGroup: it swaps the entity and copies its Id, or clears the
		/// key on null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressType_Address", Storage="_AddressType", ThisKey="AddressTypeId", OtherKey="Id", IsForeignKey=true)]
		public AddressType AddressType
		{
			get
			{
				return this._AddressType.Entity;
			}
			set
			{
				if ((this._AddressType.Entity != value))
				{
					this.SendPropertyChanging();
					this._AddressType.Entity = value;
					if ((value != null))
					{
						this._AddressTypeId = value.Id;
					}
					else
					{
						this._AddressTypeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("AddressType");
				}
			}
		}
		
		/// <summary>
		/// Sets AreaCodeId from the assigned entity's Id or clears it on null, raising events only
		/// when the entity differs.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AreaCode_Address", Storage="_AreaCode", ThisKey="AreaCodeId", OtherKey="Id", IsForeignKey=true)]
		public AreaCode AreaCode
		{
			get
			{
				return this._AreaCode.Entity;
			}
			set
			{
				if ((this._AreaCode.Entity != value))
				{
					this.SendPropertyChanging();
					this._AreaCode.Entity = value;
					if ((value != null))
					{
						this._AreaCodeId = value.Id;
					}
					else
					{
						this._AreaCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("AreaCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Collection", Storage="_Collections", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<Collection> Collections
		{
			get
			{
				return this._Collections;
			}
			set
			{
				this._Collections.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Contact", Storage="_Contacts", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<Contact> Contacts
		{
			get
			{
				return this._Contacts;
			}
			set
			{
				this._Contacts.Assign(value);
			}
		}
		
		/// <summary>
		/// One of two associations to AddressAccessTime, told apart by its key
		/// FromAddressAccessTimeId and its distinct association name.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressAccessTime_Address_FromAddressAccessTime", Storage="_FromAddressAccessTime", ThisKey="FromAddressAccessTimeId", OtherKey="Id", IsForeignKey=true)]
		public AddressAccessTime FromAddressAccessTime
		{
			get
			{
				return this._FromAddressAccessTime.Entity;
			}
			set
			{
				if ((this._FromAddressAccessTime.Entity != value))
				{
					this.SendPropertyChanging();
					this._FromAddressAccessTime.Entity = value;
					if ((value != null))
					{
						this._FromAddressAccessTimeId = value.Id;
					}
					else
					{
						this._FromAddressAccessTimeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("FromAddressAccessTime");
				}
			}
		}
		
		/// <summary>
		/// Swaps the GroupingLevel1Sub entity and copies its Id into the key field.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="GroupingLevel1Sub_Address", Storage="_GroupingLevel1Sub", ThisKey="GroupingLevel1SubId", OtherKey="Id", IsForeignKey=true)]
		public GroupingLevel1Sub GroupingLevel1Sub
		{
			get
			{
				return this._GroupingLevel1Sub.Entity;
			}
			set
			{
				if ((this._GroupingLevel1Sub.Entity != value))
				{
					this.SendPropertyChanging();
					this._GroupingLevel1Sub.Entity = value;
					if ((value != null))
					{
						this._GroupingLevel1SubId = value.Id;
					}
					else
					{
						this._GroupingLevel1SubId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("GroupingLevel1Sub");
				}
			}
		}
		
		/// <summary>
		/// Assigning a SalesRep sets SalesRepId to its Id; assigning null sets SalesRepId to null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SalesRep_Address", Storage="_SalesRep", ThisKey="SalesRepId", OtherKey="Id", IsForeignKey=true)]
		public SalesRep SalesRep
		{
			get
			{
				return this._SalesRep.Entity;
			}
			set
			{
				if ((this._SalesRep.Entity != value))
				{
					this.SendPropertyChanging();
					this._SalesRep.Entity = value;
					if ((value != null))
					{
						this._SalesRepId = value.Id;
					}
					else
					{
						this._SalesRepId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("SalesRep");
				}
			}
		}
		
		/// <summary>
		/// Keeps SicCodeId in step with the assigned SicCode, or clears it on null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SicCode_Address", Storage="_SicCode", ThisKey="SicCodeId", OtherKey="Id", IsForeignKey=true)]
		public SicCode SicCode
		{
			get
			{
				return this._SicCode.Entity;
			}
			set
			{
				if ((this._SicCode.Entity != value))
				{
					this.SendPropertyChanging();
					this._SicCode.Entity = value;
					if ((value != null))
					{
						this._SicCodeId = value.Id;
					}
					else
					{
						this._SicCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("SicCode");
				}
			}
		}
		
		/// <summary>
		/// Association by AddressId like the others, but its set was built without callbacks, so
		/// Assign here only copies items in.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_SmartWasteProjectAddress", Storage="_SmartWasteProjectAddresses", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<SmartWasteProjectAddress> SmartWasteProjectAddresses
		{
			get
			{
				return this._SmartWasteProjectAddresses;
			}
			set
			{
				this._SmartWasteProjectAddresses.Assign(value);
			}
		}
		
		/// <summary>
		/// The second link to AddressAccessTime, keyed by ToAddressAccessTimeId and independent of
		/// FromAddressAccessTime.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressAccessTime_Address_ToAddressAccessTime", Storage="_ToAddressAccessTime", ThisKey="ToAddressAccessTimeId", OtherKey="Id", IsForeignKey=true)]
		public AddressAccessTime ToAddressAccessTime
		{
			get
			{
				return this._ToAddressAccessTime.Entity;
			}
			set
			{
				if ((this._ToAddressAccessTime.Entity != value))
				{
					this.SendPropertyChanging();
					this._ToAddressAccessTime.Entity = value;
					if ((value != null))
					{
						this._ToAddressAccessTimeId = value.Id;
					}
					else
					{
						this._ToAddressAccessTimeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("ToAddressAccessTime");
				}
			}
		}
		
		/// <summary>
		/// Keeps VATCodeId in step with the assigned VATCode, or clears it on null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_Address", Storage="_VATCode", ThisKey="VATCodeId", OtherKey="Id", IsForeignKey=true)]
		public VATCode VATCode
		{
			get
			{
				return this._VATCode.Entity;
			}
			set
			{
				if ((this._VATCode.Entity != value))
				{
					this.SendPropertyChanging();
					this._VATCode.Entity = value;
					if ((value != null))
					{
						this._VATCodeId = value.Id;
					}
					else
					{
						this._VATCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("VATCode");
				}
			}
		}
		
		/// <summary>
		/// Assign copies the items into the existing set, so attach_Bins and detach_Bins run for
		/// each item added or removed.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Bin", Storage="_Bins", ThisKey="Id", OtherKey="AddressId")]
		public EntitySet<Bin> Bins
		{
			get
			{
				return this._Bins;
			}
			set
			{
				this._Bins.Assign(value);
			}
		}
		
		/// <summary>
		/// Keeps LegId in step with the assigned Leg, or clears it on null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Leg_Address", Storage="_Leg", ThisKey="LegId", OtherKey="Id", IsForeignKey=true)]
		public Leg Leg
		{
			get
			{
				return this._Leg.Entity;
			}
			set
			{
				if ((this._Leg.Entity != value))
				{
					this.SendPropertyChanging();
					this._Leg.Entity = value;
					if ((value != null))
					{
						this._LegId = value.Id;
					}
					else
					{
						this._LegId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Leg");
				}
			}
		}
		
		/// <summary>
		/// Raised before a mapped value changes; LINQ to SQL change tracking subscribes here to
		/// learn that this entity is about to be edited.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a value has changed, carrying the property name, for data binding and other
		/// listeners.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called by every setter and by the attach and detach callbacks; protected virtual so a
		/// derived class can add behaviour.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Always passes the shared empty-name arguments, so handlers receive no property
				// name.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Receives the property's own name, or the reference name for parent links, from each
		/// setter after the field is written.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Allocates new arguments per call because, unlike PropertyChanging, the name
				// differs each time.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Run by _InvoiceItems when an item is added; signals a change on this address, then
		/// points the item's Address at this object.
		/// </summary>
		private void attach_InvoiceItems(InvoiceItem entity)
		{
			// Raised first so the change tracker treats this address as modified before the
			// child's reference changes.
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		/// <summary>
		/// Run when an item leaves the set; clearing the child's Address reference breaks the link
		/// from the child side.
		/// </summary>
		private void detach_InvoiceItems(InvoiceItem entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_EmailRules(EmailRule entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_EmailRules(EmailRule entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_AddressHaulageRates(AddressHaulageRate entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_AddressHaulageRates(AddressHaulageRate entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_TradeContracts(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_TradeContracts(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		/// <summary>
		/// Unlike the other attach callbacks, this one sets the child's Address1 reference,
		/// matching the second TradeContract collection.
		/// </summary>
		private void attach_TradeContracts1(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Address1 = this;
		}
		
		/// <summary>
		/// Clears Address1, not Address, on a TradeContract removed from TradeContracts1.
		/// </summary>
		private void detach_TradeContracts1(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Address1 = null;
		}
		
		/// <summary>
		/// Sets Quote.Address, the reference tied to DeliveryAddressId through the Quotes
		/// association.
		/// </summary>
		private void attach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_AccountAddresses(AccountAddress entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_AccountAddresses(AccountAddress entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_Accounts(Account entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_Accounts(Account entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_AddressOutlets(AddressOutlet entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_AddressOutlets(AddressOutlet entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_Contacts(Contact entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_Contacts(Contact entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		/// <summary>
		/// Last attach callback; like the rest, it signals PropertyChanging on this address before
		/// linking the Bin to it.
		/// </summary>
		private void attach_Bins(Bin entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		/// <summary>
		/// Clears the Bin's Address when it is removed from Bins, after signalling the change on
		/// this address.
		/// </summary>
		private void detach_Bins(Bin entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
	}
}
