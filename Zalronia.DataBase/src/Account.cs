/*
 * Maps each row of dbo.Account onto an entity that LINQ to SQL can load, track and write back.
 * Every column is a private field behind a property whose setter does nothing when the value is
 * unchanged, and otherwise raises PropertyChanging, stores the value and raises PropertyChanged
 * with the property's name. Foreign-key columns are paired with an EntityRef: the id setter throws
 * once that reference is loaded or assigned, and the reference setter writes the id field itself.
 * Child tables are EntitySet collections whose attach and detach actions raise PropertyChanging on
 * the account, then set or clear the child's back-reference. Every column mapping uses
 * UpdateCheck.Never, so no original column value is compared when an update is written.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Account")]
	public partial class Account : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty property name serves every PropertyChanging call,
		/// so raising that event allocates nothing. Listeners learn only that some property of this
		/// account is about to change, not which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Primary key; zero on a newly constructed Account until the database assigns it on insert
		/// (see the Id mapping).
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// Outlets whose CustomerAccountId matches this account's Id, per the Outlets association;
		/// unlike the other child collections, this one is not keyed on AccountId.
		/// </summary>
		private EntitySet<Outlet> _Outlets;
		
		private EntitySet<ProductEstimatedWeight> _ProductEstimatedWeights;
		
		private EntitySet<Permit> _Permits;
		
		private EntitySet<EmailRule> _EmailRules;
		
		private EntitySet<TradeSingleCharge> _TradeSingleCharges;
		
		private EntitySet<Price> _Prices;
		
		private EntitySet<TradeContract> _TradeContracts;
		
		/// <summary>
		/// A second TradeContract collection on the same Id-to-AccountId keys as _TradeContracts;
		/// its attach and detach actions set the child's Account1 instead of its Account.
		/// </summary>
		private EntitySet<TradeContract> _TradeContracts1;
		
		private EntitySet<Quote> _Quotes;
		
		private EntitySet<Supplier> _Suppliers;
		
		private bool _AddressAreaRequired;
		
		private bool _ExcludeFromBanksmanWasteAnalysis;
		
		/// <summary>
		/// Raw key of the price group; kept in step with _PriceGroup by the PriceGroup setter,
		/// which writes this field directly.
		/// </summary>
		private System.Nullable<int> _PriceGroupId;
		
		/// <summary>
		/// Starts as default, which counts as neither loaded nor assigned; while it stays that way,
		/// PriceGroupId can be set freely.
		/// </summary>
		private EntityRef<PriceGroup> _PriceGroup;
		
		private EntitySet<AccountAddress> _AccountAddresses;
		
		private System.Nullable<int> _AccountManagerId;
		
		private EntityRef<AccountManager> _AccountManager;
		
		private string _AccountNo;
		
		private string _AccountNoAlternative;
		
		private string _AccountNoLedger;
		
		private System.Nullable<int> _AccountSegmentId;
		
		private EntityRef<AccountSegment> _AccountSegment;
		
		private bool _Active;
		
		private System.Nullable<int> _AddressId;
		
		private EntityRef<Address> _Address;
		
		private string _AdvancedWasteReportFormat;
		
		private System.Nullable<bool> _AttachImagesToInvoices;
		
		private bool _Broker;
		
		private bool _ByPassCreditLimitCheck;
		
		/// <summary>
		/// Nullable: null stores NULL in the DateTime column; the name is used as spelled.
		/// </summary>
		private System.Nullable<System.DateTime> _ByPassCreditLimitCheckExtention;
		
		private System.Nullable<int> _CasePriorityDefaultId;
		
		private bool _CashSalesAc;
		
		private System.Nullable<int> _CompanyId;
		
		private EntityRef<Company> _Company;
		
		private EntitySet<Contact> _Contacts;
		
		private bool _CreateInvoices;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _CreditControlId;
		
		private EntityRef<CreditControl> _CreditControl;
		
		private bool _CreditLimitCheckStopIfCommittedAboveCreditLimit;
		
		private bool _CreditLimitCheckWarnIfCommittedAboveCreditLimit;
		
		private System.Nullable<int> _CurrencyId;
		
		private EntityRef<Currency> _Currency;
		
		private bool _Deleted;
		
		private bool _DirectDebit;
		
		private bool _DisableTicketsOnInvoices;
		
		private bool _EmailInvoices;
		
		private string _ExternalReference1;
		
		private System.Nullable<Guid> _FinanceId;
		
		private System.Nullable<int> _ImagePortalLogoId;
		
		private bool _IncludeTransactionSchedule;
		
		private bool _Internal;
		
		/// <summary>
		/// NOT NULL int with no null state, so a new account holds 0 here unless set.
		/// </summary>
		private int _Invoice3rdPartyPostMethod;
		
		private System.Nullable<int> _Invoice3rdPartyXmlTemplateId;
		
		private string _InvoiceCategory;
		
		private System.Nullable<int> _InvoiceCategoryId;
		
		private string _InvoiceComment;
		
		private System.Nullable<int> _InvoiceGroupLevel1;
		
		private bool _InvoiceGroupLevel2;
		
		private bool _InvoiceGroupLevel3;
		
		private int _InvoiceMaxItems;
		
		private int _InvoiceOutputGrouping;
		
		private System.Nullable<int> _InvoiceOutputGroupingTrade;
		
		private bool _InvoicePostTo3rdParty;
		
		private System.Nullable<int> _InvoiceTermsId;
		
		private System.Nullable<int> _InvoiceTradeGroupLevel1;
		
		private bool _KeyCustomer;
		
		/// <summary>
		/// Non-nullable DateTime mapped to DateTime NOT NULL; a new account holds DateTime.MinValue
		/// here until it is set.
		/// </summary>
		private System.DateTime _LastModified;
		
		private string _LastModifiedUser;
		
		private string _Name;
		
		private bool _NoPost;
		
		private string _NominalAccountCode;
		
		private string _NominalCostCentreCode;
		
		private string _NominalDepartmentCode;
		
		private string _Notes;
		
		private bool _OnStop;
		
		private bool _PortalCreated;
		
		private bool _PortalEnableJobCreation;
		
		/// <summary>
		/// Held as long? because the column is BigInt.
		/// </summary>
		private System.Nullable<long> _PortalId;
		
		private bool _PrintInvoices;
		
		private System.Nullable<int> _SalesRepId;
		
		private EntityRef<SalesRep> _SalesRep;
		
		private System.Nullable<int> _SicCodeId;
		
		private EntityRef<SicCode> _SicCode;
		
		/// <summary>
		/// Built in the constructor without attach or detach actions, unlike the other collections.
		/// </summary>
		private EntitySet<SmartWasteUserAccount> _SmartWasteUserAccounts;
		
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private int _WebAccountInit;
		
		private bool _WebEnabled;
		
		private System.Nullable<int> _AccountTermId;
		
		private EntityRef<AccountTerm> _AccountTerm;
		
		private string _CarrierId;
		
		private System.Nullable<int> _CaseSLALookupId;
		
		private System.Nullable<int> _PaymentTypeOutDefaultId;
		
		private string _RestrictedInOutletIds;
		
		private bool _UnitChargeOverride;
		
		private bool _UnitColChargeableAccount;
		
		private bool _UnitColChargeableCash;
		
		private bool _UnitDelChargeableAccount;
		
		private bool _UnitDelChargeableCash;
		
		private bool _UnitExcChargeableAccount;
		
		private bool _UnitExcChargeableCash;
		
		private System.Nullable<System.DateTime> _WCIdExpiry;
		
		private bool _InvoiceIncludeOverride;
		
		private System.Nullable<int> _RMCMargin;
		
		private bool _UseIndustryStandardWeights;
		
		private bool _SendOneInvoicePerEmail;
		
		/// <summary>
		/// Builds every child collection with the attach and detach actions defined at the end of
		/// the class, and sets each single reference to default EntityRef. Scalar fields keep their
		/// CLR defaults: false for each bool, 0 for each int, null for every string and nullable
		/// field, and DateTime.MinValue for LastModified.
		/// </summary>
		public Account()
		{
			// Passing attach and detach actions makes the set call attach_Outlets on each outlet
			// added and detach_Outlets on each removed, which keeps the outlet's Account reference
			// in step with membership.
			this._Outlets = new EntitySet<Outlet>(new Action<Outlet>(this.attach_Outlets), new Action<Outlet>(this.detach_Outlets));
			this._ProductEstimatedWeights = new EntitySet<ProductEstimatedWeight>(new Action<ProductEstimatedWeight>(this.attach_ProductEstimatedWeights), new Action<ProductEstimatedWeight>(this.detach_ProductEstimatedWeights));
			this._Permits = new EntitySet<Permit>(new Action<Permit>(this.attach_Permits), new Action<Permit>(this.detach_Permits));
			this._EmailRules = new EntitySet<EmailRule>(new Action<EmailRule>(this.attach_EmailRules), new Action<EmailRule>(this.detach_EmailRules));
			this._TradeSingleCharges = new EntitySet<TradeSingleCharge>(new Action<TradeSingleCharge>(this.attach_TradeSingleCharges), new Action<TradeSingleCharge>(this.detach_TradeSingleCharges));
			this._Prices = new EntitySet<Price>(new Action<Price>(this.attach_Prices), new Action<Price>(this.detach_Prices));
			this._TradeContracts = new EntitySet<TradeContract>(new Action<TradeContract>(this.attach_TradeContracts), new Action<TradeContract>(this.detach_TradeContracts));
			// Same keys as _TradeContracts, but wired to the Account1 actions, so a contract added
			// here gets its Account1 set, not its Account.
			this._TradeContracts1 = new EntitySet<TradeContract>(new Action<TradeContract>(this.attach_TradeContracts1), new Action<TradeContract>(this.detach_TradeContracts1));
			this._Quotes = new EntitySet<Quote>(new Action<Quote>(this.attach_Quotes), new Action<Quote>(this.detach_Quotes));
			this._Suppliers = new EntitySet<Supplier>(new Action<Supplier>(this.attach_Suppliers), new Action<Supplier>(this.detach_Suppliers));
			// default(EntityRef) holds no entity and no deferred source; HasLoadedOrAssignedValue
			// stays false until the reference is read from a loaded row or assigned.
			this._PriceGroup = default(EntityRef<PriceGroup>);
			this._AccountAddresses = new EntitySet<AccountAddress>(new Action<AccountAddress>(this.attach_AccountAddresses), new Action<AccountAddress>(this.detach_AccountAddresses));
			this._AccountManager = default(EntityRef<AccountManager>);
			this._AccountSegment = default(EntityRef<AccountSegment>);
			this._Address = default(EntityRef<Address>);
			this._Company = default(EntityRef<Company>);
			this._Contacts = new EntitySet<Contact>(new Action<Contact>(this.attach_Contacts), new Action<Contact>(this.detach_Contacts));
			this._CreditControl = default(EntityRef<CreditControl>);
			this._Currency = default(EntityRef<Currency>);
			this._SalesRep = default(EntityRef<SalesRep>);
			this._SicCode = default(EntityRef<SicCode>);
			// No actions are passed, so adding or removing an item here raises nothing on this
			// account and sets nothing on the item.
			this._SmartWasteUserAccounts = new EntitySet<SmartWasteUserAccount>();
			this._Supplier = default(EntityRef<Supplier>);
			this._AccountTerm = default(EntityRef<AccountTerm>);
		}
		
		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert: the IDENTITY column produces the value and it is
		/// read back into _Id after the row is inserted. Every child association below uses Id as
		/// ThisKey.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			// Like every scalar setter in this class, it compares first, so assigning the current
			// value raises no events and does not mark the account as changed.
			set
			{
				if ((this._Id != value))
				{
					// PropertyChanging must come before the assignment: a tracker listening to it
					// copies the original values at that point, and raising it afterwards would
					// record the new value as the original.
					this.SendPropertyChanging();
					this._Id = value;
					// The name passed must match the property's name exactly; listeners use it to
					// tell which property changed.
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a plain bool, so a new account writes false unless this is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressAreaRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AddressAreaRequired
		{
			get
			{
				return this._AddressAreaRequired;
			}
			set
			{
				if ((this._AddressAreaRequired != value))
				{
					this.SendPropertyChanging();
					this._AddressAreaRequired = value;
					this.SendPropertyChanged("AddressAreaRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcludeFromBanksmanWasteAnalysis", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ExcludeFromBanksmanWasteAnalysis
		{
			get
			{
				return this._ExcludeFromBanksmanWasteAnalysis;
			}
			set
			{
				if ((this._ExcludeFromBanksmanWasteAnalysis != value))
				{
					this.SendPropertyChanging();
					this._ExcludeFromBanksmanWasteAnalysis = value;
					this.SendPropertyChanged("ExcludeFromBanksmanWasteAnalysis");
				}
			}
		}
		
		/// <summary>
		/// Nullable comparison: null to null counts as equal and raises nothing, while null to 0 or
		/// 0 to null counts as a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceGroupId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceGroupId
		{
			get
			{
				return this._PriceGroupId;
			}
			set
			{
				if ((this._PriceGroupId != value))
				{
					// Once _PriceGroup is loaded or assigned, a new id here would disagree with
					// the loaded entity, so the setter throws instead. Example: after reading
					// account.PriceGroup (Id 5), setting PriceGroupId = 6 throws
					// ForeignKeyReferenceAlreadyHasValueException, while assigning the group with
					// Id 6 to PriceGroup stores 6 in _PriceGroupId.
					if (this._PriceGroup.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// Reached only when no reference is held, so the raw id can change without a
					// matching entity; the reference is left unloaded.
					this.SendPropertyChanging();
					this._PriceGroupId = value;
					this.SendPropertyChanged("PriceGroupId");
				}
			}
		}
		
		/// <summary>
		/// Guarded the same way as PriceGroupId, against _AccountManager: once the manager
		/// reference is loaded or assigned, change it through AccountManager instead.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountManagerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountManagerId
		{
			get
			{
				return this._AccountManagerId;
			}
			set
			{
				if ((this._AccountManagerId != value))
				{
					if (this._AccountManager.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountManagerId = value;
					this.SendPropertyChanged("AccountManagerId");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX), so the mapping imposes no length. String != compares ordinally, so
		/// changing only the letter case counts as a change and raises both events.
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
		
		/// <summary>
		/// Separate column from AccountNo and AccountNoLedger; nothing in this class copies one
		/// into another or keeps them unique.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountNoAlternative", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountNoAlternative
		{
			get
			{
				return this._AccountNoAlternative;
			}
			set
			{
				if ((this._AccountNoAlternative != value))
				{
					this.SendPropertyChanging();
					this._AccountNoAlternative = value;
					this.SendPropertyChanged("AccountNoAlternative");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountNoLedger", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountNoLedger
		{
			get
			{
				return this._AccountNoLedger;
			}
			set
			{
				if ((this._AccountNoLedger != value))
				{
					this.SendPropertyChanging();
					this._AccountNoLedger = value;
					this.SendPropertyChanged("AccountNoLedger");
				}
			}
		}
		
		/// <summary>
		/// Throws ForeignKeyReferenceAlreadyHasValueException once AccountSegment has been loaded
		/// or assigned; set AccountSegment to move it after that.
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
					if (this._AccountSegment.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountSegmentId = value;
					this.SendPropertyChanged("AccountSegmentId");
				}
			}
		}
		
		/// <summary>
		/// Active and Deleted are separate NOT NULL bits; nothing here keeps them consistent, so
		/// both can be true at once.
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
		/// Key of the account's own Address row. Once Address is read or assigned this setter
		/// throws, so the address is then changed through Address.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AdvancedWasteReportFormat", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AdvancedWasteReportFormat
		{
			get
			{
				return this._AdvancedWasteReportFormat;
			}
			set
			{
				if ((this._AdvancedWasteReportFormat != value))
				{
					this.SendPropertyChanging();
					this._AdvancedWasteReportFormat = value;
					this.SendPropertyChanged("AdvancedWasteReportFormat");
				}
			}
		}
		
		/// <summary>
		/// Nullable bit with three states: null, false and true. Going from null to false counts as
		/// a change and raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AttachImagesToInvoices", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> AttachImagesToInvoices
		{
			get
			{
				return this._AttachImagesToInvoices;
			}
			set
			{
				if ((this._AttachImagesToInvoices != value))
				{
					this.SendPropertyChanging();
					this._AttachImagesToInvoices = value;
					this.SendPropertyChanged("AttachImagesToInvoices");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ByPassCreditLimitCheck", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ByPassCreditLimitCheck
		{
			get
			{
				return this._ByPassCreditLimitCheck;
			}
			set
			{
				if ((this._ByPassCreditLimitCheck != value))
				{
					this.SendPropertyChanging();
					this._ByPassCreditLimitCheck = value;
					this.SendPropertyChanged("ByPassCreditLimitCheck");
				}
			}
		}
		
		/// <summary>
		/// DateTime equality compares ticks only and ignores DateTimeKind, so assigning the same
		/// instant with a different Kind raises no events and keeps the old Kind.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ByPassCreditLimitCheckExtention", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ByPassCreditLimitCheckExtention
		{
			get
			{
				return this._ByPassCreditLimitCheckExtention;
			}
			set
			{
				if ((this._ByPassCreditLimitCheckExtention != value))
				{
					this.SendPropertyChanging();
					this._ByPassCreditLimitCheckExtention = value;
					this.SendPropertyChanged("ByPassCreditLimitCheckExtention");
				}
			}
		}
		
		/// <summary>
		/// Plain nullable int with no EntityRef in this class, so there is no guard; the mapping
		/// itself accepts any value, including one that matches no row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CasePriorityDefaultId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CasePriorityDefaultId
		{
			get
			{
				return this._CasePriorityDefaultId;
			}
			set
			{
				if ((this._CasePriorityDefaultId != value))
				{
					this.SendPropertyChanging();
					this._CasePriorityDefaultId = value;
					this.SendPropertyChanged("CasePriorityDefaultId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashSalesAc", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CashSalesAc
		{
			get
			{
				return this._CashSalesAc;
			}
			set
			{
				if ((this._CashSalesAc != value))
				{
					this.SendPropertyChanging();
					this._CashSalesAc = value;
					this.SendPropertyChanged("CashSalesAc");
				}
			}
		}
		
		/// <summary>
		/// Guarded against _Company like the other key setters; once Company is loaded or assigned,
		/// assign Company (or null) instead of the id.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					if (this._Company.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateInvoices", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreateInvoices
		{
			get
			{
				return this._CreateInvoices;
			}
			set
			{
				if ((this._CreateInvoices != value))
				{
					this.SendPropertyChanging();
					this._CreateInvoices = value;
					this.SendPropertyChanged("CreateInvoices");
				}
			}
		}
		
		/// <summary>
		/// Nullable and not filled in by this class; a new account stores NULL unless the caller
		/// sets it.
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
		
		/// <summary>
		/// Guarded against _CreditControl; throws once CreditControl has been read or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CreditControlId
		{
			get
			{
				return this._CreditControlId;
			}
			set
			{
				if ((this._CreditControlId != value))
				{
					if (this._CreditControl.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CreditControlId = value;
					this.SendPropertyChanged("CreditControlId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditLimitCheckStopIfCommittedAboveCreditLimit", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreditLimitCheckStopIfCommittedAboveCreditLimit
		{
			get
			{
				return this._CreditLimitCheckStopIfCommittedAboveCreditLimit;
			}
			set
			{
				if ((this._CreditLimitCheckStopIfCommittedAboveCreditLimit != value))
				{
					this.SendPropertyChanging();
					this._CreditLimitCheckStopIfCommittedAboveCreditLimit = value;
					this.SendPropertyChanged("CreditLimitCheckStopIfCommittedAboveCreditLimit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditLimitCheckWarnIfCommittedAboveCreditLimit", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreditLimitCheckWarnIfCommittedAboveCreditLimit
		{
			get
			{
				return this._CreditLimitCheckWarnIfCommittedAboveCreditLimit;
			}
			set
			{
				if ((this._CreditLimitCheckWarnIfCommittedAboveCreditLimit != value))
				{
					this.SendPropertyChanging();
					this._CreditLimitCheckWarnIfCommittedAboveCreditLimit = value;
					this.SendPropertyChanged("CreditLimitCheckWarnIfCommittedAboveCreditLimit");
				}
			}
		}
		
		/// <summary>
		/// Guarded against _Currency, so the currency of a loaded account with its Currency already
		/// read must be changed through Currency.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CurrencyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CurrencyId
		{
			get
			{
				return this._CurrencyId;
			}
			set
			{
				if ((this._CurrencyId != value))
				{
					if (this._Currency.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CurrencyId = value;
					this.SendPropertyChanged("CurrencyId");
				}
			}
		}
		
		/// <summary>
		/// Only changes the column; nothing in this class removes the row or filters on the flag.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisableTicketsOnInvoices", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool DisableTicketsOnInvoices
		{
			get
			{
				return this._DisableTicketsOnInvoices;
			}
			set
			{
				if ((this._DisableTicketsOnInvoices != value))
				{
					this.SendPropertyChanging();
					this._DisableTicketsOnInvoices = value;
					this.SendPropertyChanged("DisableTicketsOnInvoices");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailInvoices", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EmailInvoices
		{
			get
			{
				return this._EmailInvoices;
			}
			set
			{
				if ((this._EmailInvoices != value))
				{
					this.SendPropertyChanging();
					this._EmailInvoices = value;
					this.SendPropertyChanged("EmailInvoices");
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
		
		/// <summary>
		/// UniqueIdentifier maps to Guid?; null stores NULL, and Guid.Empty is a distinct non-null
		/// value that counts as a change from null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FinanceId", DbType="UniqueIdentifier", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<Guid> FinanceId
		{
			get
			{
				return this._FinanceId;
			}
			set
			{
				if ((this._FinanceId != value))
				{
					this.SendPropertyChanging();
					this._FinanceId = value;
					this.SendPropertyChanged("FinanceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImagePortalLogoId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImagePortalLogoId
		{
			get
			{
				return this._ImagePortalLogoId;
			}
			set
			{
				if ((this._ImagePortalLogoId != value))
				{
					this.SendPropertyChanging();
					this._ImagePortalLogoId = value;
					this.SendPropertyChanged("ImagePortalLogoId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeTransactionSchedule", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IncludeTransactionSchedule
		{
			get
			{
				return this._IncludeTransactionSchedule;
			}
			set
			{
				if ((this._IncludeTransactionSchedule != value))
				{
					this.SendPropertyChanging();
					this._IncludeTransactionSchedule = value;
					this.SendPropertyChanged("IncludeTransactionSchedule");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Internal", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Internal
		{
			get
			{
				return this._Internal;
			}
			set
			{
				if ((this._Internal != value))
				{
					this.SendPropertyChanging();
					this._Internal = value;
					this.SendPropertyChanged("Internal");
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL, so 0 is written for a new account unless set; the meaning of each number
		/// is not defined in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Invoice3rdPartyPostMethod", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Invoice3rdPartyPostMethod
		{
			get
			{
				return this._Invoice3rdPartyPostMethod;
			}
			set
			{
				if ((this._Invoice3rdPartyPostMethod != value))
				{
					this.SendPropertyChanging();
					this._Invoice3rdPartyPostMethod = value;
					this.SendPropertyChanged("Invoice3rdPartyPostMethod");
				}
			}
		}
		
		/// <summary>
		/// No paired reference here, so there is no guard and any id is accepted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Invoice3rdPartyXmlTemplateId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Invoice3rdPartyXmlTemplateId
		{
			get
			{
				return this._Invoice3rdPartyXmlTemplateId;
			}
			set
			{
				if ((this._Invoice3rdPartyXmlTemplateId != value))
				{
					this.SendPropertyChanging();
					this._Invoice3rdPartyXmlTemplateId = value;
					this.SendPropertyChanged("Invoice3rdPartyXmlTemplateId");
				}
			}
		}
		
		/// <summary>
		/// A text column stored apart from InvoiceCategoryId; setting one does not update the
		/// other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceCategory", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceCategory
		{
			get
			{
				return this._InvoiceCategory;
			}
			set
			{
				if ((this._InvoiceCategory != value))
				{
					this.SendPropertyChanging();
					this._InvoiceCategory = value;
					this.SendPropertyChanged("InvoiceCategory");
				}
			}
		}
		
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
		/// Nullable int, while InvoiceGroupLevel2 and InvoiceGroupLevel3 are NOT NULL bits, so only
		/// this level can be NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceGroupLevel1", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> InvoiceGroupLevel1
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
		/// NOT NULL int with no range check here; a new account holds 0 unless set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceMaxItems", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int InvoiceMaxItems
		{
			get
			{
				return this._InvoiceMaxItems;
			}
			set
			{
				if ((this._InvoiceMaxItems != value))
				{
					this.SendPropertyChanging();
					this._InvoiceMaxItems = value;
					this.SendPropertyChanged("InvoiceMaxItems");
				}
			}
		}
		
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
		/// Nullable, unlike InvoiceOutputGrouping, which is NOT NULL; null here stores NULL rather
		/// than 0.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoicePostTo3rdParty", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool InvoicePostTo3rdParty
		{
			get
			{
				return this._InvoicePostTo3rdParty;
			}
			set
			{
				if ((this._InvoicePostTo3rdParty != value))
				{
					this.SendPropertyChanging();
					this._InvoicePostTo3rdParty = value;
					this.SendPropertyChanged("InvoicePostTo3rdParty");
				}
			}
		}
		
		/// <summary>
		/// No EntityRef pairs with this id, so it can be set at any time without throwing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceTermsId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> InvoiceTermsId
		{
			get
			{
				return this._InvoiceTermsId;
			}
			set
			{
				if ((this._InvoiceTermsId != value))
				{
					this.SendPropertyChanging();
					this._InvoiceTermsId = value;
					this.SendPropertyChanged("InvoiceTermsId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceTradeGroupLevel1", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> InvoiceTradeGroupLevel1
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_KeyCustomer", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool KeyCustomer
		{
			get
			{
				return this._KeyCustomer;
			}
			set
			{
				if ((this._KeyCustomer != value))
				{
					this.SendPropertyChanging();
					this._KeyCustomer = value;
					this.SendPropertyChanged("KeyCustomer");
				}
			}
		}
		
		/// <summary>
		/// The class never sets this itself. A new account holds DateTime.MinValue, which is below
		/// the range of SQL Server's datetime type, so a real value must be set before the row is
		/// inserted.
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
		/// Not tied to LastModified in code; each must be set by the caller.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NoPost", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool NoPost
		{
			get
			{
				return this._NoPost;
			}
			set
			{
				if ((this._NoPost != value))
				{
					this.SendPropertyChanging();
					this._NoPost = value;
					this.SendPropertyChanged("NoPost");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalEnableJobCreation", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PortalEnableJobCreation
		{
			get
			{
				return this._PortalEnableJobCreation;
			}
			set
			{
				if ((this._PortalEnableJobCreation != value))
				{
					this.SendPropertyChanging();
					this._PortalEnableJobCreation = value;
					this.SendPropertyChanged("PortalEnableJobCreation");
				}
			}
		}
		
		/// <summary>
		/// BigInt column, so long? rather than int?; null and 0 are different values.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PrintInvoices", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PrintInvoices
		{
			get
			{
				return this._PrintInvoices;
			}
			set
			{
				if ((this._PrintInvoices != value))
				{
					this.SendPropertyChanging();
					this._PrintInvoices = value;
					this.SendPropertyChanged("PrintInvoices");
				}
			}
		}
		
		/// <summary>
		/// Guarded against _SalesRep; once SalesRep is loaded or assigned, setting a different id
		/// throws.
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
		
		/// <summary>
		/// Guarded against _SicCode in the same way as the other keys.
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
		/// Key of the one Supplier this account points at. The Suppliers collection is a separate
		/// relationship running the other way, holding suppliers whose AccountId is this account's
		/// Id.
		/// </summary>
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
					// Throws if Supplier has been loaded or assigned; assign Supplier instead,
					// which writes this id field directly.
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
		
		/// <summary>
		/// NOT NULL int; 0 for a new account unless set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WebAccountInit", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int WebAccountInit
		{
			get
			{
				return this._WebAccountInit;
			}
			set
			{
				if ((this._WebAccountInit != value))
				{
					this.SendPropertyChanging();
					this._WebAccountInit = value;
					this.SendPropertyChanged("WebAccountInit");
				}
			}
		}
		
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
		/// Guarded against _AccountTerm; after AccountTerm is read or assigned, change the term
		/// through that property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountTermId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountTermId
		{
			get
			{
				return this._AccountTermId;
			}
			set
			{
				if ((this._AccountTermId != value))
				{
					if (this._AccountTerm.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountTermId = value;
					this.SendPropertyChanged("AccountTermId");
				}
			}
		}
		
		/// <summary>
		/// Despite the name, a free-text NVarChar(MAX) column with no reference attached, so no
		/// guard applies.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CaseSLALookupId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CaseSLALookupId
		{
			get
			{
				return this._CaseSLALookupId;
			}
			set
			{
				if ((this._CaseSLALookupId != value))
				{
					this.SendPropertyChanging();
					this._CaseSLALookupId = value;
					this.SendPropertyChanged("CaseSLALookupId");
				}
			}
		}
		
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
		/// Stored as one text value; nothing in this class parses or checks what it lists.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RestrictedInOutletIds", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RestrictedInOutletIds
		{
			get
			{
				return this._RestrictedInOutletIds;
			}
			set
			{
				if ((this._RestrictedInOutletIds != value))
				{
					this.SendPropertyChanging();
					this._RestrictedInOutletIds = value;
					this.SendPropertyChanged("RestrictedInOutletIds");
				}
			}
		}
		
		/// <summary>
		/// The six Unit... bits below are independent NOT NULL columns; nothing here makes one
		/// depend on another.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitChargeOverride", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UnitChargeOverride
		{
			get
			{
				return this._UnitChargeOverride;
			}
			set
			{
				if ((this._UnitChargeOverride != value))
				{
					this.SendPropertyChanging();
					this._UnitChargeOverride = value;
					this.SendPropertyChanged("UnitChargeOverride");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitColChargeableAccount", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UnitColChargeableAccount
		{
			get
			{
				return this._UnitColChargeableAccount;
			}
			set
			{
				if ((this._UnitColChargeableAccount != value))
				{
					this.SendPropertyChanging();
					this._UnitColChargeableAccount = value;
					this.SendPropertyChanged("UnitColChargeableAccount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitColChargeableCash", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UnitColChargeableCash
		{
			get
			{
				return this._UnitColChargeableCash;
			}
			set
			{
				if ((this._UnitColChargeableCash != value))
				{
					this.SendPropertyChanging();
					this._UnitColChargeableCash = value;
					this.SendPropertyChanged("UnitColChargeableCash");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitDelChargeableAccount", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UnitDelChargeableAccount
		{
			get
			{
				return this._UnitDelChargeableAccount;
			}
			set
			{
				if ((this._UnitDelChargeableAccount != value))
				{
					this.SendPropertyChanging();
					this._UnitDelChargeableAccount = value;
					this.SendPropertyChanged("UnitDelChargeableAccount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitDelChargeableCash", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UnitDelChargeableCash
		{
			get
			{
				return this._UnitDelChargeableCash;
			}
			set
			{
				if ((this._UnitDelChargeableCash != value))
				{
					this.SendPropertyChanging();
					this._UnitDelChargeableCash = value;
					this.SendPropertyChanged("UnitDelChargeableCash");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitExcChargeableAccount", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UnitExcChargeableAccount
		{
			get
			{
				return this._UnitExcChargeableAccount;
			}
			set
			{
				if ((this._UnitExcChargeableAccount != value))
				{
					this.SendPropertyChanging();
					this._UnitExcChargeableAccount = value;
					this.SendPropertyChanged("UnitExcChargeableAccount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitExcChargeableCash", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UnitExcChargeableCash
		{
			get
			{
				return this._UnitExcChargeableCash;
			}
			set
			{
				if ((this._UnitExcChargeableCash != value))
				{
					this.SendPropertyChanging();
					this._UnitExcChargeableCash = value;
					this.SendPropertyChanged("UnitExcChargeableCash");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime; null stores NULL, and nothing here compares it with the current date.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WCIdExpiry", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> WCIdExpiry
		{
			get
			{
				return this._WCIdExpiry;
			}
			set
			{
				if ((this._WCIdExpiry != value))
				{
					this.SendPropertyChanging();
					this._WCIdExpiry = value;
					this.SendPropertyChanged("WCIdExpiry");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceIncludeOverride", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		/// Nullable int; null and 0 are stored differently, and no range is enforced here.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UseIndustryStandardWeights", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UseIndustryStandardWeights
		{
			get
			{
				return this._UseIndustryStandardWeights;
			}
			set
			{
				if ((this._UseIndustryStandardWeights != value))
				{
					this.SendPropertyChanging();
					this._UseIndustryStandardWeights = value;
					this.SendPropertyChanged("UseIndustryStandardWeights");
				}
			}
		}
		
		/// <summary>
		/// Links Account.Id to Outlet.CustomerAccountId, not to an AccountId column as the other
		/// collections do.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Outlet", Storage="_Outlets", ThisKey="Id", OtherKey="CustomerAccountId")]
		public EntitySet<Outlet> Outlets
		{
			get
			{
				return this._Outlets;
			}
			set
			{
				// Assign replaces the set's contents with the given items, so the detach action
				// runs for the outlets that leave and the attach action for those that join.
				this._Outlets.Assign(value);
			}
		}
		
		/// <summary>
		/// Children keyed by AccountId; adding one through this set runs
		/// attach_ProductEstimatedWeights, which points it back at this account.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_ProductEstimatedWeight", Storage="_ProductEstimatedWeights", ThisKey="Id", OtherKey="AccountId")]
		public EntitySet<ProductEstimatedWeight> ProductEstimatedWeights
		{
			get
			{
				return this._ProductEstimatedWeights;
			}
			set
			{
				this._ProductEstimatedWeights.Assign(value);
			}
		}
		
		/// <summary>
		/// Same AccountId keying; membership changes run attach_Permits or detach_Permits.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Permit", Storage="_Permits", ThisKey="Id", OtherKey="AccountId")]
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
		/// Adding an EmailRule here sets its Account to this account; removing it sets it to null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_EmailRule", Storage="_EmailRules", ThisKey="Id", OtherKey="AccountId")]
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
		
		/// <summary>
		/// Membership changes run attach_TradeSingleCharges or detach_TradeSingleCharges.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_TradeSingleCharge", Storage="_TradeSingleCharges", ThisKey="Id", OtherKey="AccountId")]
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
		
		/// <summary>
		/// Prices whose AccountId is this account's Id; Assign replaces them through the attach and
		/// detach actions.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Price", Storage="_Prices", ThisKey="Id", OtherKey="AccountId")]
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
		
		/// <summary>
		/// Paired with TradeContracts1 on identical keys; this set maintains the child's Account
		/// reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_TradeContract", Storage="_TradeContracts", ThisKey="Id", OtherKey="AccountId")]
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
		/// Same Id-to-AccountId keys as TradeContracts, but adding a contract here sets its
		/// Account1, not its Account.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_TradeContract1", Storage="_TradeContracts1", ThisKey="Id", OtherKey="AccountId")]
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
		/// Quotes keyed by AccountId; membership runs attach_Quotes or detach_Quotes.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Quote", Storage="_Quotes", ThisKey="Id", OtherKey="AccountId")]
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
		/// Suppliers pointing at this account, separate from the single Supplier this account
		/// points at through SupplierId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Supplier", Storage="_Suppliers", ThisKey="Id", OtherKey="AccountId")]
		public EntitySet<Supplier> Suppliers
		{
			get
			{
				return this._Suppliers;
			}
			set
			{
				this._Suppliers.Assign(value);
			}
		}
		
		/// <summary>
		/// IsForeignKey marks this side as holding the key: PriceGroupId on this account matches
		/// PriceGroup.Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PriceGroup_Account", Storage="_PriceGroup", ThisKey="PriceGroupId", OtherKey="Id", IsForeignKey=true)]
		public PriceGroup PriceGroup
		{
			get
			{
				// Reading Entity on a deferred reference loads it, after which
				// HasLoadedOrAssignedValue is true and PriceGroupId can no longer be set directly.
				return this._PriceGroup.Entity;
			}
			set
			{
				// Assigning the entity already held raises nothing and leaves the key untouched.
				if ((this._PriceGroup.Entity != value))
				{
					// Raised once, before both the reference and the key field move, so a tracker
					// sees the original key.
					this.SendPropertyChanging();
					this._PriceGroup.Entity = value;
					if ((value != null))
					{
						// Writes the field, not the PriceGroupId property, because that setter
						// would throw now that the reference is assigned. Example: assigning a
						// group whose Id is 12 makes PriceGroupId read 12.
						this._PriceGroupId = value.Id;
					}
					else
					{
						// Assigning null clears the key too, so the column is written as NULL
						// rather than keeping the old id.
						this._PriceGroupId = default(System.Nullable<int>);
					}
					// Only "PriceGroup" is named; no PropertyChanged event names PriceGroupId even
					// though its value moved.
					this.SendPropertyChanged("PriceGroup");
				}
			}
		}
		
		/// <summary>
		/// Addresses keyed by AccountId, separate from the single Address reached through
		/// AddressId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_AccountAddress", Storage="_AccountAddresses", ThisKey="Id", OtherKey="AccountId")]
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
		
		/// <summary>
		/// Setting this keeps AccountManagerId in step: a non-null manager copies its Id and null
		/// clears the key, and only "AccountManager" is named in PropertyChanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AccountManager_Account", Storage="_AccountManager", ThisKey="AccountManagerId", OtherKey="Id", IsForeignKey=true)]
		public AccountManager AccountManager
		{
			get
			{
				return this._AccountManager.Entity;
			}
			set
			{
				if ((this._AccountManager.Entity != value))
				{
					this.SendPropertyChanging();
					this._AccountManager.Entity = value;
					if ((value != null))
					{
						this._AccountManagerId = value.Id;
					}
					else
					{
						this._AccountManagerId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("AccountManager");
				}
			}
		}
		
		/// <summary>
		/// Works like PriceGroup: the setter copies value.Id into _AccountSegmentId, or null when
		/// cleared, without going through the guarded id setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AccountSegment_Account", Storage="_AccountSegment", ThisKey="AccountSegmentId", OtherKey="Id", IsForeignKey=true)]
		public AccountSegment AccountSegment
		{
			get
			{
				return this._AccountSegment.Entity;
			}
			set
			{
				if ((this._AccountSegment.Entity != value))
				{
					this.SendPropertyChanging();
					this._AccountSegment.Entity = value;
					if ((value != null))
					{
						this._AccountSegmentId = value.Id;
					}
					else
					{
						this._AccountSegmentId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("AccountSegment");
				}
			}
		}
		
		/// <summary>
		/// Assigning an Address copies its Id into _AddressId; a null assignment clears _AddressId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Account", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				if ((this._Address.Entity != value))
				{
					this.SendPropertyChanging();
					this._Address.Entity = value;
					if ((value != null))
					{
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// The setter is the way to change the company once it is loaded, because the CompanyId
		/// setter throws from then on.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_Account", Storage="_Company", ThisKey="CompanyId", OtherKey="Id", IsForeignKey=true)]
		public Company Company
		{
			get
			{
				return this._Company.Entity;
			}
			set
			{
				if ((this._Company.Entity != value))
				{
					this.SendPropertyChanging();
					this._Company.Entity = value;
					if ((value != null))
					{
						this._CompanyId = value.Id;
					}
					else
					{
						this._CompanyId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Company");
				}
			}
		}
		
		/// <summary>
		/// Contacts keyed by AccountId; adding one runs attach_Contacts, which sets the contact's
		/// Account to this account.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Contact", Storage="_Contacts", ThisKey="Id", OtherKey="AccountId")]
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
		/// Assigning copies CreditControl.Id into _CreditControlId, and null clears it;
		/// PropertyChanged names only "CreditControl".
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="CreditControl_Account", Storage="_CreditControl", ThisKey="CreditControlId", OtherKey="Id", IsForeignKey=true)]
		public CreditControl CreditControl
		{
			get
			{
				return this._CreditControl.Entity;
			}
			set
			{
				if ((this._CreditControl.Entity != value))
				{
					this.SendPropertyChanging();
					this._CreditControl.Entity = value;
					if ((value != null))
					{
						this._CreditControlId = value.Id;
					}
					else
					{
						this._CreditControlId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("CreditControl");
				}
			}
		}
		
		/// <summary>
		/// Once a currency is assigned here, CurrencyId becomes read-only in effect: its setter
		/// throws for any different value.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Currency_Account", Storage="_Currency", ThisKey="CurrencyId", OtherKey="Id", IsForeignKey=true)]
		public Currency Currency
		{
			get
			{
				return this._Currency.Entity;
			}
			set
			{
				if ((this._Currency.Entity != value))
				{
					this.SendPropertyChanging();
					this._Currency.Entity = value;
					if ((value != null))
					{
						this._CurrencyId = value.Id;
					}
					else
					{
						this._CurrencyId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Currency");
				}
			}
		}
		
		/// <summary>
		/// Same key copy as the other references: value.Id goes into _SalesRepId, and null clears
		/// it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SalesRep_Account", Storage="_SalesRep", ThisKey="SalesRepId", OtherKey="Id", IsForeignKey=true)]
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
		/// Assigning a SicCode sets _SicCodeId to its Id; null stores NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SicCode_Account", Storage="_SicCode", ThisKey="SicCodeId", OtherKey="Id", IsForeignKey=true)]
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
		/// Assign replaces the contents as for the other sets, but with no attach or detach action,
		/// no item's own reference is set or cleared.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_SmartWasteUserAccount", Storage="_SmartWasteUserAccounts", ThisKey="Id", OtherKey="AccountId")]
		public EntitySet<SmartWasteUserAccount> SmartWasteUserAccounts
		{
			get
			{
				return this._SmartWasteUserAccounts;
			}
			set
			{
				this._SmartWasteUserAccounts.Assign(value);
			}
		}
		
		/// <summary>
		/// The account's own supplier via SupplierId; not a member of the Suppliers collection
		/// above unless its AccountId also holds this account's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_Account", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				if ((this._Supplier.Entity != value))
				{
					this.SendPropertyChanging();
					this._Supplier.Entity = value;
					if ((value != null))
					{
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
		
		/// <summary>
		/// Assigning copies AccountTerm.Id into _AccountTermId, or clears it for null, then raises
		/// PropertyChanged for "AccountTerm" only.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AccountTerm_Account", Storage="_AccountTerm", ThisKey="AccountTermId", OtherKey="Id", IsForeignKey=true)]
		public AccountTerm AccountTerm
		{
			get
			{
				return this._AccountTerm.Entity;
			}
			set
			{
				if ((this._AccountTerm.Entity != value))
				{
					this.SendPropertyChanging();
					this._AccountTerm.Entity = value;
					if ((value != null))
					{
						this._AccountTermId = value.Id;
					}
					else
					{
						this._AccountTermId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("AccountTerm");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL bit; false on a new account unless set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SendOneInvoicePerEmail", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SendOneInvoicePerEmail
		{
			get
			{
				return this._SendOneInvoicePerEmail;
			}
			set
			{
				if ((this._SendOneInvoicePerEmail != value))
				{
					this.SendPropertyChanging();
					this._SendOneInvoicePerEmail = value;
					this.SendPropertyChanged("SendOneInvoicePerEmail");
				}
			}
		}
		
		/// <summary>
		/// Raised before any column, reference or membership change, always with an empty property
		/// name.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a scalar or reference property changes, with that property's name; attach
		/// and detach actions do not raise it.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Protected and virtual, so a derived class can override it; every setter and every attach
		/// or detach action here calls it.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// With no subscribers the event is null and nothing is raised, so an Account used
			// outside any tracker still works.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new args object is made per call, carrying the name the setter passed.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Run by the Outlets set when an outlet is added: it raises PropertyChanging on this
		/// account first, then points the outlet's Account at this account.
		/// </summary>
		private void attach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		/// <summary>
		/// Run when an outlet leaves the set; clears the outlet's Account reference rather than
		/// deleting the outlet.
		/// </summary>
		private void detach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		/// <summary>
		/// Points an added ProductEstimatedWeight back at this account after raising
		/// PropertyChanging here.
		/// </summary>
		private void attach_ProductEstimatedWeights(ProductEstimatedWeight entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		/// <summary>
		/// Clears the back-reference of a ProductEstimatedWeight removed from the set.
		/// </summary>
		private void detach_ProductEstimatedWeights(ProductEstimatedWeight entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		/// <summary>
		/// Sets an added permit's Account to this account.
		/// </summary>
		private void attach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		/// <summary>
		/// Clears a removed permit's Account; the permit itself is kept.
		/// </summary>
		private void detach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		/// <summary>
		/// Points an added EmailRule at this account.
		/// </summary>
		private void attach_EmailRules(EmailRule entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		/// <summary>
		/// Clears a removed EmailRule's Account.
		/// </summary>
		private void detach_EmailRules(EmailRule entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		/// <summary>
		/// Sets an added TradeSingleCharge's Account to this account.
		/// </summary>
		private void attach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		/// <summary>
		/// Clears a removed TradeSingleCharge's Account.
		/// </summary>
		private void detach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		/// <summary>
		/// Points an added Price at this account.
		/// </summary>
		private void attach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		/// <summary>
		/// Clears a removed Price's Account.
		/// </summary>
		private void detach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		/// <summary>
		/// Points an added contract's Account at this account, not its Account1.
		/// </summary>
		private void attach_TradeContracts(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		/// <summary>
		/// Clears only the removed contract's Account; any Account1 it holds is untouched.
		/// </summary>
		private void detach_TradeContracts(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		/// <summary>
		/// The only action here that writes Account1, which is what sets TradeContracts1 apart from
		/// TradeContracts.
		/// </summary>
		private void attach_TradeContracts1(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Account1 = this;
		}
		
		/// <summary>
		/// Clears only Account1 on a contract removed from TradeContracts1.
		/// </summary>
		private void detach_TradeContracts1(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Account1 = null;
		}
		
		/// <summary>
		/// Points an added quote's Account at this account.
		/// </summary>
		private void attach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		/// <summary>
		/// Clears a removed quote's Account.
		/// </summary>
		private void detach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		/// <summary>
		/// Sets an added supplier's Account, which is separate from this account's own Supplier
		/// reference and its SupplierId.
		/// </summary>
		private void attach_Suppliers(Supplier entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		/// <summary>
		/// Clears a removed supplier's Account; this account's SupplierId is untouched.
		/// </summary>
		private void detach_Suppliers(Supplier entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		/// <summary>
		/// Points an added AccountAddress at this account.
		/// </summary>
		private void attach_AccountAddresses(AccountAddress entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		/// <summary>
		/// Clears a removed AccountAddress's Account.
		/// </summary>
		private void detach_AccountAddresses(AccountAddress entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		/// <summary>
		/// Points an added contact's Account at this account after raising PropertyChanging here.
		/// </summary>
		private void attach_Contacts(Contact entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		/// <summary>
		/// Clears a removed contact's Account reference.
		/// </summary>
		private void detach_Contacts(Contact entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
	}
}
