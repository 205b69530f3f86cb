/*
 * Holds the storage for application settings: a public static data context, a process-wide
 * instance slot and a per-thread instance slot, plus private instance fields for flags, limits,
 * strings and many grouped settings objects. The fields are private, so only members of this class
 * can read or change them. A new instance starts with every bool false, every number zero and
 * every string, nullable and object field null, except where a field has its own initializer.
 */
using System;
using System.Xml.Serialization;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Settings.Objects;

namespace FenbeNia
{
    public partial class AppConfig
    {
        /// <summary>
        /// Public and static, so every thread and every instance shares this one data context, and
        /// assigning it anywhere changes it for all callers at once.
        /// </summary>
        public static ZalroniaDataContext dc;
        /// <summary>
        /// A single static slot for the whole process, distinct from the per-thread slot below; it
        /// reads as null until something assigns it.
        /// </summary>
        private static AppConfig _sharedvalue = null;
        /// <summary>
        /// ThreadStatic gives each thread its own copy, and each copy starts as null on every
        /// thread. An initializer here would run only once, on one thread, so other threads would
        /// still see null.
        /// </summary>
        [ThreadStatic] private static AppConfig _value;

        private ClientCode _clientCode;
        private string _contextDomain;
        private string _defaultProtocol;
        private SystemType _systemType;
        /// <summary>
        /// Nullable, so it has three states: true, false and null when nothing has assigned it.
        /// Code that reads it must handle null rather than treat it as false.
        /// </summary>
        private bool? _DoStopwatchBasedLogging;
        private string _printInteration;
        /// <summary>
        /// These progress flags are instance fields, so two AppConfig objects each keep their own
        /// state; both start false.
        /// </summary>
        private bool _postingRunInProgress = false;
        private bool _accountingSyncInProgress = false;
        private int _priceDataStorage;

        private bool _webPortalEnabled;
        private bool _webPortalDisableAccountLogin;
        private bool _webPortalAutoInitAccountOnEnable;
        private bool _webPortalEmailUsers;
        private bool _webPortalShowUnsyncedJobsOnOST;
        private string _webPortalUrl;
        private int _webPortalMinimumOrderDays;
        private int _webPortalMaximumOrderDays;
        private int _webPortalDelaySendSkipJob;
        private int _webPortalDelaySendMaterialJob;

        private string _languageFileCode;

        private bool _tickMoneyOsWhenNotFullPay;

        private bool _orderRequirePriceLookupForSave;
        private bool _orderDisableAccountCashMasterContacts;
        private bool _orderCheckNameAndLine1ForNewAddress;
        private bool _ordersSalesRepRequired;
        private bool _enableFrequencyForMaterial;

        private string _oustandingTicketDetailAlign;

        private bool _checkPaymentReceivedBeforeCompleting;

        // Filters for OST
        private bool _filterSkipOustandingTickets;
        /// <summary>
        /// Like the field above it, this is an independent flag, so the two filters can be set in
        /// any combination.
        /// </summary>
        private bool _filterMaterialOustandingTickets;
        private bool _hideOTSCompleteButtonForCancelledJobs;

        private int _documentMaxUploadSize;

        private int _batchPrintTemplateId;
        private bool _batchEnableRebate;
        private string _defaultBatchUnit;
        private bool _extendedLogginEnabled;
        /// <summary>
        /// Decimal keeps the quantity and weight limits exact in base ten, so a limit such as 0.1
        /// does not drift through rounding.
        /// </summary>
        private decimal _batchMaxQty;
        private decimal _batchMaxWeight;
        private bool _getNextTicketNoFromSystem;
        private bool _batchTicketNoIsAlphanumeric;
        private bool _batchOrderTicketsByTicketNo;

        private bool _DuplicatedMobileNotification;
        private bool _skipJobUpdateMobileNotification;

        private string _geocodeUrl;
        private GeocodeType _geocodeType;

        private bool _enableSiteAlertSounds;

        private bool _showTonnageInOutLoads;

        private bool _includeCashAccountWithInCreditLimitPercentage;

        private bool _enableRememberUrls;

        private bool _enableMobileMessengerServerMessages;

        private bool _favouritesEnable;

        private bool _srcShowQuoteInsteadOfSkip;
        private bool _srcShowQuoteInsteadOfMaterial;
        private bool _srcShowQuoteInsteadOfTrade;

        private bool _useUrlManagement;

        /// <summary>
        /// Each grouped settings object below is a reference type, so it stays null until assigned
        /// and any access to its members before then throws a NullReferenceException.
        /// </summary>
        private CompanyInformation _companyInformation;
        private PriceLookup _PriceLookup;
        private WebPortalObject _webPortal;
        private StockControlObject _stockControl;
        private QuickSearchObject _quickSearch;
        private JobsObject _jobs;
        private DefaultObject _defaults;
        private SmartWasteObject _smartWaste;
        private SolderiaObject _solderia;
        private ThirdPartyPortalObject _thirdPartyPortal;
        private HazObject _haz;
        private OrdersObject _orders;
        private ProductSettings _products;
        private PriceObject _price;
        private InvoiceObject _invoice;
        private SelfBuildObject _selfBilled;
        private MappingObject _mapping;
        private EmailObject _email;
        private AgencyObject _agency;
        private MobileSiteObject _mobileSite;
        private RMCObject _rmc;
        private LoadAnalysisObject _loadAnalysis;
        private VehicleObject _vehicle;
        private TextingObject _texting;
        private PaymentObject _payment;
        private ImageObject _image;
        private SignatureObject _signature;
        private TemplateObject _template;
        private CrossHireObject _crossHire;
        private SkipObject _skip;
        private MaterialObject _material;
        private WeighbridgeObject _weighbridge;
        private NonFerrousObject _nonFerrous;
        private LetterObject _letter;
        private TradeObject _trade;
        private ArrearsEmptyChargeObject _arrearsEmptyCharge;
        private OperationsObject _operation;
        private TrackingObject _tracking;
        private AccountObject _account;
        private ActiveUsersObject _activeUsers;
        private AddressObject _address;
        private AdobeSignObject _adobeSign;
        private DataBaseObject _database;
        private FinanceObject _finance;
        private SupportObject _support;
        private PostcodeLookupObject _postcode;
        private QuoteObject _quote;
        private ReportObject _report;
        private BatchObject _batch;
        private TicketReviewObject _ticketReviewObject;
        private MobileObject _mobile;
        private PurchasingObject _purchasing;
        private RebatesObject _rebates;
        private TransactionObject _transaction;
        private DocumentObject _documents;
        private PreferencesObject _preferences;
        private MessengerObject _messenger;
        private NotificationsObject _notifications;
        private LookupsObject _lookups;
        private SuppliersObject _suppliers;
        private OutletsObject _outlets;

        /// <summary>
        /// A string, so it reads as null until assigned, not as an empty string.
        /// </summary>
        private string _autoTickSendContactSmsAccountType;
    }
}
