/*
 * Maps one row of the dbo.TradeContract table to an object that LINQ to SQL can load, track and
 * save. Each column value sits in a private field behind a property whose setter raises
 * PropertyChanging and then PropertyChanged, but only when the value really differs, so a
 * DataContext sees every edit. Child rows are held in EntitySet collections whose attach and
 * detach callbacks set the child's TradeContract back-reference. Parent rows are held in EntityRef
 * fields whose setters keep both the foreign-key id and the parent's collection in step. Once a
 * reference has been loaded or assigned, the raw id setters throw, so from then on a key can only
 * change through the reference property.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;

namespace Zalronia.DataBase
{
	/// <summary>
	/// Entity class bound to dbo.TradeContract. Implementing both notification interfaces lets LINQ
	/// to SQL be told about a change before it happens, instead of keeping a copy of each loaded
	/// row to compare against on submit.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TradeContract")]
	public class TradeContract : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Allocated once and reused by every SendPropertyChanging call, so raising a changing
		/// notification allocates nothing. SendPropertyChanged, by contrast, builds new args that
		/// name the property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// Backing field for the identity key. It stays 0 on a new object until an insert is
		/// submitted and the database value is synced back.
		/// </summary>
		private int _Id;

		private Nullable<DateTime> _Created;

		private string _CreatedBy;

		private Nullable<int> _OrderNo;

		private string _ContractNo;

		private Nullable<int> _AccountId;

		private Nullable<int> _AddressId;

		private string _Contact;

		private string _Telephone;

		private string _Mobile;

		private string _Email;

		private bool _Live;

		private Nullable<DateTime> _StartDate;

		private Nullable<DateTime> _EndDate;

		private Nullable<DateTime> _InvoiceFrom;

		private Nullable<DateTime> _InvoiceTo;

		private Nullable<int> _InvoiceTypeId;

		private string _Cycle;

		private Nullable<long> _LastInvoiceNumber;

		private bool _DutyOfCareRequired;

		private Nullable<DateTime> _DutyOfCareDue;

		private Nullable<decimal> _DutyOfCareCharge;

		private bool _DutyOfCarePaymentRequired;

		private Nullable<DateTime> _DutyOfCarePaymentDue;

		private bool _DutyOfCareClientHandled;

		private string _DutyOfCareClientHandledRef;

		private Nullable<DateTime> _LastInvoiceDate;

		private bool _DirectDebit;

		private string _Source;

		private string _Notes;

		private string _CustomerOrderRef;

		private string _Status;

		private Nullable<int> _SalesRepId;

		private Nullable<int> _Duration;

		private bool _IgnoreContractAdvancer;

		private bool _EmailedFromContractAdvancer;

		private string _ManuelContractRef;

		private Nullable<DateTime> _RoundGenerateFrom;

		private Nullable<DateTime> _RoundGenerateTo;

		private string _ExternalReference1;

		private string _ExternalReference2;

		private string _ExternalReference3;

		private Nullable<DateTime> _LastModified;

		private string _LastModifiedBy;

		private bool _Deleted;

		private Nullable<int> _SupplierId;

		private bool _ClosureChargeApply;

		private bool _ClosureChargeApplied;

		private Nullable<int> _QuoteId;

		private bool _ReceiveEmail;

		private Nullable<decimal> _DutyOfCareChargeRecurring;

		private Nullable<int> _AlternativeBillingAddressId;

		private string _ThirdPartyContractNo;

		private bool _ExcludeFromSiteLevelDOC;

		private bool _PreventExtraLifts;

		private string _ImportReference;

		/// <summary>
		/// Child collections keyed on this row's Id. The constructor creates each one with attach
		/// and detach callbacks, so adding or removing a child also fixes that child's
		/// TradeContract reference.
		/// </summary>
		private EntitySet<Suspension> _Suspensions;

		private EntitySet<MailQue> _MailQues;

		private EntitySet<TradeContractItem> _TradeContractItems;

		private EntitySet<DutyofCare> _DutyofCares;

		private EntitySet<DutyOfCareItem> _DutyOfCareItems;

		/// <summary>
		/// Parent references. A default EntityRef holds no entity and reports
		/// HasLoadedOrAssignedValue as false; the foreign-key id setters and the association
		/// setters both test that flag.
		/// </summary>
		private EntityRef<Account> _Account;

		private EntityRef<Address> _Address;

		private EntityRef<Supplier> _Supplier;

		/// <summary>
		/// A second Account reference that uses the same AccountId column as _Account. Either one
		/// being loaded or assigned locks the AccountId setter.
		/// </summary>
		private EntityRef<Account> _Account1;

		private EntityRef<Address> _Address1;

		private EntityRef<SalesRep> _SalesRep;

		/// <summary>
		/// The constructor only wires up relationship holders; every column field keeps its CLR
		/// default (0, false or null) until it is set or loaded.
		/// </summary>
		public TradeContract()
		{
			// Each EntitySet gets this object's attach and detach methods as callbacks. That is
			// how a child added through, for example, Suspensions.Add ends up with its
			// TradeContract pointing back here.
			this._Suspensions = new EntitySet<Suspension>(new Action<Suspension>(this.attach_Suspensions), new Action<Suspension>(this.detach_Suspensions));
			this._MailQues = new EntitySet<MailQue>(new Action<MailQue>(this.attach_MailQues), new Action<MailQue>(this.detach_MailQues));
			this._TradeContractItems = new EntitySet<TradeContractItem>(new Action<TradeContractItem>(this.attach_TradeContractItems), new Action<TradeContractItem>(this.detach_TradeContractItems));
			this._DutyofCares = new EntitySet<DutyofCare>(new Action<DutyofCare>(this.attach_DutyofCares), new Action<DutyofCare>(this.detach_DutyofCares));
			this._DutyOfCareItems = new EntitySet<DutyOfCareItem>(new Action<DutyOfCareItem>(this.attach_DutyOfCareItems), new Action<DutyOfCareItem>(this.detach_DutyOfCareItems));
			// Explicitly resets each EntityRef to empty, so no parent counts as loaded or assigned
			// when the object is first built.
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._Supplier = default(EntityRef<Supplier>);
			this._Account1 = default(EntityRef<Account>);
			this._Address1 = default(EntityRef<Address>);
			this._SalesRep = default(EntityRef<SalesRep>);
		}

		/// <summary>
		/// Primary key filled by the database (IDENTITY). AutoSync.OnInsert reads the generated
		/// value back into _Id after the insert is submitted. UpdateCheck.Never, used on every
		/// column here, keeps the column out of the optimistic concurrency check when rows are
		/// updated or deleted.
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
				// Equality guard: assigning the current value raises no events, so the change
				// tracker does not see an edit.
				if ((this._Id != value))
				{
					// The changing notification must go out before the field is overwritten, so
					// that listeners still see the old value.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Nullable column. The != test on Nullable&lt;DateTime&gt; is lifted: null against null
		/// counts as equal, and null against a date counts as different, so clearing a set date
		/// does raise both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public Nullable<DateTime> Created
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string CreatedBy
		{
			get
			{
				return this._CreatedBy;
			}
			set
			{
				// String != compares contents, not references, so assigning an equal string held
				// in another instance raises nothing.
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderNo", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> OrderNo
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractNo", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string ContractNo
		{
			get
			{
				return this._ContractNo;
			}
			set
			{
				if ((this._ContractNo != value))
				{
					this.SendPropertyChanging();
					this._ContractNo = value;
					this.SendPropertyChanged("ContractNo");
				}
			}
		}
		
		/// <summary>
		/// Foreign key shared by the Account and Account1 associations.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				if ((this._AccountId != value))
				{
					// Once either parent reference holds an entity, writing the raw id here would
					// leave it pointing somewhere else, so the setter throws
					// ForeignKeyReferenceAlreadyHasValueException. After that point the key has to
					// be changed through Account or Account1.
					if (this._Account.HasLoadedOrAssignedValue || this._Account1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// The guard above runs only when the value really changes. Setting AccountId
					// to the same number never throws, even while a parent is loaded.
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		/// <summary>
		/// Foreign key shared by the Address and Address1 associations.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					// Same lock as AccountId: once Address or Address1 holds an entity, the key
					// can only move through one of those properties.
					if (this._Address.HasLoadedOrAssignedValue || this._Address1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Contact", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string Contact
		{
			get
			{
				return this._Contact;
			}
			set
			{
				if ((this._Contact != value))
				{
					this.SendPropertyChanging();
					this._Contact = value;
					this.SendPropertyChanged("Contact");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Telephone", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Telephone
		{
			get
			{
				return this._Telephone;
			}
			set
			{
				if ((this._Telephone != value))
				{
					this.SendPropertyChanging();
					this._Telephone = value;
					this.SendPropertyChanged("Telephone");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Mobile", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Mobile
		{
			get
			{
				return this._Mobile;
			}
			set
			{
				if ((this._Mobile != value))
				{
					this.SendPropertyChanging();
					this._Mobile = value;
					this.SendPropertyChanged("Mobile");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Email", DbType="NVarChar(300)", UpdateCheck=UpdateCheck.Never)]
		public string Email
		{
			get
			{
				return this._Email;
			}
			set
			{
				if ((this._Email != value))
				{
					this.SendPropertyChanging();
					this._Email = value;
					this.SendPropertyChanged("Email");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a plain bool, so this column has no null state, and a new object
		/// starts at false until it is set.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public Nullable<DateTime> StartDate
		{
			get
			{
				return this._StartDate;
			}
			set
			{
				if ((this._StartDate != value))
				{
					this.SendPropertyChanging();
					this._StartDate = value;
					this.SendPropertyChanged("StartDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public Nullable<DateTime> EndDate
		{
			get
			{
				return this._EndDate;
			}
			set
			{
				if ((this._EndDate != value))
				{
					this.SendPropertyChanging();
					this._EndDate = value;
					this.SendPropertyChanged("EndDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceFrom", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public Nullable<DateTime> InvoiceFrom
		{
			get
			{
				return this._InvoiceFrom;
			}
			set
			{
				if ((this._InvoiceFrom != value))
				{
					this.SendPropertyChanging();
					this._InvoiceFrom = value;
					this.SendPropertyChanged("InvoiceFrom");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceTo", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public Nullable<DateTime> InvoiceTo
		{
			get
			{
				return this._InvoiceTo;
			}
			set
			{
				if ((this._InvoiceTo != value))
				{
					this.SendPropertyChanging();
					this._InvoiceTo = value;
					this.SendPropertyChanged("InvoiceTo");
				}
			}
		}
		
		/// <summary>
		/// InvoiceTypeId has no association in this class, so nothing stops it from being set
		/// directly at any time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> InvoiceTypeId
		{
			get
			{
				return this._InvoiceTypeId;
			}
			set
			{
				if ((this._InvoiceTypeId != value))
				{
					this.SendPropertyChanging();
					this._InvoiceTypeId = value;
					this.SendPropertyChanged("InvoiceTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cycle", DbType="nvarchar(10)", UpdateCheck=UpdateCheck.Never)]
		public string Cycle
		{
			get
			{
				return this._Cycle;
			}
			set
			{
				if ((this._Cycle != value))
				{
					this.SendPropertyChanging();
					this._Cycle = value;
					this.SendPropertyChanged("Cycle");
				}
			}
		}
		
		/// <summary>
		/// BigInt column, hence Nullable&lt;long&gt; rather than Nullable&lt;int&gt;.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastInvoiceNumber", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public Nullable<long> LastInvoiceNumber
		{
			get
			{
				return this._LastInvoiceNumber;
			}
			set
			{
				if ((this._LastInvoiceNumber != value))
				{
					this.SendPropertyChanging();
					this._LastInvoiceNumber = value;
					this.SendPropertyChanged("LastInvoiceNumber");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareDue", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public Nullable<DateTime> DutyOfCareDue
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
		/// Decimal(18,2) column: the stored value keeps two digits after the decimal point, so a
		/// value such as 12.345 does not reach the table with all three places.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareCharge", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public Nullable<decimal> DutyOfCareCharge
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCarePaymentDue", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public Nullable<DateTime> DutyOfCarePaymentDue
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareClientHandled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool DutyOfCareClientHandled
		{
			get
			{
				return this._DutyOfCareClientHandled;
			}
			set
			{
				if ((this._DutyOfCareClientHandled != value))
				{
					this.SendPropertyChanging();
					this._DutyOfCareClientHandled = value;
					this.SendPropertyChanged("DutyOfCareClientHandled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareClientHandledRef", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string DutyOfCareClientHandledRef
		{
			get
			{
				return this._DutyOfCareClientHandledRef;
			}
			set
			{
				if ((this._DutyOfCareClientHandledRef != value))
				{
					this.SendPropertyChanging();
					this._DutyOfCareClientHandledRef = value;
					this.SendPropertyChanged("DutyOfCareClientHandledRef");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastInvoiceDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public Nullable<DateTime> LastInvoiceDate
		{
			get
			{
				return this._LastInvoiceDate;
			}
			set
			{
				if ((this._LastInvoiceDate != value))
				{
					this.SendPropertyChanging();
					this._LastInvoiceDate = value;
					this.SendPropertyChanged("LastInvoiceDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DirectDebit", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool DirectDebit
		{
			get
			{
				return this._DirectDebit;
			}
			set
			{
				if ((this._DirectDebit != value))
				{
					this.SendPropertyChanging();
					this._DirectDebit = value;
					this.SendPropertyChanged("DirectDebit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Source", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Source
		{
			get
			{
				return this._Source;
			}
			set
			{
				if ((this._Source != value))
				{
					this.SendPropertyChanging();
					this._Source = value;
					this.SendPropertyChanged("Source");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustomerOrderRef
		{
			get
			{
				return this._CustomerOrderRef;
			}
			set
			{
				if ((this._CustomerOrderRef != value))
				{
					this.SendPropertyChanging();
					this._CustomerOrderRef = value;
					this.SendPropertyChanged("CustomerOrderRef");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Status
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
		/// Foreign key for the SalesRep association.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SalesRepId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> SalesRepId
		{
			get
			{
				return this._SalesRepId;
			}
			set
			{
				if ((this._SalesRepId != value))
				{
					// Only one reference uses SalesRepId, so only _SalesRep is checked before the
					// raw key may change.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Duration", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> Duration
		{
			get
			{
				return this._Duration;
			}
			set
			{
				if ((this._Duration != value))
				{
					this.SendPropertyChanging();
					this._Duration = value;
					this.SendPropertyChanged("Duration");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IgnoreContractAdvancer", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IgnoreContractAdvancer
		{
			get
			{
				return this._IgnoreContractAdvancer;
			}
			set
			{
				if ((this._IgnoreContractAdvancer != value))
				{
					this.SendPropertyChanging();
					this._IgnoreContractAdvancer = value;
					this.SendPropertyChanged("IgnoreContractAdvancer");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailedFromContractAdvancer", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EmailedFromContractAdvancer
		{
			get
			{
				return this._EmailedFromContractAdvancer;
			}
			set
			{
				if ((this._EmailedFromContractAdvancer != value))
				{
					this.SendPropertyChanging();
					this._EmailedFromContractAdvancer = value;
					this.SendPropertyChanged("EmailedFromContractAdvancer");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ManuelContractRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ManuelContractRef
		{
			get
			{
				return this._ManuelContractRef;
			}
			set
			{
				if ((this._ManuelContractRef != value))
				{
					this.SendPropertyChanging();
					this._ManuelContractRef = value;
					this.SendPropertyChanged("ManuelContractRef");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundGenerateFrom", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public Nullable<DateTime> RoundGenerateFrom
		{
			get
			{
				return this._RoundGenerateFrom;
			}
			set
			{
				if ((this._RoundGenerateFrom != value))
				{
					this.SendPropertyChanging();
					this._RoundGenerateFrom = value;
					this.SendPropertyChanged("RoundGenerateFrom");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundGenerateTo", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public Nullable<DateTime> RoundGenerateTo
		{
			get
			{
				return this._RoundGenerateTo;
			}
			set
			{
				if ((this._RoundGenerateTo != value))
				{
					this.SendPropertyChanging();
					this._RoundGenerateTo = value;
					this.SendPropertyChanged("RoundGenerateTo");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public Nullable<DateTime> LastModified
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		/// Foreign key for the Supplier association.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> SupplierId
		{
			get
			{
				return this._SupplierId;
			}
			set
			{
				if ((this._SupplierId != value))
				{
					// Once Supplier holds an entity, the raw key is locked and changes go through
					// the Supplier property.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ClosureChargeApply", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool ClosureChargeApply
		{
			get
			{
				return this._ClosureChargeApply;
			}
			set
			{
				if ((this._ClosureChargeApply != value))
				{
					this.SendPropertyChanging();
					this._ClosureChargeApply = value;
					this.SendPropertyChanged("ClosureChargeApply");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ClosureChargeApplied", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool ClosureChargeApplied
		{
			get
			{
				return this._ClosureChargeApplied;
			}
			set
			{
				if ((this._ClosureChargeApplied != value))
				{
					this.SendPropertyChanging();
					this._ClosureChargeApplied = value;
					this.SendPropertyChanged("ClosureChargeApplied");
				}
			}
		}
		
		/// <summary>
		/// QuoteId has no association in this class, so it has no loaded-reference guard.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> QuoteId
		{
			get
			{
				return this._QuoteId;
			}
			set
			{
				if ((this._QuoteId != value))
				{
					this.SendPropertyChanging();
					this._QuoteId = value;
					this.SendPropertyChanged("QuoteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReceiveEmail", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool ReceiveEmail
		{
			get
			{
				return this._ReceiveEmail;
			}
			set
			{
				if ((this._ReceiveEmail != value))
				{
					this.SendPropertyChanging();
					this._ReceiveEmail = value;
					this.SendPropertyChanged("ReceiveEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareChargeRecurring", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public Nullable<decimal> DutyOfCareChargeRecurring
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
		/// AlternativeBillingAddressId is a plain column here with no reference property, so it is
		/// not tied to Address or Address1 and can be set freely.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AlternativeBillingAddressId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> AlternativeBillingAddressId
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyContractNo", DbType="nvarchar(300)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcludeFromSiteLevelDOC", DbType="bit default 1", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreventExtraLifts", UpdateCheck=UpdateCheck.Never)]
		public bool PreventExtraLifts
		{
			get
			{
				return this._PreventExtraLifts;
			}
			set
			{
				if ((this._PreventExtraLifts != value))
				{
					this.SendPropertyChanging();
					this._PreventExtraLifts = value;
					this.SendPropertyChanged("PreventExtraLifts");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImportReference", DbType="nvarchar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ImportReference
		{
			get
			{
				return this._ImportReference;
			}
			set
			{
				if ((this._ImportReference != value))
				{
					this.SendPropertyChanging();
					this._ImportReference = value;
					this.SendPropertyChanged("ImportReference");
				}
			}
		}
		
		/// <summary>
		/// One-to-many link: each Suspension whose TradeContractId equals this Id belongs to this
		/// set.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContract_Suspension", Storage="_Suspensions", ThisKey="Id", OtherKey="TradeContractId")]
		public EntitySet<Suspension> Suspensions
		{
			get
			{
				return this._Suspensions;
			}
			set
			{
				// Assign replaces the contents of the existing EntitySet instead of swapping the
				// field. The attach and detach callbacks from the constructor therefore still run
				// for the items that are added or removed.
				this._Suspensions.Assign(value);
			}
		}
		
		/// <summary>
		/// One-to-many link matched on MailQue.TradeContractId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContract_MailQue", Storage="_MailQues", ThisKey="Id", OtherKey="TradeContractId")]
		public EntitySet<MailQue> MailQues
		{
			get
			{
				return this._MailQues;
			}
			set
			{
				this._MailQues.Assign(value);
			}
		}
		
		/// <summary>
		/// Unlike Suspensions and MailQues, the child key column here is ContractId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContract_TradeContractItem", Storage="_TradeContractItems", ThisKey="Id", OtherKey="ContractId")]
		public EntitySet<TradeContractItem> TradeContractItems
		{
			get
			{
				return this._TradeContractItems;
			}
			set
			{
				this._TradeContractItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Child rows matched on ContractId; the setter also goes through Assign, so the callbacks
		/// keep back-references right.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContract_DutyofCare", Storage="_DutyofCares", ThisKey="Id", OtherKey="ContractId")]
		public EntitySet<DutyofCare> DutyofCares
		{
			get
			{
				return this._DutyofCares;
			}
			set
			{
				this._DutyofCares.Assign(value);
			}
		}
		
		/// <summary>
		/// Child rows matched on ContractId, wired the same way as the other collections.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContract_DutyOfCareItem", Storage="_DutyOfCareItems", ThisKey="Id", OtherKey="ContractId")]
		public EntitySet<DutyOfCareItem> DutyOfCareItems
		{
			get
			{
				return this._DutyOfCareItems;
			}
			set
			{
				this._DutyOfCareItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Parent side of the Account_TradeContract association. IsForeignKey marks AccountId on
		/// this row as the key that points at Account.Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_TradeContract", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				// Reads Entity before anything changes, so the old parent is known when this row
				// is taken out of its collection.
				Account previousValue = this._Account.Entity;
				// The second condition lets the very first assignment go through even when the
				// value equals what is already held (for example null onto an empty reference);
				// that assignment also marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					// Raised before any state changes, as in the column setters.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clears the reference before calling Remove, so this object no longer
						// points at previousValue while it is being removed from that parent's
						// collection.
						this._Account.Entity = null;
						previousValue.TradeContracts.Remove(this);
					}
					// The new parent is stored before it is added to, so at the moment of the Add
					// this object already refers to that parent.
					this._Account.Entity = value;
					if ((value != null))
					{
						// Keeps both sides in step: this row joins the new account's
						// TradeContracts collection, and the key is copied from it. Example:
						// assigning an Account whose Id is 7 sets _AccountId to 7.
						value.TradeContracts.Add(this);
						this._AccountId = value.Id;
					}
					else
					{
						// Clearing the reference also clears the key to null. The field is written
						// directly, so the guard in the AccountId setter does not apply.
						this._AccountId = default(Nullable<int>);
					}
					// Only the reference property is announced, even though AccountId changed as
					// well.
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		/// <summary>
		/// Parent side of Address_TradeContract, keyed by AddressId; it follows the same detach,
		/// assign, attach and key-copy order as Account.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_TradeContract", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				// The reference flag check lets a first assignment of null still count as
				// assigned.
				if (((previousValue != value) 
							|| (this._Address.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Address.Entity = null;
						previousValue.TradeContracts.Remove(this);
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						value.TradeContracts.Add(this);
						// Copies the new address's Id into the shared AddressId column, which
						// Address1 also uses.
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
		
		/// <summary>
		/// Parent side of Supplier_TradeContract, keyed by SupplierId; a null value clears
		/// SupplierId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_TradeContract", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.TradeContracts.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.TradeContracts.Add(this);
						// Example: a Supplier with Id 12 leaves SupplierId at 12, and this row is
						// added to that supplier's TradeContracts.
						this._SupplierId = value.Id;
					}
					else
					{
						this._SupplierId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		/// <summary>
		/// Second association over AccountId. It uses the account's TradeContracts1 collection
		/// rather than TradeContracts, so the two links are tracked apart on the Account side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_TradeContract1", Storage="_Account1", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account1
		{
			get
			{
				return this._Account1.Entity;
			}
			set
			{
				// Same steps as Account, but against _Account1 and TradeContracts1.
				Account previousValue = this._Account1.Entity;
				if (((previousValue != value) 
							|| (this._Account1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Account1.Entity = null;
						// Removes this row from the old account's TradeContracts1 only. Any
						// membership in that account's TradeContracts, made through the Account
						// property, is left as it was.
						previousValue.TradeContracts1.Remove(this);
					}
					this._Account1.Entity = value;
					if ((value != null))
					{
						value.TradeContracts1.Add(this);
						// Writes the same _AccountId that Account writes, so assigning Account1
						// also changes the key seen by the Account association.
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account1");
				}
			}
		}
		
		/// <summary>
		/// Second association over AddressId, with its membership kept in the address's
		/// TradeContracts1 collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_TradeContract1", Storage="_Address1", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address1
		{
			get
			{
				return this._Address1.Entity;
			}
			set
			{
				Address previousValue = this._Address1.Entity;
				if (((previousValue != value) 
							|| (this._Address1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Address1.Entity = null;
						// Only TradeContracts1 on the old address is touched; the Address
						// association's collection is separate.
						previousValue.TradeContracts1.Remove(this);
					}
					this._Address1.Entity = value;
					if ((value != null))
					{
						value.TradeContracts1.Add(this);
						// Shares the _AddressId field with Address, so the last of the two setters
						// to run decides the stored key.
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address1");
				}
			}
		}
		
		/// <summary>
		/// Parent side of SalesRep_TradeContract, keyed by SalesRepId, with the same step order as
		/// the other reference setters.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SalesRep_TradeContract", Storage="_SalesRep", ThisKey="SalesRepId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.TradeContracts.Remove(this);
					}
					this._SalesRep.Entity = value;
					if ((value != null))
					{
						value.TradeContracts.Add(this);
						// Example: a SalesRep with Id 3 gives SalesRepId 3, and this row joins
						// that rep's TradeContracts.
						this._SalesRepId = value.Id;
					}
					else
					{
						// Assigning null drops the rep and resets SalesRepId to null.
						this._SalesRepId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SalesRep");
				}
			}
		}
		
		/// <summary>
		/// Raised before a tracked value changes; the change tracker can subscribe here to learn
		/// that this object is about to be modified.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a value changes, carrying the property name. It suits data binding that
		/// needs to know which member moved.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// With no subscribers the call does nothing, so the entity still works when it is not
		/// attached to a DataContext.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called with the property name as a literal string. Renaming a property without updating
		/// that literal leaves listeners with a name that no longer exists.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new args object per call, because each one carries a different property name.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Attach callback for Suspensions. It runs when an entity is added to the set, and it
		/// announces a change on this row before pointing the child back at it.
		/// </summary>
		private void attach_Suspensions(Suspension entity)
		{
			this.SendPropertyChanging();
			// Sets the child's back-reference so both sides of the relationship agree.
			entity.TradeContract = this;
		}
		
		/// <summary>
		/// Detach callback: it runs when an entity is removed from Suspensions and clears that
		/// child's link to this row.
		/// </summary>
		private void detach_Suspensions(Suspension entity)
		{
			this.SendPropertyChanging();
			// Setting the back-reference to null leaves the child with no contract on the object
			// side.
			entity.TradeContract = null;
		}
		
		/// <summary>
		/// Attach callback for MailQues; same pattern of changing notice followed by
		/// back-reference.
		/// </summary>
		private void attach_MailQues(MailQue entity)
		{
			this.SendPropertyChanging();
			entity.TradeContract = this;
		}
		
		/// <summary>
		/// Detach callback for MailQues; it clears the removed entry's reference to this row.
		/// </summary>
		private void detach_MailQues(MailQue entity)
		{
			this.SendPropertyChanging();
			entity.TradeContract = null;
		}
		
		/// <summary>
		/// Attach callback for TradeContractItems, used by Add and by Assign in the
		/// TradeContractItems setter.
		/// </summary>
		private void attach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.TradeContract = this;
		}
		
		/// <summary>
		/// Detach callback for TradeContractItems; it runs on Remove and for items that Assign
		/// drops.
		/// </summary>
		private void detach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.TradeContract = null;
		}
		
		/// <summary>
		/// Attach callback for DutyofCares; it points the new child at this contract.
		/// </summary>
		private void attach_DutyofCares(DutyofCare entity)
		{
			this.SendPropertyChanging();
			entity.TradeContract = this;
		}
		
		/// <summary>
		/// Detach callback for DutyofCares; it clears the child's contract reference.
		/// </summary>
		private void detach_DutyofCares(DutyofCare entity)
		{
			this.SendPropertyChanging();
			entity.TradeContract = null;
		}
		
		/// <summary>
		/// Attach callback for DutyOfCareItems; the changing notice comes first, so tracking sees
		/// this row as touched.
		/// </summary>
		private void attach_DutyOfCareItems(DutyOfCareItem entity)
		{
			this.SendPropertyChanging();
			entity.TradeContract = this;
		}
		
		/// <summary>
		/// Detach callback for DutyOfCareItems; it clears the removed item's contract reference.
		/// </summary>
		private void detach_DutyOfCareItems(DutyOfCareItem entity)
		{
			this.SendPropertyChanging();
			entity.TradeContract = null;
		}
	}
}
