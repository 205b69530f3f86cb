/*
 * Builds the in-memory settings graph from a string settings store. The constructor saves the data
 * context, then reads each top-level setting with SettingsHelper.LoadSetting. Each value is either
 * converted by a typed SettingsHelper cast or by the local CastAsEnum, or kept as text with the ??
 * operator. It then creates every settings group object and calls LoadSettings on most of them.
 * Each group's LoadSettings repeats the same per-key pattern for its own fields. Where a group
 * holds a child group that is not null, it loads that child after its own fields, so some groups
 * are reached only through their parent.
 */
using System;
using Zalronia.DataBase;
using FenbeNia.Settings.Objects;

namespace FenbeNia
{
    public partial class AppConfig
    {
        /// <summary>
        /// Builds the settings instance from the store: every persisted property starts from its
        /// stored value, or from its field default where nothing is stored. Nothing is written back.
        /// </summary>
        public AppConfig(ZalroniaDataContext dataContext)
        {
            // The data context is stored before anything else because every LoadSetting call below
            // receives dc, and so do SettingsHelper.LoadCompanyInfo and the PriceLookup
            // constructor further down. If this assignment moved lower, those calls would receive
            // whatever dc held before, not the dataContext passed in.
            dc = dataContext;

            // This flag is handled differently from all others. The raw text is tested first: if
            // LoadSetting returns null or an empty string, the field keeps its initializer and
            // CastAsBool is never called. Any other text goes to CastAsBool with the literal false
            // as the fallback, not the field's value, and LoadSetting is called a second time for
            // the same key. Example: stored "" leaves _DoStopwatchBasedLogging unchanged, while
            // stored non-empty text is passed to CastAsBool.
            _DoStopwatchBasedLogging = string.IsNullOrEmpty(SettingsHelper.LoadSetting("dostopwatchbasedlogging", dc)) ? _DoStopwatchBasedLogging : SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("dostopwatchbasedlogging", dc), false);
            // From here on, each flag passes its own current value to CastAsBool as the fallback
            // argument. Inside a constructor that value is the field's initializer, or false if it
            // has none. The cast's result always replaces the field, so when the cast falls back,
            // the field is simply reassigned its existing value.
            _postingRunInProgress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingruninprogress", dc), _postingRunInProgress);
            // This is an independent flag with the same pattern. Reading it does not depend on the
            // value of _postingRunInProgress read on the line above; no setting here is derived
            // from another.
            _accountingSyncInProgress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountingsyncinprogress", dc), _accountingSyncInProgress);
            // This integer goes through CastAsInt with the field's current value as the fallback.
            // The stored string is the only input. Whatever CastAsInt returns, whether the parsed
            // number or the fallback, is assigned directly, with no range check here.
            _priceDataStorage = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("pricedatastorage", dc), _priceDataStorage);
            // The web portal flags that follow are loaded on this top-level object, not on the
            // _webPortal group created later. _webPortal is constructed further down but its
            // LoadSettings is never called in this constructor.
            _webPortalEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), _webPortalEnabled);
            _webPortalDisableAccountLogin = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportaldisableaccountlogin", dc), _webPortalDisableAccountLogin);
            _webPortalAutoInitAccountOnEnable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalautoinitaccountonenable", dc), _webPortalAutoInitAccountOnEnable);
            _webPortalEmailUsers = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalemailusers", dc), _webPortalEmailUsers);
            _webPortalShowUnsyncedJobsOnOST = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalshowunsyncedjobsonost", dc), _webPortalShowUnsyncedJobsOnOST);
            // Text settings use ?? instead of a cast, so only a null result from LoadSetting keeps
            // the initializer. An entry stored as empty text is not null and replaces the default
            // with "". Code that reads _webPortalUrl must therefore expect either the initializer
            // or whatever text is stored, including an empty string.
            _webPortalUrl = SettingsHelper.LoadSetting("webportalurl", dc) ?? _webPortalUrl;
            // The minimum and maximum order days are read as two separate integers. Nothing here
            // checks that the minimum is below the maximum, so a store holding a larger minimum is
            // accepted as is.
            _webPortalMinimumOrderDays = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("webportalminimumorderdays", dc), _webPortalMinimumOrderDays);
            _webPortalMaximumOrderDays = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("webportalmaximumorderdays", dc), _webPortalMaximumOrderDays);
            // The two delay integers use keys that differ only in their skip/material suffix. Each
            // one falls back to its own field's current value when CastAsInt does.
            _webPortalDelaySendSkipJob = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("webportaldelaysendskipjob", dc), _webPortalDelaySendSkipJob);
            _webPortalDelaySendMaterialJob = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("webportaldelaysendmaterialjob", dc), _webPortalDelaySendMaterialJob);
            // This is the same null-only rule: a stored empty string becomes the language file
            // code, while an absent entry keeps the initializer.
            _languageFileCode = SettingsHelper.LoadSetting("languagefilecode", dc) ?? _languageFileCode;
            _tickMoneyOsWhenNotFullPay = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tickmoneyoswhennotfullpay", dc), _tickMoneyOsWhenNotFullPay);
            _orderRequirePriceLookupForSave = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orderrequirepricelookupforsave", dc), _orderRequirePriceLookupForSave);
            _orderDisableAccountCashMasterContacts = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orderdisableaccountcashmastercontacts", dc), _orderDisableAccountCashMasterContacts);
            _orderCheckNameAndLine1ForNewAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orderchecknameandline1fornewaddress", dc), _orderCheckNameAndLine1ForNewAddress);
            _ordersSalesRepRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orderssalesreprequired", dc), _ordersSalesRepRequired);
            _enableFrequencyForMaterial = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enablefrequencyformaterial", dc), _enableFrequencyForMaterial);
            // The store key is the string literal, not the field name. Renaming the field does not
            // change which entry is read, and editing the literal points the field at a different
            // entry. This text uses the ?? rule like the other strings.
            _oustandingTicketDetailAlign = SettingsHelper.LoadSetting("oustandingticketsdetailalign", dc) ?? _oustandingTicketDetailAlign;
            _checkPaymentReceivedBeforeCompleting = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("checkpaymentreceivedbeforecompleting", dc), _checkPaymentReceivedBeforeCompleting);
            _filterSkipOustandingTickets = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("filterskipoustandingtickets", dc), _filterSkipOustandingTickets);
            _filterMaterialOustandingTickets = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("filtermaterialoustandingtickets", dc), _filterMaterialOustandingTickets);
            _hideOTSCompleteButtonForCancelledJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("hideotscompletebuttonforcancelledjobs", dc), _hideOTSCompleteButtonForCancelledJobs);
            // The key maxuploaddocumentfilesize does not follow the field's name. Searching the
            // code for the field name will not show where the value is stored; search for the
            // literal instead.
            _documentMaxUploadSize = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("maxuploaddocumentfilesize", dc), _documentMaxUploadSize);
            _batchPrintTemplateId = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("batchprinttemplateId", dc), _batchPrintTemplateId);
            _batchEnableRebate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("batchenablerebate", dc), _batchEnableRebate);
            // _defaultBatchUnit is kept as raw text. The numeric batch limits two lines below are
            // converted to decimals, but the unit is not converted or validated here.
            _defaultBatchUnit = SettingsHelper.LoadSetting("defaultbatchunit", dc) ?? _defaultBatchUnit;
            _extendedLogginEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("logginextendedenabled", dc), _extendedLogginEnabled);
            // This decimal limit goes through CastAsDecimal with the current value as the
            // fallback. Any separator or culture handling for text such as "12.5" happens inside
            // CastAsDecimal, not here.
            _batchMaxQty = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("defaultbatchmaxqty", dc), _batchMaxQty);
            // This is the weight limit counterpart of the quantity limit above. The two are
            // independent reads, and neither is checked against the other.
            _batchMaxWeight = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("defaultbatchmaxweight", dc), _batchMaxWeight);
            _getNextTicketNoFromSystem = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("batchgetnextticketnofromsystem", dc), _getNextTicketNoFromSystem);
            // The key literal batchticketnossalphanumeric is what is looked up. The field name
            // does not affect the lookup.
            _batchTicketNoIsAlphanumeric = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("batchticketnossalphanumeric", dc), _batchTicketNoIsAlphanumeric);
            _batchOrderTicketsByTicketNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("batchorderticketsbyticketno", dc), _batchOrderTicketsByTicketNo);
            _DuplicatedMobileNotification = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("duplicatedmobilenotification", dc), _DuplicatedMobileNotification);
            _skipJobUpdateMobileNotification = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipjobupdatemobilenotification", dc), _skipJobUpdateMobileNotification);
            // The geocode URL is text with the null-only rule. The next line's _geocodeType is
            // read separately, so a URL can be present while the type falls back, or the reverse.
            _geocodeUrl = SettingsHelper.LoadSetting("geocodeurl", dc) ?? _geocodeUrl;
            // This enum is parsed by AppConfig.CastAsEnum below, not by SettingsHelper. The
            // generic type is inferred from _geocodeType, so that field's enum type decides which
            // names and numbers are accepted. An unparsable entry leaves the field as it was.
            _geocodeType = CastAsEnum(SettingsHelper.LoadSetting("geocodetype", dc), _geocodeType);
            _enableSiteAlertSounds = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enablesitealertsounds", dc), _enableSiteAlertSounds);
            _showTonnageInOutLoads = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showtonnageinoutloads", dc), _showTonnageInOutLoads);
            _includeCashAccountWithInCreditLimitPercentage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("includecashaccountwithincreditlimitpercentage", dc), _includeCashAccountWithInCreditLimitPercentage);
            _enableRememberUrls = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enablerememberurls", dc), _enableRememberUrls);
            // This is one of the keys written with capital letters inside. It is passed to
            // LoadSetting exactly as written.
            _enableMobileMessengerServerMessages = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enableMobileMessengerServerMessages", dc), _enableMobileMessengerServerMessages);
            _favouritesEnable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("favouritesenable", dc), _favouritesEnable);
            // The three quote-instead-of flags for skip, material and trade are independent keys.
            // Enabling one in the store has no effect on the other two.
            _srcShowQuoteInsteadOfSkip = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("srcshowquoteinsteadofskip", dc), _srcShowQuoteInsteadOfSkip);
            _srcShowQuoteInsteadOfMaterial = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("srcshowquoteinsteadofmaterial", dc), _srcShowQuoteInsteadOfMaterial);
            _srcShowQuoteInsteadOfTrade = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("srcshowquoteinsteadoftrade", dc), _srcShowQuoteInsteadOfTrade);
            _useUrlManagement = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("useurlmanagement", dc), _useUrlManagement);
            // _autoTickSendContactSmsAccountType is read as raw text under the null-only rule. The
            // material and skip groups each load their own field of the same name from their own
            // keys, so this top-level copy is separate from those.
            _autoTickSendContactSmsAccountType = SettingsHelper.LoadSetting("rmcautoticketsendcontactsmsAccType", dc) ?? _autoTickSendContactSmsAccountType;

            // Company information comes from a SettingsHelper call that receives the data context
            // directly. It is not parsed from a single setting string on this object.
            _companyInformation = SettingsHelper.LoadCompanyInfo(dc);
            // PriceLookup is the only group here constructed with the data context as an argument.
            // The groups below are created with no arguments and load later through LoadSettings.
            _PriceLookup = new PriceLookup(dc);
            // Every group is constructed first and loaded afterwards. Thirteen of the groups
            // created in this block never get a LoadSettings call in this constructor: _webPortal,
            // _stockControl, _quickSearch, _jobs, _thirdPartyPortal, _haz, _price, _agency, _rmc,
            // _loadAnalysis, _image, _signature and _database. They hold whatever their own
            // constructors set.
            _webPortal = new WebPortalObject();
            _stockControl = new StockControlObject();
            _quickSearch = new QuickSearchObject();
            _jobs = new JobsObject();
            _defaults = new DefaultObject();
            _smartWaste = new SmartWasteObject();
            // _solderia is a SolderiaObject, whose loader reads the solderia_ keys further down
            // this file.
            _solderia = new SolderiaObject();
            _thirdPartyPortal = new ThirdPartyPortalObject();
            _haz = new HazObject();
            _orders = new OrdersObject();
            // _products is of type ProductSettings, unlike the other groups whose types end in
            // Object. It is loaded in the block below like the rest.
            _products = new ProductSettings();
            _price = new PriceObject();
            _invoice = new InvoiceObject();
            // The field is _selfBilled but its type is SelfBuildObject. Its loader reads the
            // selfbilled document number, template and nominal code keys.
            _selfBilled = new SelfBuildObject();
            _mapping = new MappingObject();
            _email = new EmailObject();
            _agency = new AgencyObject();
            _mobileSite = new MobileSiteObject();
            _rmc = new RMCObject();
            _loadAnalysis = new LoadAnalysisObject();
            _vehicle = new VehicleObject();
            _texting = new TextingObject();
            _payment = new PaymentObject();
            _image = new ImageObject();
            _signature = new SignatureObject();
            _template = new TemplateObject();
            _crossHire = new CrossHireObject();
            _skip = new SkipObject();
            _material = new MaterialObject();
            _weighbridge = new WeighbridgeObject();
            _nonFerrous = new NonFerrousObject();
            _letter = new LetterObject();
            _trade = new TradeObject();
            // This top-level arrears group is created here and loaded directly further down.
            // TradeObject's loader separately loads whatever arrears object the trade group itself
            // holds.
            _arrearsEmptyCharge = new ArrearsEmptyChargeObject();
            _operation = new OperationsObject();
            _tracking = new TrackingObject();
            _account = new AccountObject();
            _activeUsers = new ActiveUsersObject();
            _address = new AddressObject();
            _adobeSign = new AdobeSignObject();
            _database = new DataBaseObject();
            // The finance group owns three optional children: credit control, multi company and
            // third party. They are only loaded through the finance loader, never from this
            // constructor.
            _finance = new FinanceObject();
            _support = new SupportObject();
            _postcode = new PostcodeLookupObject();
            _quote = new QuoteObject();
            _report = new ReportObject();
            _batch = new BatchObject();
            // The field name ends in Object, unlike its neighbours. It holds a TicketReviewObject
            // and is loaded with the others below.
            _ticketReviewObject = new TicketReviewObject();
            _mobile = new MobileObject();
            _purchasing = new PurchasingObject();
            _rebates = new RebatesObject();
            _transaction = new TransactionObject();
            _documents = new DocumentObject();
            _preferences = new PreferencesObject();
            _messenger = new MessengerObject();
            _notifications = new NotificationsObject();
            _lookups = new LookupsObject();
            _suppliers = new SuppliersObject();
            _outlets = new OutletsObject();
            // Loading begins only after every group exists. Each loader assigns its own fields
            // and, where present, its own children. No loader here reads another group's fields,
            // so the order within this block does not change any value.
            _defaults.LoadSettings();
            _smartWaste.LoadSettings();
            _solderia.LoadSettings();
            _orders.LoadSettings();
            _products.LoadSettings();
            // The invoice loader is the one place where an integer fallback is a literal.
            // _vatDecimalPlaces is set to 3 whenever CastAsInt falls back, rather than kept at its
            // initializer.
            _invoice.LoadSettings();
            _selfBilled.LoadSettings();
            _mapping.LoadSettings();
            // The email loader also loads its EmailRulesObject child when the email group holds
            // one. When the child is null, it stays null.
            _email.LoadSettings();
            _mobileSite.LoadSettings();
            _vehicle.LoadSettings();
            _texting.LoadSettings();
            _payment.LoadSettings();
            _template.LoadSettings();
            _crossHire.LoadSettings();
            // The skip loader finishes by loading its _autoWaitingTime child if that child is set.
            _skip.LoadSettings();
            // The material loader finishes by loading its _scheduler child if that child is set.
            _material.LoadSettings();
            // The weighbridge loader finishes by loading its _partLoad child if that child is set.
            _weighbridge.LoadSettings();
            _nonFerrous.LoadSettings();
            _letter.LoadSettings();
            // The trade loader loads the trade group's own _arrearsEmptyCharge when it is not
            // null. The keys it reads are the same four tradearrearsempty keys read on the next
            // line.
            _trade.LoadSettings();
            // The top-level arrears group is loaded here directly. Whichever
            // ArrearsEmptyChargeObject runs LoadSettings reads the same four keys, so both the
            // trade child and this instance receive identical stored values.
            _arrearsEmptyCharge.LoadSettings();
            _operation.LoadSettings();
            _tracking.LoadSettings();
            _account.LoadSettings();
            _activeUsers.LoadSettings();
            _address.LoadSettings();
            _adobeSign.LoadSettings();
            // The finance loader runs its own keys first, then loads credit control, multi company
            // and third party, each only if that child object exists.
            _finance.LoadSettings();
            _support.LoadSettings();
            _postcode.LoadSettings();
            _quote.LoadSettings();
            _report.LoadSettings();
            // The batch group loads two flags. The batch limits and ticket number flags read
            // earlier live on this top-level object, not on _batch.
            _batch.LoadSettings();
            _ticketReviewObject.LoadSettings();
            _mobile.LoadSettings();
            _purchasing.LoadSettings();
            _rebates.LoadSettings();
            _transaction.LoadSettings();
            _documents.LoadSettings();
            _preferences.LoadSettings();
            _messenger.LoadSettings();
            _notifications.LoadSettings();
            _lookups.LoadSettings();
            _suppliers.LoadSettings();
            // This is the last load call. Nothing in this file reads the store again after
            // construction, so this instance reflects the values stored at the moment it was
            // built.
            _outlets.LoadSettings();
        }

        /// <summary>
        /// Enum settings are stored as the member name or its number; anything else keeps the default.
        /// </summary>
        private static T CastAsEnum<T>(string value, T defaultValue) where T : struct
        {
            // This is the out target for Enum.TryParse. It is returned only when TryParse reports
            // success, so its value after a failed parse is never used.
            T result;
            // IsNullOrEmpty short-circuits, so null and "" never reach TryParse. ignoreCase is
            // true, so "Foo", "foo" and "FOO" match the same member. Enum.TryParse also accepts a
            // numeric string and returns that number even if no member has it: stored "7" yields
            // (T)7. A comma-separated list of names is accepted and combined. Because T is
            // constrained only to struct, a non-enum type argument makes TryParse throw
            // ArgumentException.
            if (!string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out result))
            {
                // The parsed value is returned without an Enum.IsDefined check. Any number the
                // underlying type can hold passes through.
                return result;
            }
            // Null, empty or unparsable text returns the caller's default. Every caller in this
            // file passes the field's own current value, so a bad or missing entry leaves that
            // field exactly as it was.
            return defaultValue;
        }

        /// <summary>
        /// This is the nullable counterpart of CastAsEnum and uses the same parsing rules. The
        /// default may itself be null, so a missing or unparsable entry can produce null instead of
        /// a member.
        /// </summary>
        private static T? CastAsNullableEnum<T>(string value, T? defaultValue) where T : struct
        {
            T result;
            // This is the same case-insensitive parse with the same numeric and comma-list
            // acceptance. On success the T result converts implicitly to T?, so this path never
            // returns null.
            if (!string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out result))
            {
                return result;
            }
            // The default is returned unchanged, including when it is null. A null default
            // therefore means "no value" rather than a fallback member.
            return defaultValue;
        }

        public partial class AccountObject
        {
            /// <summary>
            /// Loads the account screen flags and four reference labels. Each flag passes its
            /// current value to CastAsBool as the fallback. The labels use the ?? rule, so only a
            /// null lookup keeps an initializer, and a stored empty label becomes "". Like every
            /// group loader, it only assigns fields and writes nothing back.
            /// </summary>
            internal void LoadSettings()
            {
                // Keys in this group mix the acc, account and account_ prefixes, and some have no
                // prefix at all. Each line's literal is the only thing that picks the entry, so
                // keep it exactly when editing.
                _showPrimaryAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accshowprimaryaddress", dc), _showPrimaryAddress);
                _showNomAndRefFields = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accnomreffields", dc), _showNomAndRefFields);
                _showNotesOnOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accshownotesonorder", dc), _showNotesOnOrder);
                _showNotesOnAcc = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accshownotesonacc", dc), _showNotesOnAcc);
                _showNotesOnQuote = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accshownotesonquote", dc), _showNotesOnQuote);
                // This hides the outstanding balance on the account. A separate flag with a
                // different key, hideoutstandingbalanceifaccount, is loaded by
                // CreditControlObject, and the two are independent.
                _hideOutstandingBalance = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("acchideoutstandingbalance", dc), _hideOutstandingBalance);
                _popSearchShowName = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accpopsearchshowname", dc), _popSearchShowName);
                _propogateLiveStatusDown = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accpropogatelivestatusdowntoaddress", dc), _propogateLiveStatusDown);
                // The sales rep requirement for accounts is its own key. Skip orders and top-level
                // orders read their own sales-rep-required keys elsewhere, so each module's
                // requirement is set separately.
                _salesRepRequiredOnAccount = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("salesreprequiredonaccount", dc), _salesRepRequiredOnAccount);
                _customerSegmentRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("account_customersegmentrequired", dc), _customerSegmentRequired);
                _AccountContactButtonVisible = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountaddcontactvisible", dc), _AccountContactButtonVisible);
                _UseAddREIIfAddressGroupingL1 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("useaddressreiifaddressgroupingl1", dc), _UseAddREIIfAddressGroupingL1);
                // The six contact-mandatory flags on this and the next five lines each have their
                // own key. Setting one in the store does not change the others, so any combined
                // requirement must be expressed by setting each key.
                _AccountContactFirstNameMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountcontactfirstnamemandatory", dc), _AccountContactFirstNameMandatory);
                _AccountContactSurnameMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountcontactsurnamemandatory", dc), _AccountContactSurnameMandatory);
                _AccountContactEmailMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountcontactemailmandatory", dc), _AccountContactEmailMandatory);
                _AccountContactPhoneNoMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountcontactphonenomandatory", dc), _AccountContactPhoneNoMandatory);
                _AccountContactMobPhoneNoMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountcontactmobphonenomandatory", dc), _AccountContactMobPhoneNoMandatory);
                _AccountContactTypeMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountcontacttypemandatory", dc), _AccountContactTypeMandatory);
                // These display flags are independent reads. None of them depends on a value
                // loaded earlier in this method.
                _showTradeStats = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accshowtradestats", dc), _showTradeStats);
                _showMainContactDetail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accshowmaincontactdetail", dc), _showMainContactDetail);
                _showCustomerSegment = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accshowcustomersegment", dc), _showCustomerSegment);
                _showTransactionDataGrid = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accshowtransactiondatagrid", dc), _showTransactionDataGrid);
                _showContainerInPricesTable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accshowcontainerinpricestable", dc), _showContainerInPricesTable);
                _defaultShowAddressPricesInPricesTable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accdefaultshowaddresspricesinpricestable", dc), _defaultShowAddressPricesInPricesTable);
                _showOnStopPanel = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accshowonstoppanel", dc), _showOnStopPanel);
                _stopOrderCreationWhenInactive = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("stopordercreationwheninactive", dc), _stopOrderCreationWhenInactive);
                // Reference names 1 to 4 keep their initializers only when LoadSetting returns
                // null. Any non-null text, even "", becomes the label.
                _reference1Name = SettingsHelper.LoadSetting("account_reference1name", dc) ?? _reference1Name;
                _reference2Name = SettingsHelper.LoadSetting("account_reference2name", dc) ?? _reference2Name;
                _reference3Name = SettingsHelper.LoadSetting("account_reference3name", dc) ?? _reference3Name;
                _reference4Name = SettingsHelper.LoadSetting("account_reference4name", dc) ?? _reference4Name;
            }
        }

        public partial class ActiveUsersObject
        {
            /// <summary>
            /// Similar keys hold different types here. usersetting5 is text, usersetting4 is a
            /// flag, and 1 to 3 are integers. Changing how a key is stored must match the cast used
            /// on that key's line.
            /// </summary>
            internal void LoadSettings()
            {
                // This is text under the null-only rule. Unlike its numbered siblings, no
                // conversion is attempted.
                _userSetting5 = SettingsHelper.LoadSetting("usersetting5", dc) ?? _userSetting5;
                // The flag is read through CastAsBool with the current value as the fallback.
                _userSetting4 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("usersetting4", dc), _userSetting4);
                // Settings 1, 2 and 3 on this and the next two lines are integers via CastAsInt,
                // each falling back to its own current value.
                _userSetting1 = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("usersetting1", dc), _userSetting1);
                _userSetting2 = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("usersetting2", dc), _userSetting2);
                _userSetting3 = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("usersetting3", dc), _userSetting3);
            }
        }

        public partial class AddressObject
        {
            /// <summary>
            /// Loads address screen flags and one text value. There are no integer or enum settings
            /// in this group, so every line uses either CastAsBool or the ?? text rule.
            /// </summary>
            internal void LoadSettings()
            {
                // The external reference display flag and the auto-increment flag on the next line
                // are separate keys. Turning one on in the store does not imply the other.
                _showExtRefFields = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addshowexternalreffields", dc), _showExtRefFields);
                _autoIncrementExtRef1Field = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addautoincrmentextref1field", dc), _autoIncrementExtRef1Field);
                // The last auto-increment value is kept as text under the null-only rule. Nothing
                // here parses it as a number, and this loader never writes it back.
                _autoIncrementExtRef1LastValue = SettingsHelper.LoadSetting("addautoincrmentextref1lastvalue", dc) ?? _autoIncrementExtRef1LastValue;
                _AddressContactButtonVisible = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addressaddcontactvisible", dc), _AddressContactButtonVisible);
                _useDefaultOrderNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addusedefaultorderno", dc), _useDefaultOrderNo);
                _addressEnableAutoComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addenableautocomplete", dc), _addressEnableAutoComplete);
                _addressIncludeExtRef1InSearch = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addincludeextref1insearch", dc), _addressIncludeExtRef1InSearch);
                // Notes-on-quote and notes-on-order for addresses use keys distinct from the
                // account group's similarly named flags. An address and an account can therefore
                // be configured differently.
                _showNotesOnQuote = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addressshownotesonquote", dc), _showNotesOnQuote);
                _showNotesOnOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addressshownotesonorder", dc), _showNotesOnOrder);
                _showAccNoInSearchRes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showaccnoinsearchres", dc), _showAccNoInSearchRes);
                _showPriceBands = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showpricebands", dc), _showPriceBands);
                _enableSiteSpend = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enablesitespend", dc), _enableSiteSpend);
                _enablePinnedImages = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addressenablepinnedimages", dc), _enablePinnedImages);
                _defaultPriceActive = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addressdefaultpriceactive", dc), _defaultPriceActive);
                _hidePriceCreateOrderWhenAddressNotLive = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addresshidepricecreateorderwhenaddressnotlive", dc), _hidePriceCreateOrderWhenAddressNotLive);
                _showExtraCountyField = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addressshowextracountyfield", dc), _showExtraCountyField);
                _siteAccessTimesRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addresssiteaccesstimesrequired", dc), _siteAccessTimesRequired);
                // The on-stop panel flag here reads addshowonstoppanel, while the account group
                // reads accshowonstoppanel. They are separate settings.
                _showOnStopPanel = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("addshowonstoppanel", dc), _showOnStopPanel);
                // _IsAddressMandatory and _AreaRequired, on the next line, read isaddressmandatory
                // and isareamandatory. The key and field names differ, so trace them by key.
                _IsAddressMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("isaddressmandatory", dc), _IsAddressMandatory);
                _AreaRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("isareamandatory", dc), _AreaRequired);
                _enableSiteLevelDOC = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enablesiteleveldoc", dc), _enableSiteLevelDOC);
            }
        }

        public partial class AdobeSignObject
        {
            /// <summary>
            /// Loads connection values for an external signing service. All of them are text under
            /// the ?? rule except one flag. Nothing is validated or combined here: each value is
            /// stored exactly as returned or left at its initializer.
            /// </summary>
            internal void LoadSettings()
            {
                // The OAuth URL, client id, client secret, scope and redirect URL on the next
                // lines are each separate text reads. Any of them may be null-defaulted while the
                // others are set.
                _oAuthUrl = SettingsHelper.LoadSetting("adobesign_oauthurl", dc) ?? _oAuthUrl;
                _clientId = SettingsHelper.LoadSetting("adobesign_clientid", dc) ?? _clientId;
                _clientSecret = SettingsHelper.LoadSetting("adobesign_clientsecret", dc) ?? _clientSecret;
                _scope = SettingsHelper.LoadSetting("adobesign_scope", dc) ?? _scope;
                _redirectUrl = SettingsHelper.LoadSetting("adobesign_redirecturl", dc) ?? _redirectUrl;
                _integrationKey = SettingsHelper.LoadSetting("adobesign_integrationkey", dc) ?? _integrationKey;
                // The refresh token expiry is held as text, not converted to hours. A value such
                // as "24" stays the string "24", and non-numeric text is accepted here.
                _refreshTokenExpiryInHours = SettingsHelper.LoadSetting("adobesign_refreshtokenexpiryinhours", dc) ?? _refreshTokenExpiryInHours;
                // This is the only flag in the group, read through CastAsBool with its current
                // value as the fallback.
                _enableDutyOfCare = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("adobesign_enabledutyofcare", dc), _enableDutyOfCare);
                _tokenRequestCode = SettingsHelper.LoadSetting("adobesign_tokenrequestcode", dc) ?? _tokenRequestCode;
                // The refresh token is only read here. No line in this file stores a new token
                // back to the store.
                _refreshToken = SettingsHelper.LoadSetting("adobesign_refreshtoken", dc) ?? _refreshToken;
                // The API URL is a separate setting from the OAuth URL read first. Both are text
                // and independent.
                _apiUrl = SettingsHelper.LoadSetting("adobesign_apiurl", dc) ?? _apiUrl;
            }
        }

        public partial class ArrearsEmptyChargeObject
        {
            /// <summary>
            /// Loads four keys that all begin with tradearrearsempty. The same method serves both
            /// the top-level instance and the trade group's child, so any instance gets identical
            /// values.
            /// </summary>
            internal void LoadSettings()
            {
                _enabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradearrearsemptyenabled", dc), _enabled);
                // _minCount and _price on the next line are kept as text, not numbers. A stored
                // "3" arrives as the string "3", and the initializer survives only when the lookup
                // returns null.
                _minCount = SettingsHelper.LoadSetting("tradearrearsemptymincount", dc) ?? _minCount;
                _price = SettingsHelper.LoadSetting("tradearrearsemptyprice", dc) ?? _price;
                // _asPercent is a separate flag. This loader does not combine it with _price or
                // check the price's form.
                _asPercent = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradearrearsemptyaspercent", dc), _asPercent);
            }
        }

        public partial class BatchObject
        {
            /// <summary>
            /// Loads two batch flags. The batch limits and ticket flags read in the AppConfig
            /// constructor are separate settings on the top-level object.
            /// </summary>
            internal void LoadSettings()
            {
                // This is read with CastAsBool, falling back to the current value.
                _noPriceThenTaxAlwaysInc = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("batchnopricethentaxalwaysinc", dc), _noPriceThenTaxAlwaysInc);
                _batchAllowPriceRefreshIfPriceHasValue = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("batchallowpricerefreshifpricehasvalue", dc), _batchAllowPriceRefreshIfPriceHasValue);
            }
        }

        public partial class CreditControlObject
        {
            /// <summary>
            /// Loaded only from FinanceObject.LoadSettings, and only when the finance group's
            /// _creditControl is not null. The constructor never calls this method directly. It
            /// mixes flags, text values and two enums; the text values are stored as returned with
            /// no parsing.
            /// </summary>
            internal void LoadSettings()
            {
                _enableExternalIntegration = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccenableexternalintegration", dc), _enableExternalIntegration);
                // The version number is text from ccversionno and is not converted to a number.
                _version = SettingsHelper.LoadSetting("ccversionno", dc) ?? _version;
                // The username and the password on the next line are plain text reads under the
                // null-only rule. They are stored as they come from LoadSetting.
                _username = SettingsHelper.LoadSetting("ccusername", dc) ?? _username;
                _password = SettingsHelper.LoadSetting("ccpassword", dc) ?? _password;
                _includeSpaceBetweenSalesAnalysisNominalCodes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludespacebetweensalesanalysisnominalcodes", dc), _includeSpaceBetweenSalesAnalysisNominalCodes);
                // The consumer key and secret are text. An empty stored value replaces the
                // initializer with "", because only null falls back.
                _xeroConsumerKey = SettingsHelper.LoadSetting("xeroconsumerkey", dc) ?? _xeroConsumerKey;
                _xeroConsumerSecret = SettingsHelper.LoadSetting("xeroconsumersecret", dc) ?? _xeroConsumerSecret;
                // _regionOpera is parsed by AppConfig's private static CastAsEnum. A nested class
                // may call its outer class's private static members, which is why the call is
                // unqualified. An unparsable entry leaves the field unchanged.
                _regionOpera = CastAsEnum(SettingsHelper.LoadSetting("ccregionopera", dc), _regionOpera);
                // The analysis territory is text with no parse. It is independent of the region
                // enum on the line above.
                _analysisTerritoryOpera = SettingsHelper.LoadSetting("ccanalysisterritoryopera", dc) ?? _analysisTerritoryOpera;
                _exportOperaDBFFiles = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccexportoperadbffiles", dc), _exportOperaDBFFiles);
                _xeroInvoiceStatusCode = SettingsHelper.LoadSetting("xeroinvoicestatuscode", dc) ?? _xeroInvoiceStatusCode;
                _xeroUseTest = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("xerousetest", dc), _xeroUseTest);
                _xeroOnlyImportWithAccountNumber = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("xeroonlyimportwithaccountnumber", dc), _xeroOnlyImportWithAccountNumber);
                // The split-haulage flag and the split-tax flag on the next line are independent.
                // This loader does not check that they are consistent.
                _splitHaulageNominalOpera = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccsplithaulagenominalopera", dc), _splitHaulageNominalOpera);
                _splitTaxNominal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccsplittaxnominal", dc), _splitTaxNominal);
                _useSeperatedNominalOpera = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccuseseperatednominalopera", dc), _useSeperatedNominalOpera);
                _includeDeptNoSage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), _includeDeptNoSage);
                _haulageOnSeperateLineSage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cchaulageonseperatelinesage", dc), _haulageOnSeperateLineSage);
                _postSIOnlySage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpostsionlysage", dc), _postSIOnlySage);
                _postZeroValInvoicesSage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpostzerovalinvoicessage", dc), _postZeroValInvoicesSage);
                _postImagesToExternalProvider = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpostimagestoexternalprovider", dc), _postImagesToExternalProvider);
                // The four sage200 posting flags on this and the next three lines each have their
                // own key, and none depends on another.
                _sage200UseTermsQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpostingsage200usetermsqty", dc), _sage200UseTermsQty);
                _sage200PostHaulageNominals = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpostingsage200posthaulagenominals", dc), _sage200PostHaulageNominals);
                _sage200GroupPostingByProductDepCostCentres = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpostingsage200grouppostingbyproductdepcostcentres", dc), _sage200GroupPostingByProductDepCostCentres);
                _sage200SubtractTaxFromNet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpostingsage200subtracttaxfromnet", dc), _sage200SubtractTaxFromNet);
                // _localPath and paths 1 to 4 on the next lines are independent text settings. An
                // empty stored path replaces the default with "" because only null falls back, and
                // no path is checked for existence.
                _localPath = SettingsHelper.LoadSetting("cclocalpath", dc) ?? _localPath;
                _localPath1 = SettingsHelper.LoadSetting("cclocalpath1", dc) ?? _localPath1;
                _localPath2 = SettingsHelper.LoadSetting("cclocalpath2", dc) ?? _localPath2;
                _localPath3 = SettingsHelper.LoadSetting("cclocalpath3", dc) ?? _localPath3;
                _localPath4 = SettingsHelper.LoadSetting("cclocalpath4", dc) ?? _localPath4;
                // The credit limit, account status and on-stop external flags on this and the next
                // two lines are separate keys, each falling back to its own current value.
                _creditLimitExternal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cccreditlimitexternal", dc), _creditLimitExternal);
                _accountStatusExternal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccaccountstatusexternal", dc), _accountStatusExternal);
                _accountOnStopExternal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccaccountonstopexternal", dc), _accountOnStopExternal);
                // The warn and stop flags for committed-above-limit are separate settings. Both
                // may be true at once; this loader does not resolve them.
                _warningIfCommittedAboveCreditLimit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccwarningifcommittedabovecreditlimit", dc), _warningIfCommittedAboveCreditLimit);
                _stopIfCommittedAboveCreditLimit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccstopifcommittedabovecreditlimit", dc), _stopIfCommittedAboveCreditLimit);
                // The weighbridge stop flag has its own key. It is not derived from the general
                // stop flag on the previous line.
                _stopIfCommittedAboveCreditLimitOnWeighbridge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccstopifcommittedabovecreditlimitonweighbridge", dc), _stopIfCommittedAboveCreditLimitOnWeighbridge);
                _disableJobViaOrderCreditCheck = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("disablejobviaordercreditcheck", dc), _disableJobViaOrderCreditCheck);
                _checkCreditLimitSkipOST = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cccheckcreditlimitskipost", dc), _checkCreditLimitSkipOST);
                _checkCreditLimitPortalRequests = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cccheckcreditlimitportalrequests", dc), _checkCreditLimitPortalRequests);
                _emailWhenExtensionApplied = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccemailwhenextensionapplied", dc), _emailWhenExtensionApplied);
                _emailWhenCreditLimitWarningShown = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccemailwhencreditlimitwarningshown", dc), _emailWhenCreditLimitWarningShown);
                _emailWhenCreditLimitWarningShownAndJobCreated = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccemailwhencreditlimitwarningshownandjobcreated", dc), _emailWhenCreditLimitWarningShownAndJobCreated);
                // This value is text even though the neighbouring keys are flags. It is stored as
                // returned and not cast to bool.
                _emailIfCommittedAboveCreditLimit = SettingsHelper.LoadSetting("ccemailifcommittedabovecreditlimit", dc) ?? _emailIfCommittedAboveCreditLimit;
                _ifCommittedAboveCreditLimitHideValue = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccifcommittedabovecreditlimithidevalues", dc), _ifCommittedAboveCreditLimitHideValue);
                // The order, trade and weighbridge warn/stop pairs in this block are six
                // independent flags. Which one takes effect when both warn and stop are true is
                // decided by the code that reads them, not here.
                _onStopOrderCreationWarn = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cconstopordercreationwarn", dc), _onStopOrderCreationWarn);
                _onStopOrderCreationStop = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cconstopordercreationstop", dc), _onStopOrderCreationStop);
                _onStopTradeCreationWarn = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cconstoptradecreationwarn", dc), _onStopTradeCreationWarn);
                _onStopTradeCreationStop = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cconstoptradecreationstop", dc), _onStopTradeCreationStop);
                _onStopTradeInvoiceStop = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cconstoptradeinvoicestop", dc), _onStopTradeInvoiceStop);
                _autoSetOnStopWhenCreditLimitExceeded = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccautosetonstopwhencreditlimitexceeded", dc), _autoSetOnStopWhenCreditLimitExceeded);
                _paymentDueCreationStop = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpaymentduecreationstop", dc), _paymentDueCreationStop);
                _preventJobCreationWhenMoneyOutstandingFlagged = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpreventjobcreationwhenmoneyoutstandingflagged", dc), _preventJobCreationWhenMoneyOutstandingFlagged);
                _preventJobCreationWhenCreditLimitExceeded = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpreventjobcreationwhencreditlimitexceeded", dc), _preventJobCreationWhenCreditLimitExceeded);
                _weighbridgeWarnWhenCreditLimitExceeded = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccweighbridgewarnwhencreditlimitexceeded", dc), _weighbridgeWarnWhenCreditLimitExceeded);
                // The approaching-limit alert is held as text, so a stored "90" stays "90". Any
                // numeric use converts it later.
                _approachingCreditLimitAlert = SettingsHelper.LoadSetting("ccapproachingcreditlimitalert", dc) ?? _approachingCreditLimitAlert;
                _onStopWeighbridgeCreationWarn = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cconstopweighbridgecreationwarn", dc), _onStopWeighbridgeCreationWarn);
                _onStopWeighbridgeCreationStop = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cconstopweighbridgecreationstop", dc), _onStopWeighbridgeCreationStop);
                _retreiveStatusOnPageLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccretreivestatusonpageload", dc), _retreiveStatusOnPageLoad);
                _useSageAccountStatusCashFlag = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccusesageaccountstatuscashflag", dc), _useSageAccountStatusCashFlag);
                // The field _moveCustomerBalanceFileAfterImport reads the key
                // ccmovecustbalacefileafterimport. Tracing must use the literal as written.
                _moveCustomerBalanceFileAfterImport = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccmovecustbalacefileafterimport", dc), _moveCustomerBalanceFileAfterImport);
                _allowEmailInvoiceFlagUpdate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccallowemailinvoiceflagupdate", dc), _allowEmailInvoiceFlagUpdate);
                _allowEmailInvoiceFlagUpdateAndSwitchAccountFlag = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccallowemailinvoiceflagupdateandswitchaccountflag", dc), _allowEmailInvoiceFlagUpdateAndSwitchAccountFlag);
                _allowEmailDOCFlagUpdate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccallowemaildocflagupdate", dc), _allowEmailDOCFlagUpdate);
                // The bank code is text with the null-only rule.
                _bankCode = SettingsHelper.LoadSetting("ccbankcode", dc) ?? _bankCode;
                // The credit limit day allowance is also text rather than an integer. The
                // similarly named skip setting further down is text as well.
                _creditLimitDayAllowance = SettingsHelper.LoadSetting("cccreditlimitdayallowance", dc) ?? _creditLimitDayAllowance;
                _weighbridgeAccSelectCheckCreditLimit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccweighbridgeaccselectcheckcreditlimit", dc), _weighbridgeAccSelectCheckCreditLimit);
                _weighbridgeEmailIfJobPushesOverCreditLimit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccweighbridgeemailifjobpushesovercreditlimit", dc), _weighbridgeEmailIfJobPushesOverCreditLimit);
                _sage200AddressMappingLine1 = SettingsHelper.LoadSetting("ccsage200addressmappingline1", dc) ?? _sage200AddressMappingLine1;
                _sage200AddressMappingLine2 = SettingsHelper.LoadSetting("ccsage200addressmappingline2", dc) ?? _sage200AddressMappingLine2;
                _sage200AddressMappingLine3 = SettingsHelper.LoadSetting("ccsage200addressmappingline3", dc) ?? _sage200AddressMappingLine3;
                _sage200AddressMappingLine4 = SettingsHelper.LoadSetting("ccsage200addressmappingline4", dc) ?? _sage200AddressMappingLine4;
                // The key sage200source has no cc prefix. It belongs to this group only because
                // this loader reads it.
                _sage200Source = SettingsHelper.LoadSetting("sage200source", dc) ?? _sage200Source;
                _owingIsSalesUnpostedInoicesAndUninvoicedTickets = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("owingissalesunpostedinoicesanduninvoicedtickets", dc), _owingIsSalesUnpostedInoicesAndUninvoicedTickets);
                _hideOutstandingBalanceIfAccount = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("hideoutstandingbalanceifaccount", dc), _hideOutstandingBalanceIfAccount);
                // The homepage credit limit percentage is text; nothing here parses or
                // range-checks it.
                _homepageCreditLimitPercentage = SettingsHelper.LoadSetting("cchomepagecreditlimitpercentage", dc) ?? _homepageCreditLimitPercentage;
                // The key carries an accountsync prefix rather than cc. The literal alone selects
                // the stored entry.
                _turnOffAccountEmailInvoices = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountsyncturnaccemailinvoicesoff", dc), _turnOffAccountEmailInvoices);
                // _externalSystem is an enum read last in this loader. An unknown name or number
                // keeps its current value. A numeric string with no defined member is still
                // accepted, as CastAsEnum describes.
                _externalSystem = CastAsEnum(SettingsHelper.LoadSetting("ccexternalsystem", dc), _externalSystem);
            }
        }

        public partial class CrossHireObject
        {
            /// <summary>
            /// Loads the single cross hire setting as text under the null-only rule.
            /// </summary>
            internal void LoadSettings()
            {
                // The email text is stored as one string and used verbatim. This loader performs
                // no template expansion.
                _poEmailText = SettingsHelper.LoadSetting("chpoemailtext", dc) ?? _poEmailText;
            }
        }

        public partial class DefaultObject
        {
            /// <summary>
            /// Loads defaults for new records. Flags pass their current value to CastAsBool, a few
            /// values stay as text, and codes, terms and grouping levels go through CastAsInt.
            /// </summary>
            internal void LoadSettings()
            {
                _congestionCharge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultcongestioncharge", dc), _congestionCharge);
                _emailInvoices = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultemailinvoices", dc), _emailInvoices);
                _printInvoices = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultprintinvoices", dc), _printInvoices);
                _disableTicketsOnInvoices = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultdisableticketsoninvoices", dc), _disableTicketsOnInvoices);
                // Priority, load size and order load size on the next two lines are kept as text.
                // For example, a stored "8" stays "8", and no numeric check is made.
                _priority = SettingsHelper.LoadSetting("defaultpriority", dc) ?? _priority;
                _loadSize = SettingsHelper.LoadSetting("defaultloadsize", dc) ?? _loadSize;
                _orderLoadSize = SettingsHelper.LoadSetting("defaultorderloadsize", dc) ?? _orderLoadSize;
                // The keys here mix default, order and unprefixed forms. The literal, not the
                // field name, chooses the entry.
                _showAccountNameInOrderSearch = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showaccountnameinordersearch", dc), _showAccountNameInOrderSearch);
                _enableCRMEvents = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enablecrmevents", dc), _enableCRMEvents);
                _enableCRMCases = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enablecrmcases", dc), _enableCRMCases);
                _enableStopNotesFromBeingEdited = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enablestopnotesfrombeingedited", dc), _enableStopNotesFromBeingEdited);
                _createInvoices = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultcreateinvoices", dc), _createInvoices);
                _noPost = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultnopost", dc), _noPost);
                _internal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultinternal", dc), _internal);
                _orderRefRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultorderrefrequired", dc), _orderRefRequired);
                _accAddZoneRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accaddzonerequired", dc), _accAddZoneRequired);
                _enforcePostcodeOnAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enforcepostcodeonaddress", dc), _enforcePostcodeOnAddress);
                _sicCodeRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("siccoderequired", dc), _sicCodeRequired);
                _jobUniqueOrderNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultjobuniqueorderno", dc), _jobUniqueOrderNo);
                // _invoiceMaxItems and _creditLimit, two lines down, are read as text and not
                // cast. Any numeric conversion must happen where they are used.
                _invoiceMaxItems = SettingsHelper.LoadSetting("defaultinvoicemaxitems", dc) ?? _invoiceMaxItems;
                _invoiceComments = SettingsHelper.LoadSetting("defaultinvoicecomments", dc) ?? _invoiceComments;
                _creditLimit = SettingsHelper.LoadSetting("defaultinvoicecreditlimit", dc) ?? _creditLimit;
                // Invoice terms, VAT code and category on the next lines are integers via
                // CastAsInt, each falling back to its own current value.
                _invoiceTerms = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultinvoiceterms", dc), _invoiceTerms);
                _vatCode = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultvatcode", dc), _vatCode);
                _category = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultcategory", dc), _category);
                // Grouping level 1 for invoices and for trade invoices are separate integers under
                // separate keys.
                _invoiceGroupLevel1 = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultinvoicegrouplevel1", dc), _invoiceGroupLevel1);
                _tradeInvoiceGroupLevel1 = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaulttradeinvoicegrouplevel1", dc), _tradeInvoiceGroupLevel1);
                // Grouping levels 2 and 3 are flags, while level 1 above is an integer. The keys
                // share a prefix but use different casts.
                _invoiceGroupingLevel2 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultinvoicegrouplevel2", dc), _invoiceGroupingLevel2);
                _invoiceGroupingLevel3 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultinvoicegrouplevel3", dc), _invoiceGroupingLevel3);
                // The output grouping for general and trade invoices are two independent integers.
                _invoiceOutputGrouping = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultinvoiceoutputgrouping", dc), _invoiceOutputGrouping);
                _invoiceOutputGroupingTrade = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultinvoiceoutputgroupingtrade", dc), _invoiceOutputGroupingTrade);
                _wasteAnalyzerRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultwasteanalyzerrequired", dc), _wasteAnalyzerRequired);
                // The keys for town zone lookup and town label start with orders, yet the fields
                // live in the defaults group.
                _useTownForZoneLookup = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ordersusetownforzonelookup", dc), _useTownForZoneLookup);
                _showTownLabel = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ordersshowtownlabel", dc), _showTownLabel);
                _useAccInvoiceSettings = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultuseaccinvoicesettings", dc), _useAccInvoiceSettings);
                _useAccAddressSettings = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultuseaccdefaultaddresssetting", dc), _useAccAddressSettings);
                // The alternative price lookup flag and the disable-price-lookup flag on the next
                // line are independent. Both can be true at once after loading.
                _enableDStarPriceLookup = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orderenabledstarpricelookup", dc), _enableDStarPriceLookup);
                _disablePriceLookup = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orderdisablepricelookup", dc), _disablePriceLookup);
                _custOrderNoExcludeCancelledJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ordercustordernoexcludecancelledjobs", dc), _custOrderNoExcludeCancelledJobs);
                _saveNameSurnameSeperately = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultsavenamesurnameseperately", dc), _saveNameSurnameSeperately);
                _contactTypeRequiredOnOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultcontacttyperequiredonorder", dc), _contactTypeRequiredOnOrder);
                // The default site contact type is text under the null-only rule.
                _defaultSiteContactType = SettingsHelper.LoadSetting("defaultdefaultsitecontacttype", dc) ?? _defaultSiteContactType;
                _defaultAddOrderedByToContacts = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultddorderedbytocontacts", dc), _defaultAddOrderedByToContacts);
                // The default warn and stop credit flags, here and two lines down, mirror the
                // credit control flags but read their own keys. They are not copied from that
                // group.
                _defaultCreditLimitCheckWarnIfCommittedAboveCreditLimit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultcreditlimitcheckwarnifcommittedabovecreditlimit", dc), _defaultCreditLimitCheckWarnIfCommittedAboveCreditLimit);
                _copySicCodeFromAccountToAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("copysiccodefromaccounttoaddress", dc), _copySicCodeFromAccountToAddress);
                _defaultCreditLimitCheckStopIfCommittedAboveCreditLimit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultcreditlimitcheckstopifcommittedabovecreditlimit", dc), _defaultCreditLimitCheckStopIfCommittedAboveCreditLimit);
            }
        }

        public partial class DocumentObject
        {
            /// <summary>
            /// Loads document handling flags and one directory setting.
            /// </summary>
            internal void LoadSettings()
            {
                // This flag decides nothing here. It is only read with the current value as the
                // fallback.
                _useVirtualPathDirectories = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("usevirtualpathdirectories", dc), _useVirtualPathDirectories);
                // The auto directory is text, and an empty stored value replaces the default
                // because only null falls back. No path check is done.
                _wasteDocumentAutoDirectory = SettingsHelper.LoadSetting("wastedocumentautodirectory", dc) ?? _wasteDocumentAutoDirectory;
                _wasteDocumentAutoPushPortal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastedocumentautopushportal", dc), _wasteDocumentAutoPushPortal);
                // The field _exlcudeGlobalWithTarget reads documentexcludeglobalwithtarget. Search
                // by the key when tracing.
                _exlcudeGlobalWithTarget = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("documentexcludeglobalwithtarget", dc), _exlcudeGlobalWithTarget);
                _orderCreationMoveGlobal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("documentsordercreationmoveglobal", dc), _orderCreationMoveGlobal);
                _orderCreationMoveSupplier = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("documentsordercreationmovesupplier", dc), _orderCreationMoveSupplier);
            }
        }

        public partial class EmailObject
        {
            /// <summary>
            /// Loads mail server settings, sender identity, per-event send switches with their
            /// subject and body templates, and then the optional rules child. Templates are plain
            /// strings stored verbatim.
            /// </summary>
            internal void LoadSettings()
            {
                // The SMTP server, from-address, display name and no-reply values on the next
                // lines are text, each null-defaulted on its own.
                _smtpServer = SettingsHelper.LoadSetting("smtpserver", dc) ?? _smtpServer;
                _fromAddress = SettingsHelper.LoadSetting("fromaddress", dc) ?? _fromAddress;
                _fromDisplayName = SettingsHelper.LoadSetting("fromdisplayname", dc) ?? _fromDisplayName;
                _noReply = SettingsHelper.LoadSetting("fromnoreply", dc) ?? _noReply;
                // Each send-on-event flag has its own key. No flag is derived from another or from
                // whether a template is present.
                _sendSkipJobCreateEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendskipjobcreateemail", dc), _sendSkipJobCreateEmail);
                _sendOnSkipJobAssigned = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendskipjobassignedemail", dc), _sendOnSkipJobAssigned);
                _sendOnSkipJobCancelled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendskipjobcancelledemail", dc), _sendOnSkipJobCancelled);
                _includeTicketOnSkipJobCancelled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("includeticketonskipjobcancelledemail", dc), _includeTicketOnSkipJobCancelled);
                _sendOnMaterialJobCancelled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmaterialjobcancelledemail", dc), _sendOnMaterialJobCancelled);
                _sendMaterialJobCreateEmailWithInvoice = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmaterialjobcreateemailwithinvoice", dc), _sendMaterialJobCreateEmailWithInvoice);
                _sendEmailSkipOrderCreated = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailskipordercreated", dc), _sendEmailSkipOrderCreated);
                _sendEmailMaterialOrderCreated = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendemailmaterialordercreated", dc), _sendEmailMaterialOrderCreated);
                _sendEmailRMCOrderCreated = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendemailrmcordercreated", dc), _sendEmailRMCOrderCreated);
                // Subject and body templates are read as text. No placeholder replacement happens
                // at load, so the stored content is kept character for character.
                _RMCOrderCreatedSubject = SettingsHelper.LoadSetting("rmcordercreatedsubject", dc) ?? _RMCOrderCreatedSubject;
                _RMCOrderCreatedEmailBody = SettingsHelper.LoadSetting("rmcordercreatedbody", dc) ?? _RMCOrderCreatedEmailBody;
                _SendMailOnJobHandheldComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailonjobhandheldcomplete", dc), _SendMailOnJobHandheldComplete);
                _SendMailOnMaterialJobHandheldComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailonmaterialjobhandheldcomplete", dc), _SendMailOnMaterialJobHandheldComplete);
                _sendEmailJobCreated = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailjobcreated", dc), _sendEmailJobCreated);
                _RMCJobCreatedSubject = SettingsHelper.LoadSetting("rmcjobcreatedsubject", dc) ?? _RMCJobCreatedSubject;
                _RMCJobCreatedEmailBody = SettingsHelper.LoadSetting("rmcjobcreatedbody", dc) ?? _RMCJobCreatedEmailBody;
                // The multi-contents body is a separate template from the single-job body read
                // just above. Both load independently.
                _RMCJobCreatedMultiEmailContents = SettingsHelper.LoadSetting("rmcjobcreatedmulticontentsbody", dc) ?? _RMCJobCreatedMultiEmailContents;
                _sendEmailRMCJobHandheldComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailrmcjobhandheldcomplete", dc), _sendEmailRMCJobHandheldComplete);
                _RMCJobHandheldCompleteEmailSubject = SettingsHelper.LoadSetting("rmcjobhandheldcompletesubject", dc) ?? _RMCJobHandheldCompleteEmailSubject;
                _RMCJobHandheldCompleteEmailBody = SettingsHelper.LoadSetting("rmcjobhandheldcompletebody", dc) ?? _RMCJobHandheldCompleteEmailBody;
                // The attach-ticket flag for handheld completion is independent of the send flag
                // three lines up.
                _RMCJobHandheldCompleteAttachTicket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcjobhandheldcompleteattachticket", dc), _RMCJobHandheldCompleteAttachTicket);
                _sendMailOnRMCJobComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailonrmcjobcomplete", dc), _sendMailOnRMCJobComplete);
                _RMCJobCompleteEmailSubject = SettingsHelper.LoadSetting("rmcjobcompleteemailsubject", dc) ?? _RMCJobCompleteEmailSubject;
                _RMCJobCompleteEmailBody = SettingsHelper.LoadSetting("rmcjobcompleteemailbody", dc) ?? _RMCJobCompleteEmailBody;
                _SendMailOnRMCJobOnRoute = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailonrmcjobonroute", dc), _SendMailOnRMCJobOnRoute);
                _RMCJobOnRouteEmailSubject = SettingsHelper.LoadSetting("rmcjobonrouteemailsubject", dc) ?? _RMCJobOnRouteEmailSubject;
                _RMCJobOnRouteEmailBody = SettingsHelper.LoadSetting("rmcjobonrouteemailbody", dc) ?? _RMCJobOnRouteEmailBody;
                // The no-movement email flag is read like the other switches, with its current
                // value as the fallback.
                _skipJobNoMovementEmailEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipjobnomovementemailenabled", dc), _skipJobNoMovementEmailEnabled);
                _sendMailWithTicketOnSkipJobComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailticketonskipjobcomplete", dc), _sendMailWithTicketOnSkipJobComplete);
                _sendMailToSiteContactWithTicketOnSkipJobComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailtositecontactticketonskipjobcomplete", dc), _sendMailToSiteContactWithTicketOnSkipJobComplete);
                _skipJobHandheldOnRouteEmailEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipjobhandheldonrouteemailenabled", dc), _skipJobHandheldOnRouteEmailEnabled);
                _materialJobHandheldOnRouteEmailEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialjobhandheldonrouteemailenabled", dc), _materialJobHandheldOnRouteEmailEnabled);
                // The on-route subject and body are shared text settings. The skip and material
                // on-route switches on the two lines above each read their own flag key.
                _jobHandheldOnRouteEmailSubject = SettingsHelper.LoadSetting("jobhandheldonrouteemailsubject", dc) ?? _jobHandheldOnRouteEmailSubject;
                _jobHandheldOnRouteEmailBody = SettingsHelper.LoadSetting("jobhandheldonrouteemailbody", dc) ?? _jobHandheldOnRouteEmailBody;
                _jobMobileCancelledEmailSubject = SettingsHelper.LoadSetting("jobmobilecancelledemailsubject", dc) ?? _jobMobileCancelledEmailSubject;
                _jobMobileCancelledEmailBody = SettingsHelper.LoadSetting("jobmobilecancelledemailbody", dc) ?? _jobMobileCancelledEmailBody;
                // The skip and material mobile-cancelled switches on this and the next line share
                // the subject and body read two and three lines up.
                _skipJobMobileCancelledEmailEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipjobmobilecancelledemailenabled", dc), _skipJobMobileCancelledEmailEnabled);
                _materialJobMobileCancelledEmailEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialjobmobilecancelledemailenabled", dc), _materialJobMobileCancelledEmailEnabled);
                _sendEmailMaterialJobCreated = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendemailmaterialjobcreated", dc), _sendEmailMaterialJobCreated);
                _sendEmailRMCJobCreated = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendemailrmcjobcreated", dc), _sendEmailRMCJobCreated);
                _sendMailWithTicketOnMaterialJobComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailticketonmaterialjobcomplete", dc), _sendMailWithTicketOnMaterialJobComplete);
                _sendWeighbridgeToBeTestedEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendweighbridgetobetestedemail", dc), _sendWeighbridgeToBeTestedEmail);
                _sendJobReceived = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendjobreceived", dc), _sendJobReceived);
                // The general job-cancelled switch and its subject and content on the next two
                // lines are separate from the mobile-cancelled settings above.
                _sendJobCancelledEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendjobcancelledemail", dc), _sendJobCancelledEmail);
                _jobCancelledEmailSubject = SettingsHelper.LoadSetting("jobcancelledemailsubject", dc) ?? _jobCancelledEmailSubject;
                _jobCancelledEmailContent = SettingsHelper.LoadSetting("jobcancelledemailcontent", dc) ?? _jobCancelledEmailContent;
                _reportContent = SettingsHelper.LoadSetting("reportemailgenerictemplate", dc) ?? _reportContent;
                _jobCompletionEmailContent = SettingsHelper.LoadSetting("_jobcompletionemailgenerictemplate", dc) ?? _jobCompletionEmailContent;
                _jobCompletionEmailSubject = SettingsHelper.LoadSetting("jobcompletionemailsubject", dc) ?? _jobCompletionEmailSubject;
                // The SMTP username, password and client domain on the next two lines are text,
                // each stored as returned.
                _smtpUsername = SettingsHelper.LoadSetting("smtpusername", dc) ?? _smtpUsername;
                _smtpPassword = SettingsHelper.LoadSetting("smtppassword", dc) ?? _smtpPassword;
                _smtpClientDomain = SettingsHelper.LoadSetting("smtpclientdomain", dc) ?? _smtpClientDomain;
                // This flag reads dontuseuseremailonsupportfromaddress. The field name is shorter
                // than its key.
                _dontUseUserEmailOnSupportFrom = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("dontuseuseremailonsupportfromaddress", dc), _dontUseUserEmailOnSupportFrom);
                // _enableSSL and _enableTSL on the next line read different keys, emailenablessl
                // and emailsecurityon. They are independent flags that this loader does not
                // reconcile.
                _enableSSL = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("emailenablessl", dc), _enableSSL);
                _enableTSL = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("emailsecurityon", dc), _enableTSL);
                // The timeout is an integer via CastAsInt, falling back to its current value.
                _timeOut = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("emailtimeout", dc), _timeOut);
                _UserAddedEmailSubject = SettingsHelper.LoadSetting("UserAddedEmailSubject", dc) ?? _UserAddedEmailSubject;
                _UserAddedEmailBody = SettingsHelper.LoadSetting("UserAddedEmailBody", dc) ?? _UserAddedEmailBody;
                // The rules child is optional. When the email group has no EmailRulesObject this
                // step is skipped without error, and nothing here creates one, so the child stays
                // null.
                if (_emailRules != null)
                {
                    // The child loads after all of the parent's own settings.
                    _emailRules.LoadSettings();
                }
            }
        }

        public partial class EmailRulesObject
        {
            /// <summary>
            /// Reached only through EmailObject.LoadSettings when the email group holds a rules
            /// object. It reads one text template.
            /// </summary>
            internal void LoadSettings()
            {
                // The collection exception content is text and used verbatim.
                _tradeCollectionExceptionContent = SettingsHelper.LoadSetting("emailrulestradecollectionexceptioncontent", dc) ?? _tradeCollectionExceptionContent;
            }
        }

        public partial class FinanceObject
        {
            /// <summary>
            /// Loads finance and account-numbering settings, then the three optional children:
            /// credit control, multi company and third party. Several values that look numeric are
            /// kept as text.
            /// </summary>
            internal void LoadSettings()
            {
                // The financial year start is text, not a DateTime. Unlike ThirdPartyObject's
                // start date, it is not passed to CastAsDateTime.
                _financialYearStart = SettingsHelper.LoadSetting("financialyearstart", dc) ?? _financialYearStart;
                _accountCreatedExternally = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountcreatedexternally", dc), _accountCreatedExternally);
                _accountCodeAutoCreate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountcodeautocreate", dc), _accountCodeAutoCreate);
                // The auto prefix is text. The flag on the line above that enables auto-creation
                // is independent of whether a prefix is stored.
                _accountCodeAutoPreFix = SettingsHelper.LoadSetting("accountcodeautoprefix", dc) ?? _accountCodeAutoPreFix;
                _accountPrePopulateAddressName = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountprepopulateaddressname", dc), _accountPrePopulateAddressName);
                // The exclude-where-name-contains value is one string, stored as returned and not
                // split or parsed here.
                _accountExcludeAccountWhereNameContains = SettingsHelper.LoadSetting("accountexcludeaccountwherenamecontains", dc) ?? _accountExcludeAccountWhereNameContains;
                // The invoice control report template is an integer id via CastAsInt.
                _invoiceControlReportTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("invoicecontrolreporttemplate", dc), _invoiceControlReportTemplate);
                _useOutletTaxableFlag = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("finance_useoutlettaxableflag", dc), _useOutletTaxableFlag);
                _accountShowTotalOwingAsOpPlusInvoice = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountshowtotalowingasopplusinvoice", dc), _accountShowTotalOwingAsOpPlusInvoice);
                _inclCreateInvoiceOffInNotInvoiced = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountinclcreateinvoiceoffinnotinvoiced", dc), _inclCreateInvoiceOffInNotInvoiced);
                // The default company for accounts and the portal default company, six lines down,
                // are separate text settings.
                _accountDefaultCompany = SettingsHelper.LoadSetting("accountdefaultcompany", dc) ?? _accountDefaultCompany;
                _accountCodeAutoIsCash = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountcodeautoiscash", dc), _accountCodeAutoIsCash);
                // The portal prefix and portal start number on the next line are both text. A
                // start number such as "100" stays "100", and nothing is incremented here.
                _portalAutoPreFix = SettingsHelper.LoadSetting("portalautoprefix", dc) ?? _portalAutoPreFix;
                _portalAutoStartNo = SettingsHelper.LoadSetting("portalautostartno", dc) ?? _portalAutoStartNo;
                _portalAutoIsCash = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("portalautoiscash", dc), _portalAutoIsCash);
                // The alternative account number is text with the null-only rule.
                _accountNoAlternative = SettingsHelper.LoadSetting("portalaccountnoalternative", dc) ?? _accountNoAlternative;
                _portalDefaultCompany = SettingsHelper.LoadSetting("portaldefaultcompany", dc) ?? _portalDefaultCompany;
                _invoiceAddComputerNameToEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoiceaddcomputernametoemail", dc), _invoiceAddComputerNameToEmail);
                // Despite the flag-like name, this value is read as text. It is not cast to bool.
                _invoiceAttachAssociatedItemsTogether = SettingsHelper.LoadSetting("invoiceattachassociateditemstogether", dc) ?? _invoiceAttachAssociatedItemsTogether;
                _allowUpdateAccountName = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountallowupdatename", dc), _allowUpdateAccountName);
                // The value from ccsqlwhere is held as a plain string exactly as returned. This
                // loader does not inspect or alter it.
                _sQLWhere = SettingsHelper.LoadSetting("ccsqlwhere", dc) ?? _sQLWhere;
                _fromImportKeepExistingIfNull = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccfromimportkeepexistingifnull", dc), _fromImportKeepExistingIfNull);
                _noAutoPostOut = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountnoautopostout", dc), _noAutoPostOut);
                _enableInactiveFlag = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccenabledinactiveflag", dc), _enableInactiveFlag);
                _includeInternalTickets = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("includeinternalsupplier", dc), _includeInternalTickets);
                // The three children load after all finance fields, each only if present. A null
                // child is skipped and stays null, so its settings keep whatever the child's
                // constructor set, if it exists later.
                if (_creditControl != null)
                {
                    // In this file, credit control settings (the cc keys) are only loaded through
                    // this call.
                    _creditControl.LoadSettings();
                }
                if (_multiCompany != null)
                {
                    // The multi company settings load next, independently of whether credit
                    // control was present.
                    _multiCompany.LoadSettings();
                }
                if (_thirdParty != null)
                {
                    // The third party settings load last. They include the only CastAsDateTime
                    // call in this file.
                    _thirdParty.LoadSettings();
                }
            }
        }

        public partial class InvoiceObject
        {
            /// <summary>
            /// Loads invoice settings. It includes the nullable-long start id and the only integer
            /// read whose fallback is a literal rather than the field.
            /// </summary>
            internal void LoadSettings()
            {
                _hideAddressInvoiceTab = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("hideaddressinvoicetab", dc), _hideAddressInvoiceTab);
                _useConsolidatedAsFrequency = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("useconsolidatedasfrequency", dc), _useConsolidatedAsFrequency);
                _enableEmailInvoices = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enableemailinvoices", dc), _enableEmailInvoices);
                // CastAsLong returns a nullable long here. The current _startId is passed both as
                // the fallback and to GetValueOrDefault, so a null result keeps _startId. Example:
                // with _startId at 1000 and a null result, the field stays 1000.
                _startId = SettingsHelper.CastAsLong(SettingsHelper.LoadSetting("invoicedocid", dc), _startId).GetValueOrDefault(_startId);
                // The email body is text and used verbatim.
                _emailBody = SettingsHelper.LoadSetting("invoiceemailbody", dc) ?? _emailBody;
                _enableInvoiceRunScheduling = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enableinvoicerunscheduling", dc), _enableInvoiceRunScheduling);
                _emailAsPlainText = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoiceemailsendasplaintext", dc), _emailAsPlainText);
                // The key is invoiceemailfromaddressuseuserseamil, and the lookup uses that
                // literal exactly.
                _invoiceEmailFromAddressUseUsersEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoiceemailfromaddressuseuserseamil", dc), _invoiceEmailFromAddressUseUsersEmail);
                // The fixed from-address is read even when the use-user's-email flag above is
                // true. Both values are kept, and neither overrides the other here.
                _invoiceEmailFromAddress = SettingsHelper.LoadSetting("invoiceemailfromaddress", dc) ?? _invoiceEmailFromAddress;
                _advanceMessage = SettingsHelper.LoadSetting("invoiceadvancemessage", dc) ?? _advanceMessage;
                _footerMessage = SettingsHelper.LoadSetting("invoicefootermessage", dc) ?? _footerMessage;
                _invoiceTradeOverweightDescription = SettingsHelper.LoadSetting("invoicetradeoverweightdescription", dc) ?? _invoiceTradeOverweightDescription;
                _emailRangeEmptyDate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoiceemailrangeemptydate", dc), _emailRangeEmptyDate);
                // The template id is an integer via CastAsInt, falling back to the current value.
                _templateId = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("invoicetemplateid", dc), _templateId);
                // The default VAT rate is a decimal via CastAsDecimal. The stored text, for
                // example "20", is converted inside that helper.
                _defaultVatRate = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("invoicedefaultvatrate", dc), _defaultVatRate);
                _useVatCode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("invoiceusevatcode", dc), _useVatCode);
                // Unlike every other line, the fallback is the literal 3, not the field's current
                // value. Whenever CastAsInt falls back, _vatDecimalPlaces becomes 3 regardless of
                // its initializer, while a parsable stored value replaces it.
                _vatDecimalPlaces = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("invoicevatdecimalplaces", dc), 3);
            }
        }

        public partial class LetterObject
        {
            /// <summary>
            /// Loads the portrait header and footer as text.
            /// </summary>
            internal void LoadSettings()
            {
                // The header and footer on the next line are independent strings, and either may
                // be empty if stored that way.
                _portraitHeader = SettingsHelper.LoadSetting("letterportraitheader", dc) ?? _portraitHeader;
                _portraitFooter = SettingsHelper.LoadSetting("letterportraitfooter", dc) ?? _portraitFooter;
            }
        }

        public partial class LookupsObject
        {
            /// <summary>
            /// Loads three extra-description labels for grouping level 1, all as text.
            /// </summary>
            internal void LoadSettings()
            {
                // The labels 1 to 3 fall back independently. Only a null lookup keeps a label's
                // initializer.
                _groupingLevel1Sub_ExtraDesc1Name = SettingsHelper.LoadSetting("groupinglevel1subextradesc1name", dc) ?? _groupingLevel1Sub_ExtraDesc1Name;
                _groupingLevel1Sub_ExtraDesc2Name = SettingsHelper.LoadSetting("groupinglevel1subextradesc2name", dc) ?? _groupingLevel1Sub_ExtraDesc2Name;
                _groupingLevel1Sub_ExtraDesc3Name = SettingsHelper.LoadSetting("groupinglevel1subextradesc3name", dc) ?? _groupingLevel1Sub_ExtraDesc3Name;
            }
        }

        public partial class MappingObject
        {
            /// <summary>
            /// Loads map service settings. Version, key, URLs and search values are text, and two
            /// behaviour values are flags.
            /// </summary>
            internal void LoadSettings()
            {
                // The version is text, so something like "3" is not converted.
                _version = SettingsHelper.LoadSetting("mapversion", dc) ?? _version;
                // The key is read as text and stored as returned.
                _key = SettingsHelper.LoadSetting("mapkey", dc) ?? _key;
                _streetViewUrl = SettingsHelper.LoadSetting("mapstreetviewurl", dc) ?? _streetViewUrl;
                // The search string and search country on the next line are separate text values,
                // neither parsed here.
                _searchString = SettingsHelper.LoadSetting("mapsearchstring", dc) ?? _searchString;
                _searchCountry = SettingsHelper.LoadSetting("mapsearchcountry", dc) ?? _searchCountry;
                // The order-screen route flag and the advanced mapping flag on the next line are
                // independent bools.
                _ordersHideMapRouteOnLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ordershidemaprouteonload", dc), _ordersHideMapRouteOnLoad);
                _advancedMapping = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("advancedmapping", dc), _advancedMapping);
            }
        }

        public partial class MaterialObject
        {
            /// <summary>
            /// Loads the largest group in material handling: order and dispatch flags, display row
            /// counts, ticket template ids, required-field switches, auto-ticket send settings, and
            /// finally the optional scheduler child. Every cast falls back to the field's own
            /// current value.
            /// </summary>
            internal void LoadSettings()
            {
                _enableOrderSpend = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialenableorderspend", dc), _enableOrderSpend);
                _orderRefUnique = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialorderrefunique", dc), _orderRefUnique);
                // The input template is an integer id.
                _inputTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("materialinputtemplate", dc), _inputTemplate);
                _showScheduleOverLoadsizeMsg = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialshowscheduleoverloadsizemsg", dc), _showScheduleOverLoadsizeMsg);
                // The dispatch overview start and end hours are text here. The scheduler child
                // reads its own start and end hours as integers under different keys, so the two
                // pairs are independent.
                _dispatchOverviewStartHour = SettingsHelper.LoadSetting("materialdispatchoverviewstarthour", dc) ?? _dispatchOverviewStartHour;
                _dispatchOverviewEndHour = SettingsHelper.LoadSetting("materialdispatchoverviewendhour", dc) ?? _dispatchOverviewEndHour;
                _showToBeLabTested = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialdispatchoverviewshowtobelabtested", dc), _showToBeLabTested);
                _dispatchOverviewSplitLoadsOnExport = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialdispatchoverviewsplitloadsonexport", dc), _dispatchOverviewSplitLoadsOnExport);
                // The key dispatchoverviewtoadtodaysdateonload is passed exactly as written.
                _dispatchOverviewLoadTodaysDateOnLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("dispatchoverviewtoadtodaysdateonload", dc), _dispatchOverviewLoadTodaysDateOnLoad);
                _dispatchOverviewPreSetUserLocation = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("dispatchoverviewpresetuserlocation", dc), _dispatchOverviewPreSetUserLocation);
                _dispatchOverviewCSVIncludeDate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("dispatchoverviewcsvincludedate", dc), _dispatchOverviewCSVIncludeDate);
                // External reference labels 1 to 3 are text under the null-only rule.
                _MaterialExtRef1Label = SettingsHelper.LoadSetting("MaterialExtRef1Label", dc) ?? _MaterialExtRef1Label;
                _MaterialExtRef2Label = SettingsHelper.LoadSetting("MaterialExtRef2Label", dc) ?? _MaterialExtRef2Label;
                _MaterialExtRef3Label = SettingsHelper.LoadSetting("MaterialExtRef3Label", dc) ?? _MaterialExtRef3Label;
                _preFillAccountAddressDetails = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialnewaddprefillaccdetails", dc), _preFillAccountAddressDetails);
                _showCashTickboc = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialshowcashtickbox", dc), _showCashTickboc);
                _allowTicketNoChange = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("allowmatticketnochange", dc), _allowTicketNoChange);
                _allowZeroValueCashJobGeneration = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialallowzerovaluecashjobgeneration", dc), _allowZeroValueCashJobGeneration);
                _customerOrderNoNeedsValue = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialcustomerordernoneedsvalue", dc), _customerOrderNoNeedsValue);
                _defaultSplitJobsInGrouping = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialdefaultsplitjobsingrouping", dc), _defaultSplitJobsInGrouping);
                _allowPastOrderDates = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialallowpastorderdates", dc), _allowPastOrderDates);
                _custOrderNoCheckDuplicate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialcustordernocheckduplicate", dc), _custOrderNoCheckDuplicate);
                // The waiting time warning threshold is text, so a value like "15" stays "15".
                _waitingTimeWarningThreshold = SettingsHelper.LoadSetting("materialwaitingtimewarningthreshold", dc) ?? _waitingTimeWarningThreshold;
                // The weighbridge weight warning percent is an integer. A stored "10" is passed to
                // CastAsInt as text.
                _weighbridgeWeightWarningPercent = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("material_weighbridgeweightwarningpercent", dc), _weighbridgeWeightWarningPercent);
                _allowZeroPriceOrderItems = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialallowzeropriceorderitems", dc), _allowZeroPriceOrderItems);
                _jobCompletion_RequireWeights = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("material_jobcompletion_requireweights", dc), _jobCompletion_RequireWeights);
                _showRMCLookups = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("material_showrmclookups", dc), _showRMCLookups);
                _applyPriceConversionForFabricated = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("material_applypriceconversionforfabricated", dc), _applyPriceConversionForFabricated);
                // This decimal-places value for fabricated price conversion is an integer,
                // independent of the apply flag on the line above.
                _priceConversionForFabricatedDecimal = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("material_priceconversionforfabricateddecimal", dc), _priceConversionForFabricatedDecimal);
                _weighbridgeSplitLoadCharge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialweighbridgesplitloadcharge", dc), _weighbridgeSplitLoadCharge);
                _stopMaterialJobUpdateWhenTaredIn = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("stopmaterialjobupdatewhentaredin", dc), _stopMaterialJobUpdateWhenTaredIn);
                // The default sales rep, source, address type and haulage-only product switch are
                // four text values, each null-defaulted on its own.
                _defaultSalesRep = SettingsHelper.LoadSetting("materialdefaultsalesrep", dc) ?? _defaultSalesRep;
                _defaultSource = SettingsHelper.LoadSetting("materialdefaultsource", dc) ?? _defaultSource;
                _defaultAddressType = SettingsHelper.LoadSetting("materialdefaultaddresstype", dc) ?? _defaultAddressType;
                _haulageOnlyProductSwitch = SettingsHelper.LoadSetting("materialhaulageonlyproductswitch", dc) ?? _haulageOnlyProductSwitch;
                // The print ticket, transport ticket and email ticket template ids on the next two
                // lines are integers, each with its own key.
                _printTicketTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("materialprinttickettemplate", dc), _printTicketTemplate);
                _printTransTicketTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("materialprinttranstickettemplate", dc), _printTransTicketTemplate);
                _emailTicketTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("materialemailtickettemplate", dc), _emailTicketTemplate);
                _ticketUsesReportService = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialticketusesreportservice", dc), _ticketUsesReportService);
                // The ordered-by and site-contact required flags in this block are independent.
                // Requiring a contact's telephone does not imply requiring the contact itself.
                _orderedByRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialorderdbyrequired", dc), _orderedByRequired);
                _orderedByTelRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialorderdbytelrequired", dc), _orderedByTelRequired);
                _orderedByEmailRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialorderdbyemailrequired", dc), _orderedByEmailRequired);
                _siteContactRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialsitecontactrequired", dc), _siteContactRequired);
                _siteContactTelRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialsitecontacttelrequired", dc), _siteContactTelRequired);
                _siteContactEmailRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialsitecontactemailrequired", dc), _siteContactEmailRequired);
                _siteNameRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialsitenamerequired", dc), _siteNameRequired);
                _areaCodeRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialareacoderequired", dc), _areaCodeRequired);
                _ewcCodeRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialewccoderequired", dc), _ewcCodeRequired);
                _siteAccessTimesRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialsiteaccesstimesrequired", dc), _siteAccessTimesRequired);
                // The history and item row counts are integers via CastAsInt. Neither is checked
                // against a minimum here, so zero or a negative number is passed through.
                _MaterialOrderDisplayNoRows = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("materialorderhistorydisplaynorows", dc), _MaterialOrderDisplayNoRows);
                _MaterialOrderItemDisplayNoRows = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("materialorderitemsdisplayrowcount", dc), _MaterialOrderItemDisplayNoRows);
                _showVehicleType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialshowvehicletype", dc), _showVehicleType);
                _showVehicleTypeMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialshowvehicletypemandatory", dc), _showVehicleTypeMandatory);
                _showEWCField = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialshowewcfieldoninputscreen", dc), _showEWCField);
                _fabricatedLoadCalculation = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialfabricatedloadcalculation", dc), _fabricatedLoadCalculation);
                // The pay code and vehicle owner type on the next line are text.
                _autoUpdateItemPayCode = SettingsHelper.LoadSetting("materialautoupdateitempaycode", dc) ?? _autoUpdateItemPayCode;
                _autoSelectVehicleOwnerType = SettingsHelper.LoadSetting("materialautoselectvehicleownertype", dc) ?? _autoSelectVehicleOwnerType;
                _jobDispatchEmptyLoadSize = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialjobdispatchemptyloadsize", dc), _jobDispatchEmptyLoadSize);
                _outstandingTicketsShowScheduleOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialoutstandingticketsshowscheduleorder", dc), _outstandingTicketsShowScheduleOrder);
                // Each auto-ticket send flag here is paired with an AccType text value under its
                // own key. The two are read independently, so the flag can be true while its
                // account type kept its initializer.
                _autoTickSendOrderedByEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialautoticketsendorderedbyemail", dc), _autoTickSendOrderedByEmail);
                _autoTickSendOrderedByEmailAccountType = SettingsHelper.LoadSetting("materialautoticketsendorderedbyemailAccType", dc) ?? _autoTickSendOrderedByEmailAccountType;
                _autoTickSendContactEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialautoticketsendcontactemail", dc), _autoTickSendContactEmail);
                _autoTickSendContactEmailAccountType = SettingsHelper.LoadSetting("materialautoticketsendcontactemailAccType", dc) ?? _autoTickSendContactEmailAccountType;
                _autoTickSendOrderedBySms = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialautoticketsendorderedbysms", dc), _autoTickSendOrderedBySms);
                _autoTickSendOrderedBySmsAccountType = SettingsHelper.LoadSetting("materialautoticketsendorderedbysmsAccType", dc) ?? _autoTickSendOrderedBySmsAccountType;
                _autoTickSendContactSms = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialautoticketsendcontactsms", dc), _autoTickSendContactSms);
                _autoTickSendContactSmsAccountType = SettingsHelper.LoadSetting("materialautoticketsendcontactsmsAccType", dc) ?? _autoTickSendContactSmsAccountType;
                // This key uses the materials_ plural prefix, unlike most keys in this group.
                _limitJobsToUsersLocations = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materials_limitjobstouserslocations", dc), _limitJobsToUsersLocations);
                _showLinkToExtraCharges = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materials_showlinktoextracharges", dc), _showLinkToExtraCharges);
                _outstandingTicketsShowAddress2 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialoutstandingticketsshowaddress2", dc), _outstandingTicketsShowAddress2);
                _outstandingTicketsShowUnscheduledByDefault = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialoutstandingticketsshowunscheduledbydefault", dc), _outstandingTicketsShowUnscheduledByDefault);
                _outstandingTicketsShowProdDescInGrid = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialoutstandingticketsshowproddescingrid", dc), _outstandingTicketsShowProdDescInGrid);
                _materialAllowTimeCompleteEdit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialallowtimecompleteedit", dc), _materialAllowTimeCompleteEdit);
                _materialAllowTimeDeliveredEdit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialallowtimedeliverededit", dc), _materialAllowTimeDeliveredEdit);
                _materialUseBatchNumbers = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialusebatchnumbers", dc), _materialUseBatchNumbers);
                // The maximum record count for the outstanding grid is an integer. The skip group
                // reads its own maximum count further down.
                _materialOutstandingGridMaxRecordCount = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("materialoustandinggridmaxrecordcount", dc), _materialOutstandingGridMaxRecordCount);
                _outstandingIncludeWeighbridgeAsScheduled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialoutstandingincludeweighbridgeasscheduled", dc), _outstandingIncludeWeighbridgeAsScheduled);
                _jobCancellation_DeleteWeighbridgeJob = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materials_jobcancellation_deleteweighbridgejob", dc), _jobCancellation_DeleteWeighbridgeJob);
                // The key contains a double underscore, and the lookup uses it as written.
                _productChangeRequiresOrderItem = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materials__productchangerequiresorderitem", dc), _productChangeRequiresOrderItem);
                _portExternalReferenceToTicketNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materials_portexternalreferencetoticketno", dc), _portExternalReferenceToTicketNo);
                _preventQtyOverVehLoadSize = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materials__preventqtyovervehloadsize", dc), _preventQtyOverVehLoadSize);
                _ticketPrint_CumulativeTotals = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materials_ticketprint_cumulativetotals", dc), _ticketPrint_CumulativeTotals);
                _jobAssignAutoBalanceQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialjobassignautobalanceqty", dc), _jobAssignAutoBalanceQty);
                _enableEditPPU = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialenableeditppu", dc), _enableEditPPU);
                _allowCutOffTime = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialtransactioncutofftime", dc), _allowCutOffTime);
                _enableLimeSpreading = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialenablelimespreading", dc), _enableLimeSpreading);
                // Tax decimal rounding is text here, unlike the integer decimal-place settings
                // elsewhere.
                _taxDecimalRounding = SettingsHelper.LoadSetting("materialtaxdecimalrounding", dc) ?? _taxDecimalRounding;
                _haulierPO = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialhaulierpo", dc), _haulierPO);
                _linkSupplierOnAssignVehicle = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialjoblinksupplieronassignvehicle", dc), _linkSupplierOnAssignVehicle);
                _linkSupplierIdFieldOnAssignVehicle = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialjoblinksupplieridfeildonassignvehicle", dc), _linkSupplierIdFieldOnAssignVehicle);
                _autoCreateComponentsForComponentProducts = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialautocreatecomponentsforcomponentproducts", dc), _autoCreateComponentsForComponentProducts);
                _transactionAlwaysUseJobItemPrice = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialtransactionalwaysusematerialjobitemprice", dc), _transactionAlwaysUseJobItemPrice);
                // The on-stop, order-expired and customer-order-number stop flags in this block
                // are separate. This loader does not rank or combine them.
                _onStopStopJobCreation = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialonstopstopjobcreation", dc), _onStopStopJobCreation);
                _materialOrderExpiredStopJobCreation = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialorderexpiredstopjobcreation", dc), _materialOrderExpiredStopJobCreation);
                _materialPrintOrderIncompleteOnly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialprintorderincompleteitemsonly", dc), _materialPrintOrderIncompleteOnly);
                _useExternalTipNoAsTipNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialuseexternaltipnoastipno", dc), _useExternalTipNoAsTipNo);
                _materialCustOrderNoExpiredStopJobCreation = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialcustordernoexpiredstopjobcreation", dc), _materialCustOrderNoExpiredStopJobCreation);
                _materialCustOrderNoJobCountExceededStopJobCreation = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialcustordernojobcountexceededstopjobcreation", dc), _materialCustOrderNoJobCountExceededStopJobCreation);
                _showAccCodeOnVehicleSchedule = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialshowaccacodeonvehicleschedule", dc), _showAccCodeOnVehicleSchedule);
                _createDispatchCustomFieldRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("createdispatchcustomfieldrequired", dc), _createDispatchCustomFieldRequired);
                _orderShowRemainingQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialordershowremainingqty", dc), _orderShowRemainingQty);
                _hideCrossHireJobsIcon = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("hidecrosshirejobsicon", dc), _hideCrossHireJobsIcon);
                _materialShowReplicateJobQuestion = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialshowreplicatejobquestion", dc), _materialShowReplicateJobQuestion);
                _showTimeBookedOnFor = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showtimebookedonfor", dc), _showTimeBookedOnFor);
                _materialOrdersShowAccCode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialordersshowacccode", dc), _materialOrdersShowAccCode);
                _materialOrdersShowCustOrderNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialordersshowcustordno", dc), _materialOrdersShowCustOrderNo);
                _enableMaterialLateDespatchEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enablemateriallatedespatchemail", dc), _enableMaterialLateDespatchEmail);
                // The late despatch email list is one text value, not split into addresses here.
                _lateMaterialDespatchEmails = SettingsHelper.LoadSetting("materiallatedespatchemails", dc) ?? _lateMaterialDespatchEmails;
                _mobileWaitingTimeEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialmobilewaitingtimeenabled", dc), _mobileWaitingTimeEnabled);
                // The waiting time email recipient and threshold on the next line are text. They
                // are material-specific copies separate from the skip group's waiting time alert
                // values.
                _mobileWaitingTimeEmailTo = SettingsHelper.LoadSetting("materialmobilewaitingtimealertemailto", dc) ?? _mobileWaitingTimeEmailTo;
                _mobileWaitingTimeAlertThreshold = SettingsHelper.LoadSetting("materialmobilewaitingtimealertthreshold", dc) ?? _mobileWaitingTimeAlertThreshold;
                _createDispatchEmptyQtyOnLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialcreatedispatchemptyqtyonload", dc), _createDispatchEmptyQtyOnLoad);
                // The custom field name is text. The required flag for the same custom field was
                // read earlier in this method.
                _createDispatchCustomFieldName = SettingsHelper.LoadSetting("createdispatchcustomfieldname", dc) ?? _createDispatchCustomFieldName;
                _DispatchLoadSizeUseOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialdispatchloadsizeuseorder", dc), _DispatchLoadSizeUseOrder);
                _useUnitDescInsteadOfCode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialuseunitdescinsteadofcode", dc), _useUnitDescInsteadOfCode);
                _createDispatchClearPen = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialcreatedispatchclearpen", dc), _createDispatchClearPen);
                _createDispatchClearDate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialcreatedispatchcleardate", dc), _createDispatchClearDate);
                _createDispatchClearTimeFirstLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialcreatedispatchcleartimefirstload", dc), _createDispatchClearTimeFirstLoad);
                _createDispatchZeroQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialcreatedispatchzeroqty", dc), _createDispatchZeroQty);
                _createDispatchLoadPositionRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialcreatedispatchloadpositionrequired", dc), _createDispatchLoadPositionRequired);
                // The maximum dispatch quantity is an integer falling back to its current value.
                _createDispatchMaxQty = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("materialcreatedispatchmaxqty", dc), _createDispatchMaxQty);
                _appendItemNotesToNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialappenditemnotestonotes", dc), _appendItemNotesToNotes);
                // The weight difference warning percent is an integer, separate from the
                // weighbridge weight warning percent above.
                _weightDiffWarningPercent = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("materialweightdiffwarningpercent", dc), _weightDiffWarningPercent);
                // The scheduler child is optional. When it is null this is skipped and the child's
                // hours are not read.
                if (_scheduler != null)
                {
                    // The scheduler loads after every material field.
                    _scheduler.LoadSettings();
                }
            }
        }

        public partial class MaterialsSchedulerObject
        {
            /// <summary>
            /// Reached only through MaterialObject.LoadSettings. It reads two integer hours, each
            /// falling back to its current value, and does not check that start is before end.
            /// </summary>
            internal void LoadSettings()
            {
                // Example: a stored "6" is handed to CastAsInt. A non-numeric entry leaves the
                // outcome to CastAsInt, with _startHour as the fallback.
                _startHour = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("materials_scheduler_starthour", dc), _startHour);
                _endHour = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("materials_scheduler_endhour", dc), _endHour);
            }
        }

        public partial class MessengerObject
        {
            /// <summary>
            /// Loads a single enable flag.
            /// </summary>
            internal void LoadSettings()
            {
                _enabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("messengerenabled", dc), _enabled);
            }
        }

        public partial class MobileObject
        {
            /// <summary>
            /// Loads mobile device behaviour. Most keys are written in PascalCase here, and each is
            /// passed to LoadSetting exactly as written.
            /// </summary>
            internal void LoadSettings()
            {
                _PinRestrictLogoutWithWorkInProgress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("PinRestrictLogoutWithWorkInProgress", dc), _PinRestrictLogoutWithWorkInProgress);
                _LogOutAtEndOfDay = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("LogOutAtEndOfDay", dc), _LogOutAtEndOfDay);
                // The logout midnight offset is text, not an integer, so "2" stays "2".
                _LogoutMidnightOffsetHours = SettingsHelper.LoadSetting("LogoutMidnightOffsetHours", dc) ?? _LogoutMidnightOffsetHours;
                _AllowDriverSignatureRetentionPerSession = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("AllowDriverSignatureRetentionPerSession", dc), _AllowDriverSignatureRetentionPerSession);
                _AllowDisposalSiteChangeBeforeCompletion = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("AllowDisposalSiteChangeBeforeCompletion", dc), _AllowDisposalSiteChangeBeforeCompletion);
                // The overpayment, analysis, picture and disposal flags in this block are
                // independent switches, each falling back to its current value.
                _CannotProceedIfTooMuchPaid = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("CannotProceedIfTooMuchPaid", dc), _CannotProceedIfTooMuchPaid);
                _IgnoreMandatedAnalysisOnSkipJob = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("IgnoreMandatedAnalysisOnSkipJob", dc), _IgnoreMandatedAnalysisOnSkipJob);
                _RequireWasteAnalysisPicturesIfWasteTypeChange = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("RequireWasteAnalysisPicturesIfWasteTypeChange", dc), _RequireWasteAnalysisPicturesIfWasteTypeChange);
                _RequireWasteAnalysisPicturesIfMultipleComponents = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("RequireWasteAnalysisPicturesIfMultipleComponents", dc), _RequireWasteAnalysisPicturesIfMultipleComponents);
                _AutoFillDisposalOffSiteTime = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("AutoFillDisposalOffSiteTime", dc), _AutoFillDisposalOffSiteTime);
                _DisposalsCaptureOnAndOffSiteTime = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("DisposalsCaptureOnAndOffSiteTime", dc), _DisposalsCaptureOnAndOffSiteTime);
                _RequireDisposalPictures = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("RequireDisposalPictures", dc), _RequireDisposalPictures);
                _AllowMultipleSimultaneousDisposals = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("AllowMultipleSimultaneousDisposals", dc), _AllowMultipleSimultaneousDisposals);
                _EnforceWeightsForPayByWeightCollections = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("EnforceWeightsForPayByWeightCollections", dc), _EnforceWeightsForPayByWeightCollections);
                _TradeEnforcePhotosOnJobsWithExceptions = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("TradeEnforcePhotosOnJobsWithExceptions", dc), _TradeEnforcePhotosOnJobsWithExceptions);
                _MobileTradeEnforceVehicleChecksOnEndOfRound = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileTradeEnforceVehicleChecksOnEndOfRound", dc), _MobileTradeEnforceVehicleChecksOnEndOfRound);
                _VehicleCheckEnforcePhotosForFailedChecks = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("VehicleCheckEnforcePhotosForFailedChecks", dc), _VehicleCheckEnforcePhotosForFailedChecks);
                _TradePreventUnexplainedIncompleteCollections = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileTradePreventUnexplainedIncompleteCollections", dc), _TradePreventUnexplainedIncompleteCollections);
                _MobileShowTCSkip = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileShowTCSkip", dc), _MobileShowTCSkip);
                // Each module's terms label and terms text are separate text settings. A show flag
                // can be true while its terms text kept the initializer.
                _MobileTCSkipLabel = SettingsHelper.LoadSetting("MobileSkipTCsLabel", dc) ?? _MobileTCSkipLabel;
                _MobileSkipTCs = SettingsHelper.LoadSetting("MobileSkipTCs", dc) ?? _MobileSkipTCs;
                _MobileShowTCTrade = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileShowTCTrade", dc), _MobileShowTCTrade);
                _MobileTradeTCsLabel = SettingsHelper.LoadSetting("MobileTradeTCsLabel", dc) ?? _MobileTradeTCsLabel;
                _MobileTradeTCs = SettingsHelper.LoadSetting("MobileTradeTCs", dc) ?? _MobileTradeTCs;
                _MobileShowTCMaterials = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileShowTCMaterials", dc), _MobileShowTCMaterials);
                _MobileMaterialsTCsLabel = SettingsHelper.LoadSetting("MobileMaterialTCsLabel", dc) ?? _MobileMaterialsTCsLabel;
                _MobileMaterialTCs = SettingsHelper.LoadSetting("MobileMaterialTCs", dc) ?? _MobileMaterialTCs;
                // The processed and unprocessed ticket day counts on the next line are integers
                // via CastAsInt.
                _BKsMnShowProcessedTicketsFromPrevDays = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("BKsMnShowProcessedTicketsFromPrevDays", dc), _BKsMnShowProcessedTicketsFromPrevDays);
                _BKsMnShowUnprocessedTicketsFromPrevDays = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("BKsMnShowUnprocessedTicketsFromPrevDays", dc), _BKsMnShowUnprocessedTicketsFromPrevDays);
                _MobileBanksmanStockControlEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileBanksmanStockControlEnabled", dc), _MobileBanksmanStockControlEnabled);
                _MobileBanksmanWasteAnalyserEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileBanksmanWasteAnalyserEnabled", dc), _MobileBanksmanWasteAnalyserEnabled);
                _MobileEnableLoadingList = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("mobileenableloadinglist", dc), _MobileEnableLoadingList);
                _MobileEnableLoadAnalysis = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("mobileenableloadanalysis", dc), _MobileEnableLoadAnalysis);
                // The default messaging system is an integer, not an enum.
                _defaultMessagingSystem = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("mobile_defaultmessagingsystem", dc), _defaultMessagingSystem);
                _EnableInboundHandheldMessageValidation = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enableinboundhandheldmessagevalidation", dc), _EnableInboundHandheldMessageValidation);
                _EnableInboundHandheldExceptionAlerts = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enableinboundhandheldexceptionalerts", dc), _EnableInboundHandheldExceptionAlerts);
                // These two storage-mode settings are enums parsed by CastAsEnum with the current
                // value as the fallback. A name in any casing or a numeric string is accepted, and
                // anything else leaves the field unchanged.
                _AssociatedTicketNoStorageModeMaterials = CastAsEnum(SettingsHelper.LoadSetting("associatedticketnostoragemodematerials", dc), _AssociatedTicketNoStorageModeMaterials);
                _AssociatedTicketNoStorageModeMobileSite = CastAsEnum(SettingsHelper.LoadSetting("associatedticketnostoragemodemobilesite", dc), _AssociatedTicketNoStorageModeMobileSite);
            }
        }

        public partial class MobileSiteObject
        {
            /// <summary>
            /// Loads two mobile site display flags.
            /// </summary>
            internal void LoadSettings()
            {
                // The handheld visibility flag and the revert-display flag on the next line are
                // independent.
                _ShowMobileSiteJobsOnMaterialHandhelds = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showmobilesitejobsonmaterialhandhelds", dc), _ShowMobileSiteJobsOnMaterialHandhelds);
                _RevertToOriginalMobileSiteDisplay = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reverttooriginalmobilesitedisplay", dc), _RevertToOriginalMobileSiteDisplay);
            }
        }

        public partial class MultiCompanyObject
        {
            /// <summary>
            /// Reached only through FinanceObject.LoadSettings when the finance group holds a multi
            /// company object. It reads flags and four external reference names.
            /// </summary>
            internal void LoadSettings()
            {
                // The enabled flag does not gate the other reads. Every setting below loads
                // whether this is true or false.
                _enabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenabled", dc), _enabled);
                _enableLinkedAccounts = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablelinkedaccounts", dc), _enableLinkedAccounts);
                _enableLinkedAccountCreditLimits = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablelinkedaccountcreditlimits", dc), _enableLinkedAccountCreditLimits);
                _enableCompanyByAddressOutletProductOverride = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablecompanybyaddressoutletproductoverride", dc), _enableCompanyByAddressOutletProductOverride);
                // External reference names 1 to 4 are text, each null-defaulted independently.
                _extRef1Name = SettingsHelper.LoadSetting("multicompanyexternalreference1name", dc) ?? _extRef1Name;
                _extRef2Name = SettingsHelper.LoadSetting("multicompanyexternalreference2name", dc) ?? _extRef2Name;
                _extRef3Name = SettingsHelper.LoadSetting("multicompanyexternalreference3name", dc) ?? _extRef3Name;
                _extRef4Name = SettingsHelper.LoadSetting("multicompanyexternalreference4name", dc) ?? _extRef4Name;
                _ensureAllAccountsAreLinked = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyensureallaccountsarelinked", dc), _ensureAllAccountsAreLinked);
                _allowEditCompanyOnAccount = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyalloweditcompanyonaccount", dc), _allowEditCompanyOnAccount);
                // The retrieve-company-via-outlet flags are per module. The
                // _retrieveCompanyViaOutletForOther field reads retrievecompanyviaselectedoutlet,
                // which does not follow the per-module key pattern.
                _retrieveCompanyViaOutletForSkip = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforskip", dc), _retrieveCompanyViaOutletForSkip);
                _retrieveCompanyViaOutletForMaterial = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletformaterial", dc), _retrieveCompanyViaOutletForMaterial);
                _retrieveCompanyViaOutletForWeighbridge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforweighbridge", dc), _retrieveCompanyViaOutletForWeighbridge);
                _retrieveCompanyViaOutletForOther = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaselectedoutlet", dc), _retrieveCompanyViaOutletForOther);
                _retrieveCompanyViaOutletForRMC = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforrmc", dc), _retrieveCompanyViaOutletForRMC);
                _retrieveCompanyViaOutletForTrade = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletfortrade", dc), _retrieveCompanyViaOutletForTrade);
                // The user-company keys use the multicompany_ underscore prefix.
                _enableUserCompanies = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompany_enableusercompanies", dc), _enableUserCompanies);
                _enableUserCompaniesForWeighbridge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompany_enableusercompaniesforweighbridge", dc), _enableUserCompaniesForWeighbridge);
                _operationsAllowAllUserCompanies = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompany_operationsallowallusercompanies", dc), _operationsAllowAllUserCompanies);
            }
        }

        public partial class NonFerrousObject
        {
            /// <summary>
            /// Loads non-ferrous settings, with outlets and reference names as text.
            /// </summary>
            internal void LoadSettings()
            {
                // The enable flag does not stop the remaining reads.
                _enable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nfenabled", dc), _enable);
                // The purchase and sell outlets on the next line are text, with no lookup against
                // outlet records here.
                _purchaseOutlet = SettingsHelper.LoadSetting("nfpurchaseoutlet", dc) ?? _purchaseOutlet;
                _sellOutlet = SettingsHelper.LoadSetting("nfselloutlet", dc) ?? _sellOutlet;
                _useOutletTicketNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nfuseoutletticketno", dc), _useOutletTicketNo);
                // Reference names 1 to 3 fall back independently.
                _extRef1Name = SettingsHelper.LoadSetting("nfextref1name", dc) ?? _extRef1Name;
                _extRef2Name = SettingsHelper.LoadSetting("nfextref2name", dc) ?? _extRef2Name;
                _extRef3Name = SettingsHelper.LoadSetting("nfextref3name", dc) ?? _extRef3Name;
                // The field _useExactProductPop reads nfuseexactpopsearch.
                _useExactProductPop = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nfuseexactpopsearch", dc), _useExactProductPop);
            }
        }

        public partial class NotificationsObject
        {
            /// <summary>
            /// Loads notification switches, one text rating and one integer time.
            /// </summary>
            internal void LoadSettings()
            {
                // The key nottificationsenabled is matched as written.
                _enabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), _enabled);
                _mobileVehicleAssignmentChanged = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("noticemobilevehicleassignmentchanged", dc), _mobileVehicleAssignmentChanged);
                _createMobileWasteDiffCase = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("noticecreatemobilewastediffcase", dc), _createMobileWasteDiffCase);
                // The feedback rating is text, so a stored "4" stays "4".
                _mobileFeedbackRating = SettingsHelper.LoadSetting("mobilefeedbackrating", dc) ?? _mobileFeedbackRating;
                _createJobCancelledCase = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("noticecreatejobcancelledcase", dc), _createJobCancelledCase);
                // The weighbridge time-on-site notification time is an integer, independent of the
                // on-screen alert flag on the next line.
                _weighbridgeTimeOnSiteNotificationTime = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgetimeonsitenotificationtime", dc), _weighbridgeTimeOnSiteNotificationTime);
                _weighbridgeShowTimeOnSiteAlertOnscreen = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("weighbridgeshowtimeonsitealertonscreen", dc), _weighbridgeShowTimeOnSiteAlertOnscreen);
                _createCollectionExceptionCase = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("noticecreatecollectionexceptioncase", dc), _createCollectionExceptionCase);
                _createContainerWeightCase = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("noticecreatecontainerweightcase", dc), _createContainerWeightCase);
                _createAdditionalCollectionCase = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("noticecreateadditionalcollectioncase", dc), _createAdditionalCollectionCase);
            }
        }

        public partial class OperationsObject
        {
            /// <summary>
            /// Loads operations screen settings: many colour values as text, threshold minutes as
            /// integers, and display and assignment flags. Each cast falls back to the current
            /// value; text uses the null-only rule.
            /// </summary>
            internal void LoadSettings()
            {
                // The status colour values on this and the following lines are text used as
                // stored. Nothing here validates their format.
                _mobileReceived = SettingsHelper.LoadSetting("opsmobilereceivedstatuscolor", dc) ?? _mobileReceived;
                _onRouteStatusColor = SettingsHelper.LoadSetting("opsonroutestatuscolor", dc) ?? _onRouteStatusColor;
                _onSiteStatusColor = SettingsHelper.LoadSetting("opsonsitestatuscolor", dc) ?? _onSiteStatusColor;
                _mobileCompleteStatusColor = SettingsHelper.LoadSetting("opsmobilecompletestatuscolor", dc) ?? _mobileCompleteStatusColor;
                _weighbridgeCompleteStatusColor = SettingsHelper.LoadSetting("opsweighbridgecompletestatuscolor", dc) ?? _weighbridgeCompleteStatusColor;
                // The key opscancelledtestatuscolor is used exactly as written.
                _cancelledStatusColor = SettingsHelper.LoadSetting("opscancelledtestatuscolor", dc) ?? _cancelledStatusColor;
                _pouringStatusColor = SettingsHelper.LoadSetting("opspouringstatuscolor", dc) ?? _pouringStatusColor;
                _deAssignedBackgroundColor = SettingsHelper.LoadSetting("opsdeassignedbackgroundcolor", dc) ?? _deAssignedBackgroundColor;
                _deAssignedForegroundColor = SettingsHelper.LoadSetting("opsdeassignedforegroundcolor", dc) ?? _deAssignedForegroundColor;
                _jobFromPortalColour = SettingsHelper.LoadSetting("jobfromportalcolour", dc) ?? _jobFromPortalColour;
                _opsDeliveryBackgroundColor = SettingsHelper.LoadSetting("opsdeliverybackgroundcolor", dc) ?? _opsDeliveryBackgroundColor;
                _opsDeliveryForegroundColor = SettingsHelper.LoadSetting("opsdeliveryforegroundcolor", dc) ?? _opsDeliveryForegroundColor;
                _opsCollectionBackgroundColor = SettingsHelper.LoadSetting("opscollectionbackgroundcolor", dc) ?? _opsCollectionBackgroundColor;
                _opsCollectionForegroundColor = SettingsHelper.LoadSetting("opscollectionforegroundcolor", dc) ?? _opsCollectionForegroundColor;
                _opsExchangeBackgroundColor = SettingsHelper.LoadSetting("opsexchangebackgroundcolor", dc) ?? _opsExchangeBackgroundColor;
                _opsExchangeForegroundColor = SettingsHelper.LoadSetting("opsexchangeforegroundcolor", dc) ?? _opsExchangeForegroundColor;
                _opsWLBackgroundColor = SettingsHelper.LoadSetting("opswlbackgroundcolor", dc) ?? _opsWLBackgroundColor;
                _opsWLForegroundColor = SettingsHelper.LoadSetting("opswlforegroundcolor", dc) ?? _opsWLForegroundColor;
                _opsRepBackgroundColor = SettingsHelper.LoadSetting("opsrepbackgroundcolor", dc) ?? _opsRepBackgroundColor;
                _opsRepForegroundColor = SettingsHelper.LoadSetting("opsrepforegroundcolor", dc) ?? _opsRepForegroundColor;
                _opsServiceBackgroundColor = SettingsHelper.LoadSetting("opsservicebackgroundcolor", dc) ?? _opsServiceBackgroundColor;
                _opsServiceForegroundColor = SettingsHelper.LoadSetting("opsserviceforegroundcolor", dc) ?? _opsServiceForegroundColor;
                // The queue status colours and their minute thresholds three lines down form
                // critical, warning and good sets. Nothing here checks that the minutes are in any
                // order.
                _queueOutboundDataStatusCriticalColor = SettingsHelper.LoadSetting("queueoutbounddatastatuscriticalcolor", dc) ?? _queueOutboundDataStatusCriticalColor;
                _queueOutboundDataStatusWarningColor = SettingsHelper.LoadSetting("queueoutbounddatastatuswarningcolor", dc) ?? _queueOutboundDataStatusWarningColor;
                _queueOutboundDataStatusGoodColor = SettingsHelper.LoadSetting("queueoutbounddatastatusgoodcolor", dc) ?? _queueOutboundDataStatusGoodColor;
                // The minute thresholds are integers via CastAsInt. Example: stored "30" becomes
                // 30 if CastAsInt parses it, otherwise the current value is kept through the
                // fallback.
                _queueOutboundDataStatusCriticalMinutes = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("queueoutbounddatastatuscriticalminutes", dc), _queueOutboundDataStatusCriticalMinutes);
                _queueOutboundDataStatusWarningMinutes = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("queueoutbounddatastatuswarningminutes", dc), _queueOutboundDataStatusWarningMinutes);
                _queueOutboundDataStatusGoodMinutes = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("queueoutbounddatastatusgoodminutes", dc), _queueOutboundDataStatusGoodMinutes);
                // The handheld last-contacted colours and minutes mirror the queue sets under
                // their own keys.
                _handheldLastContactedCriticalColour = SettingsHelper.LoadSetting("handheldlastcontactedcriticalcolour", dc) ?? _handheldLastContactedCriticalColour;
                _handheldLastContactedWarningColour = SettingsHelper.LoadSetting("handheldlastcontactedwarningcolour", dc) ?? _handheldLastContactedWarningColour;
                _handheldLastContactedGoodColour = SettingsHelper.LoadSetting("handheldlastcontactedgoodcolour", dc) ?? _handheldLastContactedGoodColour;
                // These three handheld minute thresholds are independent integers.
                _handheldLastContactedCriticalMinutes = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("handheldlastcontactedcriticalminutes", dc), _handheldLastContactedCriticalMinutes);
                _handheldLastContactedWarningMinutes = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("handheldlastcontactedwarningminutes", dc), _handheldLastContactedWarningMinutes);
                _handheldLastContactedGoodMinutes = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("handheldlastcontactedgoodminutes", dc), _handheldLastContactedGoodMinutes);
                _jobDateUpdatedColour = SettingsHelper.LoadSetting("jobdateupdatedcolour", dc) ?? _jobDateUpdatedColour;
                // The round sheet template id is text, while most template ids in this file go
                // through CastAsInt.
                _roundSheetTemplateId = SettingsHelper.LoadSetting("opsroundsheettemplateid", dc) ?? _roundSheetTemplateId;
                _mixedOpsUseInternalVehicles = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsmixedopsuseinternalvehicles", dc), _mixedOpsUseInternalVehicles);
                _displayEtaBox = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsdisplayetabox", dc), _displayEtaBox);
                _displayMobileTimeFlags = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsdisplaymobiletimeflags", dc), _displayMobileTimeFlags);
                // The key opsallowassigntovehicleinpast differs from the plural field name.
                _allowAssignToVehiclesInPast = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsallowassigntovehicleinpast", dc), _allowAssignToVehiclesInPast);
                _reverseExchangeDisplayOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reverseexchangedisplayorder", dc), _reverseExchangeDisplayOrder);
                _displayExtJobInfo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("displayextjobinfo", dc), _displayExtJobInfo);
                _showVehicleAllJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsshowvehiclealljobs", dc), _showVehicleAllJobs);
                _dontDeleteImmediately = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("dontdeleteimmediately", dc), _dontDeleteImmediately);
                _HideAssignAllPO = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opshideassignallpo", dc), _HideAssignAllPO);
                _AllowDeAssignEnRoute = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsallowdeassignenroute", dc), _AllowDeAssignEnRoute);
                _allowJobAssignVehicleType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsallowjobassigndiffvehicletype", dc), _allowJobAssignVehicleType);
                // The default sort for jobs and for the vehicle schedule on the next line are text
                // values used as stored.
                _defaultSortBy = SettingsHelper.LoadSetting("opsdefaultsortby", dc) ?? _defaultSortBy;
                _defaultVehicleSchedSortBy = SettingsHelper.LoadSetting("opsdefaultvehicleschedsortby", dc) ?? _defaultVehicleSchedSortBy;
                // The scheduled-row display flags in this block are independent. Each one hides or
                // shows its own row setting only.
                _showScheduledWasteTypeRow = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsshowscheduledwastetyperow", dc), _showScheduledWasteTypeRow);
                _showScheduledAccRow = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsshowscheduledaccrow", dc), _showScheduledAccRow);
                _showScheduledAddRow = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsshowscheduledaddrow", dc), _showScheduledAddRow);
                _showScheduledFullAddRow = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsshowscheduledfulladdrow", dc), _showScheduledFullAddRow);
                _showScheduledShortNotesRow = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsshowscheduledshortnotesrow", dc), _showScheduledShortNotesRow);
                _showScheduledJobTimeRow = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsshowscheduledjobtimerow", dc), _showScheduledJobTimeRow);
                _showScheduledOutletRow = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsshowscheduledoutletrow", dc), _showScheduledOutletRow);
                // The key opswitchjobdatetoscheduled is passed as written.
                _switchJobDateToScheduled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opswitchjobdatetoscheduled", dc), _switchJobDateToScheduled);
                _scheduledSwapZoneForPostcode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("scheduledswapzoneforpostcode", dc), _scheduledSwapZoneForPostcode);
                _stopAccountOnstopAssign = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsaccountstoponstopassign", dc), _stopAccountOnstopAssign);
                _stopAddressOnstopAssign = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsaddressstoponstopassign", dc), _stopAddressOnstopAssign);
                _stopPortalUnacceptedAssign = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsstopportalunacceptedassign", dc), _stopPortalUnacceptedAssign);
                _showWasteDescription = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsshowwastedescription", dc), _showWasteDescription);
                _showLastJobBinType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showlastjobbintype", dc), _showLastJobBinType);
                // The swap-zone flags for short notes, town and outlet, on this and the next two
                // lines, are independent of the postcode swap flag read earlier.
                _scheduledSwapZoneForShortNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("scheduledswapzoneforshortnotes", dc), _scheduledSwapZoneForShortNotes);
                _scheduledSwapZoneForTown = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("scheduledswapzoneforshorttown", dc), _scheduledSwapZoneForTown);
                _scheduledSwapZoneForOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("scheduledswapzoneforoutlet", dc), _scheduledSwapZoneForOutlet);
                _hideAssignDateDiffQuestion = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opshideassigndatediffquestion", dc), _hideAssignDateDiffQuestion);
                _showCompletedOnVehicles = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showcompletedonvehicles", dc), _showCompletedOnVehicles);
                _showPrintToRollPrinter = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showprinttorollprinter", dc), _showPrintToRollPrinter);
                _allowJobAssignOverLoadSize = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsallowjobassignoverloadsize", dc), _allowJobAssignOverLoadSize);
                _blockAssignPaymentVerified = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsblockassignpaymentverified", dc), _blockAssignPaymentVerified);
                _printSkipMaterialMode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsprintskipandmaterialmode", dc), _printSkipMaterialMode);
                _printOnLocation = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsprintonlocation", dc), _printOnLocation);
                _useNewSearchLayout = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsusenewsearchlayout", dc), _useNewSearchLayout);
                // The prompt flag and the clear-without-prompt flag on the next line are separate.
                // Both can be true after loading.
                _onDeassignPromptClearTipOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ondeassignpromptcleartipoutlet", dc), _onDeassignPromptClearTipOutlet);
                _onDeassignClearTipOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsdeassigncleartipoutlet", dc), _onDeassignClearTipOutlet);
                _allIncludeCompletedCount = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsallincludecompletedcount", dc), _allIncludeCompletedCount);
                _allShowUnScheduledCount = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsallshowunscheduledcount", dc), _allShowUnScheduledCount);
                _hidePopNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opshidepopnotes", dc), _hidePopNotes);
                _hideRMCJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opshidermcjobs", dc), _hideRMCJobs);
                _showOpsMultiVehicleScreen = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsshowmultivehiclescreen", dc), _showOpsMultiVehicleScreen);
                _useOpsMultiVehicleScreen = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsusemultivehiclescreen", dc), _useOpsMultiVehicleScreen);
                _stopLogoutFunction = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsstoplogoutfunction", dc), _stopLogoutFunction);
                _useVehicleFleetNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsusevehiclefleetno", dc), _useVehicleFleetNo);
                _materialUseStoredProc = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsmaterialusestoredproc", dc), _materialUseStoredProc);
                // The vehicle list delay and the status check interval on the next line are
                // integers. Their keys end in seconds.
                _vehicleListDelay = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("opsvehiclelistdelayseconds", dc), _vehicleListDelay);
                _statuscheckinterval = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("opsstatuscheckintervalseconds", dc), _statuscheckinterval);
                _timeViewUseTimeEstimateWidth = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("timeviewusetimeestimatewidth", dc), _timeViewUseTimeEstimateWidth);
                // The jobs limit is text, not an integer. The auto-schedule days two lines down is
                // an integer, while the schedule-days-in-advance after it is text again.
                _jobsLimit = SettingsHelper.LoadSetting("opsjobslimit", dc) ?? _jobsLimit;
                _autoScheduleDays = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("opsautoscheduledays", dc), _autoScheduleDays);
                _scheduleDaysInAdvance = SettingsHelper.LoadSetting("opsscheduledaysinadvance", dc) ?? _scheduleDaysInAdvance;
                _multiSetupShowOtherJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsmultisetupshowotherjobs", dc), _multiSetupShowOtherJobs);
                _showTradeWeek = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("opsshowtradeweek", dc), _showTradeWeek);
                // The outstanding jobs alert enable flag does not gate the alert recipient, time
                // or day-range text values read on the next lines.
                _outstandingJobsAlertEnable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("outstandingjobsalertenable", dc), _outstandingJobsAlertEnable);
                _outstandingJobsAlertEmailTo = SettingsHelper.LoadSetting("outstandingjobsalertemailto", dc) ?? _outstandingJobsAlertEmailTo;
                // The alert time is stored as text, not parsed as a time.
                _outstandingJobsAlertTime = SettingsHelper.LoadSetting("outstandingjobsalerttime", dc) ?? _outstandingJobsAlertTime;
                // The day-from and day-to values on the next line are text, and no range check is
                // made.
                _outstandingJobsAlertDaysFrom = SettingsHelper.LoadSetting("outstandingjobsalertdaysfrom", dc) ?? _outstandingJobsAlertDaysFrom;
                _outstandingJobsAlertDaysTo = SettingsHelper.LoadSetting("outstandingjobsalertdaysto", dc) ?? _outstandingJobsAlertDaysTo;
                // This connectivity updater flag and the update rate two lines down share an
                // appservice prefix. The rate is an integer.
                _AppServiceMobConnectivityStatusUpdaterEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("appservicemobconnectivitystatusupdater", dc), _AppServiceMobConnectivityStatusUpdaterEnabled);
                _materialsAlwaysPopForOutletOnAssign = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("operations_materials_alwayspopforoutletonassign", dc), _materialsAlwaysPopForOutletOnAssign);
                _MobileConnectivityStatsUpdateRateInSeconds = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("appservicemobconnectivitystatsupdaterateseconds", dc), _MobileConnectivityStatsUpdateRateInSeconds);
            }
        }

        public partial class OrdersObject
        {
            /// <summary>
            /// Loads a single orders flag.
            /// </summary>
            internal void LoadSettings()
            {
                // The key uses the orders_ underscore prefix.
                _calcHaulLNetFromDefaultLoadSize = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orders_calchaullnetfromdefaultloadsize", dc), _calcHaulLNetFromDefaultLoadSize);
            }
        }

        public partial class OutletsObject
        {
            /// <summary>
            /// Loads three outlet reference labels as text.
            /// </summary>
            internal void LoadSettings()
            {
                // Each label falls back independently, and only null keeps the initializer.
                _outletExtRef1Name = SettingsHelper.LoadSetting("outletextref1name", dc) ?? _outletExtRef1Name;
                _outletExtRef2Name = SettingsHelper.LoadSetting("outletextref2name", dc) ?? _outletExtRef2Name;
                _outletExtRef3Name = SettingsHelper.LoadSetting("outletextref3name", dc) ?? _outletExtRef3Name;
            }
        }

        public partial class PartLoadObject
        {
            /// <summary>
            /// Reached only through WeighbridgeObject.LoadSettings when the weighbridge group holds
            /// a part load object. All six values are flags.
            /// </summary>
            internal void LoadSettings()
            {
                _allowPartLoadPriceLookup = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowpartloadfrompricelookup", dc), _allowPartLoadPriceLookup);
                // The key contains capital L letters and is passed as written.
                _allowPartLoadPriceLookupByAccountAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowpartLoadpricelookupbyaccountaddress", dc), _allowPartLoadPriceLookupByAccountAddress);
                _doNotPrintPartLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbdonotprintpartload", dc), _doNotPrintPartLoad);
                _hidePartLoadForExternalVehicles = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbhidepartloadforexternalvehicles", dc), _hidePartLoadForExternalVehicles);
                _hidePartLoadForMatOrderClientsProvidingHaulage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbhidepartloadformatorderclientsprividinghaulage", dc), _hidePartLoadForMatOrderClientsProvidingHaulage);
                // The field _useZoneRatePriceLookup reads weighbridgeusepartloadpricelookup, which
                // does not follow its name.
                _useZoneRatePriceLookup = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("weighbridgeusepartloadpricelookup", dc), _useZoneRatePriceLookup);
            }
        }

        public partial class PaymentObject
        {
            /// <summary>
            /// Loads payment screen settings: button visibility flags, email template text, a print
            /// template id and account text values.
            /// </summary>
            internal void LoadSettings()
            {
                // The weighbridge payment button flags here are each independent. Hiding one does
                // not affect the others.
                _showWeighbridgePayByBacsButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentweighbridgeshowpaybybacs", dc), _showWeighbridgePayByBacsButton);
                _showWeighbridgePayByChequeButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentweighbridgeshowpaybycheque", dc), _showWeighbridgePayByChequeButton);
                _showWeighbridgePayByCardButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentweighbridgeshowpaybycard", dc), _showWeighbridgePayByCardButton);
                _showWeighbridgePayByCashButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentweighbridgeshowpaybycash", dc), _showWeighbridgePayByCashButton);
                _showWeighbridgeInternetPaymentButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showweighbridgeinternetpaymentbutton", dc), _showWeighbridgeInternetPaymentButton);
                _showWeighBridgeTakeWithoutPaymentChipPinButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentweighbridgeshowtakewithoutchipandpin", dc), _showWeighBridgeTakeWithoutPaymentChipPinButton);
                _showPayByInternetPaymentButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentshowpaybyinternetpayment", dc), _showPayByInternetPaymentButton);
                _paymentShowTakeWithoutPaymentByCreditCard = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentshowtakewithoutpaymentbycreditcard", dc), _paymentShowTakeWithoutPaymentByCreditCard);
                _paymentShowTakeWithoutPaymentByChipPin = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentshowtakewithoutpaymentbychippin", dc), _paymentShowTakeWithoutPaymentByChipPin);
                // The print template is an integer id.
                _printTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("paymentprinttemplate", dc), _printTemplate);
                _creditCardTakenAfterEvent = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentcreditcardtakenaftereventswitchjob", dc), _creditCardTakenAfterEvent);
                _outputAccountCodeAsSurname = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("outputaccountcodeassurname", dc), _outputAccountCodeAsSurname);
                _orderExportByDateDesc = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentorderexportbydatedesc", dc), _orderExportByDateDesc);
                _useOrderAddressForPayment = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("useorderaddressforpayment", dc), _useOrderAddressForPayment);
                _adjustLedgerPaymentsWhenMovingTickets = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentadjustledgerpaymentswhenmovingtickets", dc), _adjustLedgerPaymentsWhenMovingTickets);
                _paymentReciptAddressFromWeighbridgeJob = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentreceiptaddressfromweighbridgejob", dc), _paymentReciptAddressFromWeighbridgeJob);
                _internetPaymentWithInput = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("internetpaymentwithinput", dc), _internetPaymentWithInput);
                // The email subject, body and from-address on the next two lines are text used
                // verbatim.
                _emailSubject = SettingsHelper.LoadSetting("paymentemailsubject", dc) ?? _emailSubject;
                _emailBody = SettingsHelper.LoadSetting("paymentemailbody", dc) ?? _emailBody;
                _emailFrom = SettingsHelper.LoadSetting("paymentemailfrom", dc) ?? _emailFrom;
                _useCreditCardNameAsDefaultFirstname = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentusecreditcardnameasdefaultfirstname", dc), _useCreditCardNameAsDefaultFirstname);
                _usePostcodeAsReferenceDefault = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentusepostcodeasreferencedefault", dc), _usePostcodeAsReferenceDefault);
                _appendPostcodeToReference = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentappendpostcodetoreference", dc), _appendPostcodeToReference);
                // The account type, Sage version and account two lines down are text with no
                // parse.
                _accountType = SettingsHelper.LoadSetting("paymentaccounttype", dc) ?? _accountType;
                _sageVersion = SettingsHelper.LoadSetting("paymentsageversion", dc) ?? _sageVersion;
                _useTokenSystem = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentusetokensystem", dc), _useTokenSystem);
                _account = SettingsHelper.LoadSetting("paymentaccount", dc) ?? _account;
                // The refund password is read as text and stored as returned, like other values.
                _refundPassword = SettingsHelper.LoadSetting("paymentrefundpassword", dc) ?? _refundPassword;
            }
        }

        public partial class PostcodeLookupObject
        {
            /// <summary>
            /// Loads postcode lookup settings: a flag, an enum type and four text values.
            /// </summary>
            internal void LoadSettings()
            {
                // The enabled flag does not stop the other reads in this method.
                _enabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postcodelookupenabled", dc), _enabled);
                // The lookup type is an enum via CastAsEnum. A stored name in any casing, or a
                // numeric string, is accepted; otherwise the field is unchanged.
                _lookupType = CastAsEnum(SettingsHelper.LoadSetting("postcodelookuptype", dc), _lookupType);
                // The type, key, URL and password for this provider are text, each null-defaulted
                // on its own.
                _SimplyPostcodeType = SettingsHelper.LoadSetting("simplypostcodetype", dc) ?? _SimplyPostcodeType;
                _key = SettingsHelper.LoadSetting("simplypostcodedatakey", dc) ?? _key;
                _url = SettingsHelper.LoadSetting("simplypostcodeurl", dc) ?? _url;
                _password = SettingsHelper.LoadSetting("simplypostcodepassword", dc) ?? _password;
            }
        }

        public partial class PreferencesObject
        {
            /// <summary>
            /// Loads general preferences: one text unit, a flag, a text status and an integer
            /// limit.
            /// </summary>
            internal void LoadSettings()
            {
                // The distance unit is text and not validated against any list here.
                _generalDistanceUnit = SettingsHelper.LoadSetting("generaldistanceunit", dc) ?? _generalDistanceUnit;
                _showNonLiveSuppliersInPopSearch = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("shownonlivesuppliersinpopsearch", dc), _showNonLiveSuppliersInPopSearch);
                // This is text, not a flag, unlike the line above whose key is similar.
                _showNonLiveSupplierStatusInPopSearch = SettingsHelper.LoadSetting("shownonlivesuppluerstatusinpopsearch", dc) ?? _showNonLiveSupplierStatusInPopSearch;
                // The customer order number character limit is an integer. Nothing here enforces a
                // minimum.
                _customerOrderNoCharLimit = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("customerordernocharlimit", dc), _customerOrderNoCharLimit);
            }
        }

        public partial class ProductSettings
        {
            /// <summary>
            /// Loads product filtering flags, one integer, and six reference labels.
            /// </summary>
            internal void LoadSettings()
            {
                // The account-priced limit, its excl-materials variant and the activity variant
                // are three separate flags.
                _limitToAccountPriced = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("productlimittoaccountpriced", dc), _limitToAccountPriced);
                _limitToAccountPricedExclMaterials = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("productlimittoaccountpricedexclmaterials", dc), _limitToAccountPricedExclMaterials);
                _limitProdToAccPricedUsingActivity = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("productlimitprodtoaccpricedusingactivity", dc), _limitProdToAccPricedUsingActivity);
                _allProductsForExtraCharges = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("allproductsforextracharges", dc), _allProductsForExtraCharges);
                _allProductsForceNAC = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("allproductsforcenac", dc), _allProductsForceNAC);
                // This is an integer, not a flag, even though its neighbours are flags.
                _prodStopWarnRestrictedOutlet = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("prodstopwarnrestrictedoutlet", dc), _prodStopWarnRestrictedOutlet);
                // Reference labels 1 to 6 are text, each null-defaulted independently.
                _extRef1Name = SettingsHelper.LoadSetting("prodextref1name", dc) ?? _extRef1Name;
                _extRef2Name = SettingsHelper.LoadSetting("prodextref2name", dc) ?? _extRef2Name;
                _extRef3Name = SettingsHelper.LoadSetting("prodextref3name", dc) ?? _extRef3Name;
                _extRef4Name = SettingsHelper.LoadSetting("prodextref4name", dc) ?? _extRef4Name;
                _extRef5Name = SettingsHelper.LoadSetting("prodextref5name", dc) ?? _extRef5Name;
                _extRef6Name = SettingsHelper.LoadSetting("prodextref6name", dc) ?? _extRef6Name;
            }
        }

        public partial class PurchasingObject
        {
            /// <summary>
            /// Loads purchasing settings, including a nullable-long document number.
            /// </summary>
            internal void LoadSettings()
            {
                _enabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc), _enabled);
                // The same pattern as the invoice start id applies: CastAsLong yields a nullable
                // long, and GetValueOrDefault(_documentNo) keeps the current number when it is
                // null. The key purchasingddocumentno is used as written.
                _documentNo = SettingsHelper.CastAsLong(SettingsHelper.LoadSetting("purchasingddocumentno", dc), _documentNo).GetValueOrDefault(_documentNo);
                // The positive-values flag is independent of the enabled flag above.
                _PositiveValues = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingpositivevalues", dc), _PositiveValues);
            }
        }

        public partial class QuoteObject
        {
            /// <summary>
            /// Loads quote settings: many flags, email templates and default values as text, and
            /// the current quote number as text.
            /// </summary>
            internal void LoadSettings()
            {
                _startDateRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotestartdaterequired", dc), _startDateRequired);
                _showCreatePrices = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteshowcreateprices", dc), _showCreatePrices);
                // The current quote number comes from key QuoteNumber as text. This loader only
                // reads it and never increments it.
                _currentQuoteNo = SettingsHelper.LoadSetting("QuoteNumber", dc) ?? _currentQuoteNo;
                // The email contents, quick quote contents and reminder contents on the next lines
                // are separate templates stored verbatim.
                _emailContents = SettingsHelper.LoadSetting("quoteemailcontents", dc) ?? _emailContents;
                _quickQuoteEmailContents = SettingsHelper.LoadSetting("quickquoteemailcontents", dc) ?? _quickQuoteEmailContents;
                _quoteReminderEmailContents = SettingsHelper.LoadSetting("quotereminderemailcontents", dc) ?? _quoteReminderEmailContents;
                _quickQuoteEmailFromAddress = SettingsHelper.LoadSetting("quickquoteemailfromaddress", dc) ?? _quickQuoteEmailFromAddress;
                _quickQuoteEmailSubject = SettingsHelper.LoadSetting("quickquoteemailsubject", dc) ?? _quickQuoteEmailSubject;
                // The default type is text.
                _defaultType = SettingsHelper.LoadSetting("quotedefaulttype", dc) ?? _defaultType;
                _haulageBuyDupInSell = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotehaulagebuydupinsell", dc), _haulageBuyDupInSell);
                _autoIncrementCashSalesAccountNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteautoincrementcashsalesaccountno", dc), _autoIncrementCashSalesAccountNo);
                _wasteTypeMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotewastetypemandatory", dc), _wasteTypeMandatory);
                _showLiveSearchResults = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteshowlivesearchresults", dc), _showLiveSearchResults);
                _allowEditTaxVat = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteallowedittaxvat", dc), _allowEditTaxVat);
                // The export filename is text with no path or extension handling here.
                _exportFilename = SettingsHelper.LoadSetting("quoteexportfilename", dc) ?? _exportFilename;
                _itemCustomerOrderNoToMaterialCustomerOrderNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteitemcordernotomaterialcorderno", dc), _itemCustomerOrderNoToMaterialCustomerOrderNo);
                _quoteDisableEmailDocX = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotedisableemaildocx", dc), _quoteDisableEmailDocX);
                _disableSubItemChecks = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotedisablesubitemchecks", dc), _disableSubItemChecks);
                _restrictToNonFerrousProducts = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotepricerestricttononferrousproducts", dc), _restrictToNonFerrousProducts);
                _emailOutFromLoggedInUser = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteemailoutfromloggedinuser", dc), _emailOutFromLoggedInUser);
                _haulierIsOutletTippOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotehaulierisoutlettippoutlet", dc), _haulierIsOutletTippOutlet);
                _useAccountSicCode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteuseaccountsiccode", dc), _useAccountSicCode);
                _useAccountSalesRep = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteuseaccountsalesrep", dc), _useAccountSalesRep);
                // The default source, SIC and rep on the next two lines are text values. The flags
                // on the two lines above that use the account's SIC and rep are independent of
                // them.
                _defaultSource = SettingsHelper.LoadSetting("quotedefaultsource", dc) ?? _defaultSource;
                _defaultSic = SettingsHelper.LoadSetting("quotedefaultsic", dc) ?? _defaultSic;
                _defaultRep = SettingsHelper.LoadSetting("quotedefaultrep", dc) ?? _defaultRep;
                _dontClearItemPrices = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotedontclearitemprices", dc), _dontClearItemPrices);
                _emailCc = SettingsHelper.LoadSetting("quoteemailcc", dc) ?? _emailCc;
                // The margin is text, so "15" stays "15"; nothing converts it here.
                _margin = SettingsHelper.LoadSetting("quotemargin", dc) ?? _margin;
                _defaultQuotePricesOutlet = SettingsHelper.LoadSetting("quotepricesdefaultoutlet", dc) ?? _defaultQuotePricesOutlet;
                // The default quantity is also text.
                _defaultQuantity = SettingsHelper.LoadSetting("quotedefaultquantity", dc) ?? _defaultQuantity;
                _convertSetContactREI = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteconvertsetcontactrei", dc), _convertSetContactREI);
                _convertSetSicOnAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteconvertsetsiconaddress", dc), _convertSetSicOnAddress);
                _materialConvertDateToOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotematerialconvertdatetoorder", dc), _materialConvertDateToOrder);
                // The default date conversion value is text, not a date.
                _defaultDateConvert = SettingsHelper.LoadSetting("quotedefaultdateconvert", dc) ?? _defaultDateConvert;
                _quoteShowLostTo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteshowlostto", dc), _quoteShowLostTo);
                _quoteShowQuoteName = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteshowquotename", dc), _quoteShowQuoteName);
                _quoteShowQuoteEWCCode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteshowquoteewccode", dc), _quoteShowQuoteEWCCode);
                _quoteEnableLeadFlag = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteenableleadflag", dc), _quoteEnableLeadFlag);
                _quoteConvertAccountOnStop = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteconvertaccountonstop", dc), _quoteConvertAccountOnStop);
                _convertOnlyLiveSupplier = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteconvertonlylivesuppliers", dc), _convertOnlyLiveSupplier);
                _offerDuplicatePostcodeProductCheck = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteofferduplicatepostcodeproductcheck", dc), _offerDuplicatePostcodeProductCheck);
                _useVatFromPrimaryAccAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteusevatfromprimaryaccountaddress", dc), _useVatFromPrimaryAccAddress);
                // The search address option is text here, while the weighbridge group reads its
                // own address search option as an integer.
                _quoteSearchAddressOption = SettingsHelper.LoadSetting("quotesearchaddressoption", dc) ?? _quoteSearchAddressOption;
                _includeWasteTypesOnProductSearch = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotesearchincludewastetypesinproduct", dc), _includeWasteTypesOnProductSearch);
                // The area, SIC and contact-required flags in this block are each independent.
                _quoteAreaIsRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteareaisrequired", dc), _quoteAreaIsRequired);
                _quoteSICIsRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotesicisrequired", dc), _quoteSICIsRequired);
                _quoteForNameRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotefornamerequired", dc), _quoteForNameRequired);
                _quoteForTelRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quotefortelrequired", dc), _quoteForTelRequired);
                _quoteForEmailRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteforemailrequired", dc), _quoteForEmailRequired);
                // The contact telephone preference is text.
                _contactTelPref = SettingsHelper.LoadSetting("quotecontacttelpref", dc) ?? _contactTelPref;
                _convertHaulBuy = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("converthaulbuy", dc), _convertHaulBuy);
                _convertHaulSell = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("converthaulsell", dc), _convertHaulSell);
            }
        }

        public partial class RMCMizWizardObject
        {
            /// <summary>
            /// Loads ten required-field flags for the mix wizard, each with its own key and its own
            /// current value as the fallback.
            /// </summary>
            internal void LoadSettings()
            {
                // No required flag depends on another. Requiring a mix type does not imply
                // requiring a grade.
                _concreteGradeRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcmixwizardconcretegraderequired", dc), _concreteGradeRequired);
                _aggregateTypeRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcmixwizardaggtyperequired", dc), _aggregateTypeRequired);
                _aggregateSizeRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcmixwizardaggsizerequired", dc), _aggregateSizeRequired);
                _cementTypeRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcmixwizardcementtyperequired", dc), _cementTypeRequired);
                _classRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcmixwizardclassrequired", dc), _classRequired);
                _slumpRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcmixwizardslumprequired", dc), _slumpRequired);
                _minCCRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcmixwizardminccrequired", dc), _minCCRequired);
                _waterCemRatioRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcmixwizardwatercemratiorequired", dc), _waterCemRatioRequired);
                _mixTypeRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcmixwizardmixtyperequired", dc), _mixTypeRequired);
                _productSearchRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcmixwizardproductsearchrequired", dc), _productSearchRequired);
            }
        }

        public partial class RMCSchedulerObject
        {
            /// <summary>
            /// Loads scheduler hours, a TBC flag and a vehicle day range.
            /// </summary>
            internal void LoadSettings()
            {
                // The start and end hours on the next line are integers, with no check that start
                // is before end.
                _startHour = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("rmcschedulerstarthour", dc), _startHour);
                _endHour = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("rmcschedulerendhour", dc), _endHour);
                // The TBC-jobs flag is independent of the hours.
                _includeTBCJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcschedulerincludetbcjobs", dc), _includeTBCJobs);
                // The vehicle day range is an integer falling back to its current value.
                _popVehicleDayRange = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("rmcschedulerpopvehicledayrange", dc), _popVehicleDayRange);
            }
        }

        public partial class RebatesObject
        {
            /// <summary>
            /// Loads the rebate type as an integer.
            /// </summary>
            internal void LoadSettings()
            {
                // This is an integer rather than an enum, so any number CastAsInt accepts is
                // stored.
                _type = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("rebatetype", dc), _type);
            }
        }

        public partial class ReportObject
        {
            /// <summary>
            /// Loads report settings: integers for scheduler, font sizes and formats, many flags,
            /// text paths and server credentials, one enum, and a raw custom reports string.
            /// </summary>
            internal void LoadSettings()
            {
                // The report scheduler value is an integer under the reports_ prefix.
                _reportScheduler = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("reports_reportscheduler", dc), _reportScheduler);
                // The heading and content font sizes are independent integers, and neither is
                // range-checked.
                _headingFontSize = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("reportheadfontsize", dc), _headingFontSize);
                _contentFontSize = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("reportcontentfontsize", dc), _contentFontSize);
                _DisplaySegregatedCol = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("displaysegregatedcolumn", dc), _DisplaySegregatedCol);
                _WasteAnalysisByVolume = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wasteanalysisbyvolume", dc), _WasteAnalysisByVolume);
                _includeZeroWeightRecords = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereportincludezeroweightrecords", dc), _includeZeroWeightRecords);
                _wasteAnalysisUseCrystalReport = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wasteanalysisusecrystalreport", dc), _wasteAnalysisUseCrystalReport);
                _showAddressNameInMovementReport = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereportshowaddressnameinmovementreport", dc), _showAddressNameInMovementReport);
                _wasteReportIncludeTradeComponenets = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereportincludetradecomponents", dc), _wasteReportIncludeTradeComponenets);
                _wasteReportIncludeMaterialComponents = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereportincludematerialcomponents", dc), _wasteReportIncludeMaterialComponents);
                _advancedReportShowEnergyRecovered = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereportshowenergyrecovered", dc), _advancedReportShowEnergyRecovered);
                _advancedWasteReport_ShowLandfilled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("advancedwastereport_showlandfilled", dc), _advancedWasteReport_ShowLandfilled);
                // The key starts with an underscore and is passed as written.
                _advancedWasteReport_HideM3 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("_advancedwastereport_hidem3", dc), _advancedWasteReport_HideM3);
                _hideWasteSummaryM3TippedRow = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("advancedwastereporthidewastesummarym3tippedrow", dc), _hideWasteSummaryM3TippedRow);
                _industryStandardWeightsComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereportindustrystandardweightcomplete", dc), _industryStandardWeightsComplete);
                // The mass generator email message is text used verbatim.
                _massGeneratorEmailMessage = SettingsHelper.LoadSetting("wastereportmassgeneratoremailmessage", dc) ?? _massGeneratorEmailMessage;
                // The waste analysis template id is text, not cast to an integer.
                _wasteAnalysisReportTemplateId = SettingsHelper.LoadSetting("wasteanalysisreporttemplateid", dc) ?? _wasteAnalysisReportTemplateId;
                _useNewReportsDisplay = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("usenewreportsdisplay", dc), _useNewReportsDisplay);
                _useScheduleNameAsReportName = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("useschedulenameasreportname", dc), _useScheduleNameAsReportName);
                _allowOwnScheduleDelete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("allowownscheduledelete", dc), _allowOwnScheduleDelete);
                _tonnesColumnIsNetWeightForLoads = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tonnescolumnisnetweightforloads", dc), _tonnesColumnIsNetWeightForLoads);
                _outletTonnageExcludeSummaryFromCSV = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("outlettonnageexcludesummaryfromcsv", dc), _outletTonnageExcludeSummaryFromCSV);
                _outletTonnageOrderCSVByAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("outlettonnageordercsvbyaddress", dc), _outletTonnageOrderCSVByAddress);
                _outletTonnageAvgPriceTotalDivideQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("outlettonnagereportavgtonnestotalbyqty", dc), _outletTonnageAvgPriceTotalDivideQty);
                _advancedWasteShowQtyMultiplier = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("advancedwasteshowqtymultiplier", dc), _advancedWasteShowQtyMultiplier);
                _advancedWasteShowCustomerOrderNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("advancedwasteshowcustomerorderno", dc), _advancedWasteShowCustomerOrderNo);
                // The maximum items on the graph is an integer. The field name is all lower case
                // here, matching its key.
                _advancedwastereportmaxitemsonwastetypesremovedpdfgraph = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("advancedwastereportmaxitemsonwastetypesremovedpdfgraph", dc), _advancedwastereportmaxitemsonwastetypesremovedpdfgraph);
                // The net weight format is text used as stored.
                _advancedWasteReportNetWeightFormat = SettingsHelper.LoadSetting("advancedwastereportnetweightformat", dc) ?? _advancedWasteReportNetWeightFormat;
                _advancedWasteGroupWasteMovement = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("advancedwastereport_groupwastemovement", dc), _advancedWasteGroupWasteMovement);
                // The decimal rounding for the advanced waste report is an integer, separate from
                // the transaction decimal places read elsewhere.
                _advancedWasteDecimalRounding = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("advancedwastereport_decimalrounding", dc), _advancedWasteDecimalRounding);
                _advancedWasteShowExpandedComponentDetailsOnCsvExportA = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("advancedwastereport_showexpandedcomponentdetailsoncsvexporta", dc), _advancedWasteShowExpandedComponentDetailsOnCsvExportA);
                _skipTransactionIncludeCreditNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptransactionincludecreditnotes", dc), _skipTransactionIncludeCreditNotes);
                _skipTransactionUseNewReport = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptransactionusenewreport", dc), _skipTransactionUseNewReport);
                _SkipTransactionPDFShowWasteType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptransactionpdfshowwastetype", dc), _SkipTransactionPDFShowWasteType);
                _preInvoicingUseNewReport = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("preinvoicingusenewreport", dc), _preInvoicingUseNewReport);
                _preInvoicingDefaultShowTonnageInsteadOfQuantity = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("preinvoicingdefaultshowtonnageinsteadofquantity", dc), _preInvoicingDefaultShowTonnageInsteadOfQuantity);
                _selfbillPreInvoicingUseNewReport = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("selfbillpreinvoicingusenewreport", dc), _selfbillPreInvoicingUseNewReport);
                _skipOnSiteUseStoredProc = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiponsiteusestoredproc", dc), _skipOnSiteUseStoredProc);
                _skipOnSiteShowSuppliers = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiponsiteshowsuppliers", dc), _skipOnSiteShowSuppliers);
                // The component percentage output is an enum via CastAsEnum, and an unrecognised
                // value leaves the field unchanged.
                _advancedWasteReport_ComponentPercentageOutput = CastAsEnum(SettingsHelper.LoadSetting("advancedwastereport_componentpercentageoutput", dc), _advancedWasteReport_ComponentPercentageOutput);
                _salesReportIncludeCreditNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("salesreportincludecreditnotes", dc), _salesReportIncludeCreditNotes);
                // The four waste return reporting flags for each agency, here and on the next
                // three lines, are independent.
                _wasteReturnEnableEAReporting = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereturnenableeareporting", dc), _wasteReturnEnableEAReporting);
                _wasteReturnEnableSEPAReporting = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereturnenablesepareporting", dc), _wasteReturnEnableSEPAReporting);
                _wasteReturnEnableNIEAReporting = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereturnenablenieareporting", dc), _wasteReturnEnableNIEAReporting);
                _wasteReturnEnableNRWReporting = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereturnenablenrwreporting", dc), _wasteReturnEnableNRWReporting);
                _wasteReturnEnableExcludeProducts = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereturnenableexcludeproducts", dc), _wasteReturnEnableExcludeProducts);
                _wasteReturnIncludeBatchTransactions = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wastereturnincludebatchtransactions", dc), _wasteReturnIncludeBatchTransactions);
                _outTonDefaultFromDateToToday = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("outlettonnagedefaultfromdatetotoday", dc), _outTonDefaultFromDateToToday);
                _attachTicketsToInvoice = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("attachticketstoinvoice", dc), _attachTicketsToInvoice);
                _attachTicketsToEmailInvoice = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("attachticketstoemailinvoice", dc), _attachTicketsToEmailInvoice);
                _generateInvoiceTicketsAsOneItem = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("generateinvoiceticketsasoneitem", dc), _generateInvoiceTicketsAsOneItem);
                _PDFConverterViaWebsite = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("pdfconverterviawebsite", dc), _PDFConverterViaWebsite);
                // The PDF output folder is text. No path check is made.
                _PDFOutputFolder = SettingsHelper.LoadSetting("pdfoutputfolder", dc) ?? _PDFOutputFolder;
                // The report server URL, path, user and password on the next lines are text
                // values, each null-defaulted independently. The field names use the spelling
                // sQLReoport.
                _sQLReoportServerUrl = SettingsHelper.LoadSetting("reportsqlreportserviceurl", dc) ?? _sQLReoportServerUrl;
                _sQLReoportServerPath = SettingsHelper.LoadSetting("reportsqlreportservicepath", dc) ?? _sQLReoportServerPath;
                _sQLReoportServerUser = SettingsHelper.LoadSetting("reportsqlreportserviceuser", dc) ?? _sQLReoportServerUser;
                _sQLReoportServerPass = SettingsHelper.LoadSetting("reportsqlreportservicepass", dc) ?? _sQLReoportServerPass;
                _createNewDataSource = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("createnewdatasource", dc), _createNewDataSource);
                // The reports folder is text.
                _reportsFolder = SettingsHelper.LoadSetting("reportsfolder", dc) ?? _reportsFolder;
                _useCrystalReports = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), _useCrystalReports);
                _crystalReportForceOLEDBADODriverConversion = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("crystalreports_forceoledbadodriverconversion", dc), _crystalReportForceOLEDBADODriverConversion);
                // The dot-matrix flags for each module in this block are separate keys. Enabling
                // one module's flag leaves the others at their own values.
                _useWeighbridgeDotMatrix = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportuseweighbridgedotmatrix", dc), _useWeighbridgeDotMatrix);
                _useSkipOpsDotMatrix = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportuseskipopsdotmatrix", dc), _useSkipOpsDotMatrix);
                _useSkipDotMatrix = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportuseskipdotmatrix", dc), _useSkipDotMatrix);
                _useMaterialDotMatrix = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportusematerialdotmatrix", dc), _useMaterialDotMatrix);
                _useMaterialOpsDotMatrix = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportusematerialopsdotmatrix", dc), _useMaterialOpsDotMatrix);
                _useRMCDotMatrix = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportusermcdotmatrix", dc), _useRMCDotMatrix);
                _useTradeDotMatrix = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportusetradedotmatrix", dc), _useTradeDotMatrix);
                _usePreInvoiceCrystalOutput = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportusepreinvoicecrystaloutput", dc), _usePreInvoiceCrystalOutput);
                _useTradeOpsDotMatrix = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportusetradeopsdotmatrix", dc), _useTradeOpsDotMatrix);
                _attachImagesToTickets = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("attachimagestotickets", dc), _attachImagesToTickets);
                // The field _useTextAreaOnDotMatrix reads reportuseitextsharpdotmatrix.
                _useTextAreaOnDotMatrix = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportuseitextsharpdotmatrix", dc), _useTextAreaOnDotMatrix);
                _groupTradeCollectionsByWasteType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportgrouptradecollectionbywastetype", dc), _groupTradeCollectionsByWasteType);
                _groupTradeCollectionsByProductWasteType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportgrouptradecollectionbyproductwastetype", dc), _groupTradeCollectionsByProductWasteType);
                _crystalMatTktPrintHasAddTransItems = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("crystalmattktprinthasaddtransitems", dc), _crystalMatTktPrintHasAddTransItems);
                // The date-time format is an integer, not a format string.
                _crystalDateTimeFormat = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("reports_crystal_datetimeformat", dc), _crystalDateTimeFormat);
                // The custom reports value is held as the raw string. Nothing here parses it as
                // JSON, so content of any form is accepted at load.
                _customReportsJSON = SettingsHelper.LoadSetting("reports_customreportsjson", dc) ?? _customReportsJSON;
            }
        }

        public partial class SelfBuildObject
        {
            /// <summary>
            /// Loads self-billing settings: a nullable-long document number, a template id, a flag
            /// and a nominal code.
            /// </summary>
            internal void LoadSettings()
            {
                // CastAsLong returns a nullable long. GetValueOrDefault(_documentNo) keeps the
                // current number when it is null, for example leaving 500 at 500.
                _documentNo = SettingsHelper.CastAsLong(SettingsHelper.LoadSetting("selfbilleddocumentno", dc), _documentNo).GetValueOrDefault(_documentNo);
                // The template id is an integer via CastAsInt.
                _templateId = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("selfbilledtemplateid", dc), _templateId);
                _sbOneInvoicePerVehicle = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("selfbilledoneinvoicepervehicle", dc), _sbOneInvoicePerVehicle);
                // The default nominal code is text.
                _defaultNominalCode = SettingsHelper.LoadSetting("selfbilldefaultnominalcode", dc) ?? _defaultNominalCode;
            }
        }

        public partial class SkipAutoWaitingTimeObject
        {
            /// <summary>
            /// Reached only through SkipObject.LoadSettings when the skip group holds an auto
            /// waiting time object. It reads a charge setup.
            /// </summary>
            internal void LoadSettings()
            {
                // The enabled flag does not gate the remaining reads.
                _enabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipwaitingtimeenabled", dc), _enabled);
                _excludeCashJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipwaitingtime_excludecashjobs", dc), _excludeCashJobs);
                // The charge value is a decimal via CastAsDecimal, falling back to its current
                // value.
                _chargeValue = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("skipwaitingtimechargevalue", dc), _chargeValue);
                // The over-minutes threshold is an integer. Nothing here checks it is positive.
                _overMinutes = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("skipwaitingtimeoverminutes", dc), _overMinutes);
                // The target job types, product code and unit on the next two lines are text. The
                // job type list is not split here.
                _targetJobTypes = SettingsHelper.LoadSetting("skipwaitingtimetargetjobtypes", dc) ?? _targetJobTypes;
                _productCode = SettingsHelper.LoadSetting("skipwaitingtimeproductcode", dc) ?? _productCode;
                _unitofsale = SettingsHelper.LoadSetting("skipwaitingtimeunitcode", dc) ?? _unitofsale;
            }
        }

        public partial class SkipObject
        {
            /// <summary>
            /// Loads the skip module's settings: order and job flags, rental and duty of care
            /// values, permit options, template ids, alert recipients and content, required-field
            /// switches and labels. It finishes with the optional auto waiting time child.
            /// </summary>
            internal void LoadSettings()
            {
                // The supplier docs address is text.
                _supplierDocsToAddress = SettingsHelper.LoadSetting("supplierdocstoaddress", dc) ?? _supplierDocsToAddress;
                // The zone-specifies-outlet-code value is text. The separate _zoneSpecifies value
                // near the end of this method is also text, under a different key.
                _zoneSpecifiesOutletCode = SettingsHelper.LoadSetting("skipzonespecifiesoutletcode", dc) ?? _zoneSpecifiesOutletCode;
                _defaultTimeType = SettingsHelper.LoadSetting("skipdefaulttimetype", dc) ?? _defaultTimeType;
                _jobOrderNoChanges = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipjobordernochanges", dc), _jobOrderNoChanges);
                _hideDelCollRecurrence = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiphidedelcollrecurrence", dc), _hideDelCollRecurrence);
                _autoCreatePriceExcludeOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipautocreatepriceexcludeoutlet", dc), _autoCreatePriceExcludeOutlet);
                // The order completion route is an integer, not an enum.
                _orderCompletionRoute = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("skipordercompletionroute", dc), _orderCompletionRoute);
                _jobCreationTypeChecks = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipjobcreationtypechecks", dc), _jobCreationTypeChecks);
                _showColWarningOnOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showcolwarningonorder", dc), _showColWarningOnOrder);
                _outstandingPaymentsWarningOnSkipJobCreation = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("outstandingpaymentswarningonskipjobcreation", dc), _outstandingPaymentsWarningOnSkipJobCreation);
                _alertNewOrderNoJob = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("alertnewordernojob", dc), _alertNewOrderNoJob);
                _rentalsAllowIndividualDelete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiprentalsallowindividualdelete", dc), _rentalsAllowIndividualDelete);
                _newCashREIAutoSetup = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipnewcashreiautosetup", dc), _newCashREIAutoSetup);
                _newCashREIContactAutoSetup = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipnewcashreicontactautosetup", dc), _newCashREIContactAutoSetup);
                // The waste type confirmation value, from skipwastetypeconfirmationrule, is text.
                _wasteTypeConfRoute = SettingsHelper.LoadSetting("skipwastetypeconfirmationrule", dc) ?? _wasteTypeConfRoute;
                // The key alertallowticketnochange has an alert prefix but sets the skip group's
                // ticket-change flag.
                _allowTicketNoChange = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("alertallowticketnochange", dc), _allowTicketNoChange);
                _getOrderPriorityFromAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipgetorderpriorityfromaddress", dc), _getOrderPriorityFromAddress);
                _checkFor100PercentWasteComponents = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcheckfor100percentwastecomponents", dc), _checkFor100PercentWasteComponents);
                _trackOrderQtyMultiplier = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptrackorderqtymultiplier", dc), _trackOrderQtyMultiplier);
                _useTippWasteEWCOnCompletion = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipusetippwasteewconcompletion", dc), _useTippWasteEWCOnCompletion);
                _showCloseOrderLastJobNotCollection = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skip_showcloseorderlastjobnotcollection", dc), _showCloseOrderLastJobNotCollection);
                _showExtraChargePeriodicChargeOption = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showextrachargeperiodicchargeoption", dc), _showExtraChargePeriodicChargeOption);
                _showSignaturesWhenAgencyEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showsignatureswheragencyisenabled", dc), _showSignaturesWhenAgencyEnabled);
                _showPromptAtEndOfServiceJob = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showpromptatendofservicejob", dc), _showPromptAtEndOfServiceJob);
                _onstopRecurrenceDeleteEntry = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsonstoprecurrencedeleteentry", dc), _onstopRecurrenceDeleteEntry);
                _allowSkipCompletiononContainerConfllict = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipallowcompleteifcontainerwithanotherorder", dc), _allowSkipCompletiononContainerConfllict);
                _outstandingIncludeWeighbridgeAsScheduled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipoutstandingincludeweighbridgeasscheduled", dc), _outstandingIncludeWeighbridgeAsScheduled);
                _disableSendOrderSkipNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipdisablesendorderskipno", dc), _disableSendOrderSkipNo);
                // The order search order-by value is text used as stored.
                _orderSearchSkipOrderBy = SettingsHelper.LoadSetting("skipordersearchorderby", dc) ?? _orderSearchSkipOrderBy;
                // The copy-order clear flags in this block are independent. Clearing the product
                // on copy does not clear the area, tonnage or zone unless each key says so.
                _copyOrderClearProduct = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcopyorderclearproduct", dc), _copyOrderClearProduct);
                _copyOrderClearArea = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcopyordercleararea", dc), _copyOrderClearArea);
                _copyOrderClearTonnage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcopyordercleartonnage", dc), _copyOrderClearTonnage);
                _copyOrderClearZone = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcopyorderclearzone", dc), _copyOrderClearZone);
                _copyOrderKeepPrice = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcopyorderkeepprice", dc), _copyOrderKeepPrice);
                _showMultiAccJobCreate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipshowmultiaccjobcreate", dc), _showMultiAccJobCreate);
                _preTickOrderTTBC = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skippretickorderttbc", dc), _preTickOrderTTBC);
                // The PO template is text here. The template group separately reads a selected PO
                // template.
                _pOTemplate = SettingsHelper.LoadSetting("skippotemplate", dc) ?? _pOTemplate;
                _orderSearchShowDeliveryAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ordersearchshowdeliveryaddress", dc), _orderSearchShowDeliveryAddress);
                _autoTickTonnageCharge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("autoticktonnagecharge", dc), _autoTickTonnageCharge);
                _hideJobCreateOnCustomerOrderNoReached = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("hidejobcreateoncustomerordernoreached", dc), _hideJobCreateOnCustomerOrderNoReached);
                _showServiceButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsshowservicebutton", dc), _showServiceButton);
                _showAllButtonWithService = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsshowallbuttonswithservice", dc), _showAllButtonWithService);
                _showAllProductsPop = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsshowallproductspop", dc), _showAllProductsPop);
                _showAllProductsPopIncWaste = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsshowallproductspopincwaste", dc), _showAllProductsPopIncWaste);
                _onlyShowOutletsWithActivityK = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsonlyshowoutletswithactivityk", dc), _onlyShowOutletsWithActivityK);
                _landingShowOnSiteNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipslandingshowonsiteno", dc), _landingShowOnSiteNo);
                _showUpdatePriceFromLookupOnUpdatePriceScreen = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipshowupdatepricefromlookuponupdatepricescreen", dc), _showUpdatePriceFromLookupOnUpdatePriceScreen);
                _autoAddComponentFromWasteType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsautoaddcomponentfromwastetype", dc), _autoAddComponentFromWasteType);
                _deassociatePermitOnCancel = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsdeassociatecashpermitoncancel", dc), _deassociatePermitOnCancel);
                _importedOrderDontCalcPries = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsimportedordersdontcalcprices", dc), _importedOrderDontCalcPries);
                _includeImportedOrdersInOnSiteCount = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsincludeimportedordersinonsitecount", dc), _includeImportedOrdersInOnSiteCount);
                _useEachForWLPrices = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsuseeachforwlprices", dc), _useEachForWLPrices);
                _disableSupplierComponentGeneration = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipdisablesuppliercomponentgeneration", dc), _disableSupplierComponentGeneration);
                // The first-collection alert time span is an integer, separate from the trade
                // group's own value.
                _alertFirstCollTimeSpan = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("skipalertfirstcolltimespan", dc), _alertFirstCollTimeSpan);
                // The three customer order number counting flags here are independent. Any
                // combined behaviour is decided where they are used.
                _custOrderNoCountOrderOnly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcustordernocountorderonly", dc), _custOrderNoCountOrderOnly);
                _custOrderNoCountProductAndWasteType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcustordernocountproductandwastetype", dc), _custOrderNoCountProductAndWasteType);
                _custOrderNoCountExcludeColls = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcustordernocountexcludecolls", dc), _custOrderNoCountExcludeColls);
                _custOrderNoCheckDuplicate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcustordernocheckduplicate", dc), _custOrderNoCheckDuplicate);
                _useJobCompletionForRentd = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipusejobcompletionforrentd", dc), _useJobCompletionForRentd);
                _useJobCompletionForRentAll = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipusejobcompletionforrentall", dc), _useJobCompletionForRentAll);
                // The rental day allowance and the ISW apply days on the next line are text, not
                // integers.
                _rentdDayAllowance = SettingsHelper.LoadSetting("skiprentddayallowance", dc) ?? _rentdDayAllowance;
                _iswApplyDays = SettingsHelper.LoadSetting("skipiswapplydays", dc) ?? _iswApplyDays;
                // The excluded products value is one string, not split here.
                _iswExcludedProducts = SettingsHelper.LoadSetting("iswexcludedproducts", dc) ?? _iswExcludedProducts;
                _rentalQtyBreakdown = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiprentalqtybreakdown", dc), _rentalQtyBreakdown);
                _rentalIncludeExcAsStart = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiprentalincludeexcasstart", dc), _rentalIncludeExcAsStart);
                _rentalIncludeWandLandServiceAsStart = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiprentalincludewandlandserviceasstart", dc), _rentalIncludeWandLandServiceAsStart);
                _oustandinGridShowAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipoustandinggridshowaddress", dc), _oustandinGridShowAddress);
                _oustandinGridShowPostcode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipoustandinggridshowpostcode", dc), _oustandinGridShowPostcode);
                _oustandinGridShowWasteType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipoustandinggridshowwastetype", dc), _oustandinGridShowWasteType);
                _outstandingGridShowSupplier = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipoustandinggridshowsupplier", dc), _outstandingGridShowSupplier);
                _outstandingGridShowAccountCode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipoustandinggridshowacccode", dc), _outstandingGridShowAccountCode);
                // The outstanding grid maximum record count is an integer.
                _outstandinGridMaxRecordCount = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("skipoustandinggridmaxrecordcount", dc), _outstandinGridMaxRecordCount);
                _excludeCtlrFromContacts = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipexcludectlrfromcontacts", dc), _excludeCtlrFromContacts);
                _allowSameTipTicketNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipallowsametipticketno", dc), _allowSameTipTicketNo);
                _jobCreateRequireNewContactDetails = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipjobcreaterequirenewcontactdetails", dc), _jobCreateRequireNewContactDetails);
                _timeCollatedSetEmpty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptimecollatedsetnullifempty", dc), _timeCollatedSetEmpty);
                _oustandingAddTonnageForTotal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipoustandingtotalincludetonnage", dc), _oustandingAddTonnageForTotal);
                // The non-recycled warning percent is a decimal, so a stored "12.5" goes to
                // CastAsDecimal as text.
                _noneRecycledWarnPercent = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("skipnonerecycledwarnpercent", dc), _noneRecycledWarnPercent);
                _enableTippingTaxCode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptippingtaxcodeenable", dc), _enableTippingTaxCode);
                _autoCalculateTipCharge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptippingautoretrievetippingcosts", dc), _autoCalculateTipCharge);
                _autoCalculateSurcharge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipmobiledatasyncsurchargegenerate", dc), _autoCalculateSurcharge);
                _allowEditQtyChargeUpdatePrice = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipupdatepricealloweditqtyoncharge", dc), _allowEditQtyChargeUpdatePrice);
                _useContainerGroupOnSurcharge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipusecontainergrouponsurcharge", dc), _useContainerGroupOnSurcharge);
                _clearTonnagePriceInputOnPriceSearch = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcleartonnagepriceonpricesearch", dc), _clearTonnagePriceInputOnPriceSearch);
                // The field name starts with a double underscore. It is loaded like any other
                // flag.
                __requireTonnageChargeValue = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiprequiretonnagechargevalue", dc), __requireTonnageChargeValue);
                _recalcJobValueForCashOnly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipostrecalcjobvalueforcashonly", dc), _recalcJobValueForCashOnly);
                _useSkipTonangeChargeRouteOnWB = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skip_useskiptonangechargerouteonwb", dc), _useSkipTonangeChargeRouteOnWB);
                _tipOutletPopShowAll = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptipoutletpopshowall", dc), _tipOutletPopShowAll);
                _allowMobileDeliveredContainerIdOverride = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("allowmobiledeliveredcontaineridoverride", dc), _allowMobileDeliveredContainerIdOverride);
                // The auto-ticket send flags and AccType text values in this block are the skip
                // copies. They are read independently of the material group's values of the same
                // field names.
                _autoTickSendOrderedByEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipautoticketsendorderedbyemail", dc), _autoTickSendOrderedByEmail);
                _autoTickSendOrderedByEmailAccountType = SettingsHelper.LoadSetting("skipautoticketsendorderedbyemailAccType", dc) ?? _autoTickSendOrderedByEmailAccountType;
                _autoTickSendContactEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipautoticketsendcontactemail", dc), _autoTickSendContactEmail);
                _autoTickSendContactEmailAccountType = SettingsHelper.LoadSetting("skipautoticketsendcontactemailAccType", dc) ?? _autoTickSendContactEmailAccountType;
                _autoTickSendOrderedBySms = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipautoticketsendorderedbysms", dc), _autoTickSendOrderedBySms);
                _autoTickSendOrderedBySmsAccountType = SettingsHelper.LoadSetting("skipautoticketsendorderedbysmsAccType", dc) ?? _autoTickSendOrderedBySmsAccountType;
                _autoTickSendContactSms = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipautoticketsendcontactsms", dc), _autoTickSendContactSms);
                _autoTickSendContactSmsAccountType = SettingsHelper.LoadSetting("skipautoticketsendcontactsmsAccType", dc) ?? _autoTickSendContactSmsAccountType;
                // The waiting time warning threshold is text.
                _waitingTimeWarningThreshold = SettingsHelper.LoadSetting("skipwaitingtimewarningthreshold", dc) ?? _waitingTimeWarningThreshold;
                // The duty of care date is text, not a DateTime, so no date parse happens here.
                _dutyOfCareDate = SettingsHelper.LoadSetting("skipdutyofcaredate", dc) ?? _dutyOfCareDate;
                // The duty of care price and daily price on the next line are decimals, each
                // falling back to its current value.
                _dutyOfCarePrice = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("skipdutyofcareprice", dc), _dutyOfCarePrice);
                _dutyOfCareDailyPrice = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("skipdutyofcaredailyprice", dc), _dutyOfCareDailyPrice);
                _rollingYear = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipdocrollingyear", dc), _rollingYear);
                _enableDutyOfCareEmails = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipenabledutyofcareemails", dc), _enableDutyOfCareEmails);
                // The grouping values and product group names on the next line are single strings,
                // not split here.
                _doCGroupingValues = SettingsHelper.LoadSetting("skipdocgroupingvalues", dc) ?? _doCGroupingValues;
                _docRunProductGroups = SettingsHelper.LoadSetting("skipdocrunproductgroupnames", dc) ?? _docRunProductGroups;
                _docEmailFromAddress = SettingsHelper.LoadSetting("skipdocemailfromaddress", dc) ?? _docEmailFromAddress;
                _docEmailFromAddressIsNoReply = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipdocemailfromaddressisnoreply", dc), _docEmailFromAddressIsNoReply);
                _supplierDefaultUnitOfSaleOverride = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsupplierdefaultunitofsaleoverride", dc), _supplierDefaultUnitOfSaleOverride);
                _defaultVehicleOwnerForSkipVehicleSchedule = SettingsHelper.LoadSetting("skipdefaultvehicleownerforskipvehicleschedule", dc) ?? _defaultVehicleOwnerForSkipVehicleSchedule;
                _useExtraChargeOutletForExtraChargeTransactions = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skips_useextrachargeoutletforextrachargetransactions", dc), _useExtraChargeOutletForExtraChargeTransactions);
                _qtyMultiplierIncludesExtraCharges = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skips_qtymultiplierincludesextracharges", dc), _qtyMultiplierIncludesExtraCharges);
                _updatePriceExtraChargeRequireValidProduct = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skippriceupdateextrachargerequirevalidproduct", dc), _updatePriceExtraChargeRequireValidProduct);
                _updatePriceExtraChargeRequireValidOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skippriceupdateextrachargerequirevalidoutlet", dc), _updatePriceExtraChargeRequireValidOutlet);
                _updatePriceExtraChargeRequireValidUnit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skippriceupdateextrachargerequirevalidunit", dc), _updatePriceExtraChargeRequireValidUnit);
                _updatePriceExtraChargeRequireValidDate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skippriceupdateextrachargerequirevaliddate", dc), _updatePriceExtraChargeRequireValidDate);
                _updatePriceExtraChargeRequireValidQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skippriceupdateextrachargerequirevalidqty", dc), _updatePriceExtraChargeRequireValidQty);
                _enableOrderSpend = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipenableorderspend", dc), _enableOrderSpend);
                // The permit expiring day count is an integer. The permit cover and extension
                // flags that follow are independent of it.
                _permitExpiringDayCount = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("permitexpiringdaycount", dc), _permitExpiringDayCount);
                _permitCheckEnoughDayCover = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitcheckenoughdaycover", dc), _permitCheckEnoughDayCover);
                _permitWarnDayCover = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitcheckwarndaycover", dc), _permitWarnDayCover);
                _permitExtendUsingPriceOnOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitextendusingpriceonorder", dc), _permitExtendUsingPriceOnOrder);
                _showExtendPermitBtn = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitpopshowextendpermitbtn", dc), _showExtendPermitBtn);
                _showExtendPermitWithPaymentBtn = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitpopshowextendpermitwithpaymentbtn", dc), _showExtendPermitWithPaymentBtn);
                _showExtendPermitToTransactionBtn = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitpopshowextendpermittotransactionbtn", dc), _showExtendPermitToTransactionBtn);
                _showCompletedPermits = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitshowcompletedpermits", dc), _showCompletedPermits);
                _showAddressLine1 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitshowaddressline1", dc), _showAddressLine1);
                _hideTakePaymentWhenTransactionExists = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permithidetakepaymentwhentransactionexists", dc), _hideTakePaymentWhenTransactionExists);
                _allowPermitTransferOnCopy = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permitallowpermittotransferoncopy", dc), _allowPermitTransferOnCopy);
                _useOrderDateAsPermitStartDate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permituseorderdateasstart", dc), _useOrderDateAsPermitStartDate);
                // The input, print ticket and email ticket template ids are integers. The print
                // transport ticket template, three lines down, is also an integer.
                _inputTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("skipinputtemplate", dc), _inputTemplate);
                _printTicketTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("skipprinttickettemplate", dc), _printTicketTemplate);
                _emailTicketTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("skipemailtickettemplate", dc), _emailTicketTemplate);
                _skipTicketUsesReportService = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipticketusesreportservice", dc), _skipTicketUsesReportService);
                _printTransTicketTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("skipprinttrantickettemplate", dc), _printTransTicketTemplate);
                // The default outlet id is an integer via CastAsInt.
                _defaultOutletId = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("skipdefaultoutletid", dc), _defaultOutletId);
                _ticketsAllowPaymentOverValue = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ticketsallowpaymentovervalue", dc), _ticketsAllowPaymentOverValue);
                _productExchangePriceChoice = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipproductexchangepricechoice", dc), _productExchangePriceChoice);
                // This full-payment requirement for cash tickets is the skip copy. The weighbridge
                // group reads its own copy under the wb prefix.
                _cashTicketsCompleteRequireFullPayment = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cashticketscompletionrequirefullpayment", dc), _cashTicketsCompleteRequireFullPayment);
                _cashTicketsAllowTonnageCharge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cashticketsallowtonnagecharge", dc), _cashTicketsAllowTonnageCharge);
                _ticketsContainerNameCompulsory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ticketscontainernamecompulsory", dc), _ticketsContainerNameCompulsory);
                _ticketsTippedQuantityCompulsory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ticketstippedquantitycompulsory", dc), _ticketsTippedQuantityCompulsory);
                _ticketsTippedTicketNoCompulsory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ticketstippedticketnocompulsory", dc), _ticketsTippedTicketNoCompulsory);
                // The waiting time alert enable flag does not gate the recipient, threshold and
                // content text read on the next three lines.
                _mobileWaitingTimeAlertEnable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("mobilewaitingtimealertenable", dc), _mobileWaitingTimeAlertEnable);
                _mobileWaitingTimeAlertEmailTo = SettingsHelper.LoadSetting("mobilewaitingtimealertemailto", dc) ?? _mobileWaitingTimeAlertEmailTo;
                _mobileWaitingTimeAlertThreshold = SettingsHelper.LoadSetting("mobilewaitingtimealertthreshold", dc) ?? _mobileWaitingTimeAlertThreshold;
                _mobileWaitingTimeAlertEmailContent = SettingsHelper.LoadSetting("mobilewaitingtimealertemailcontent", dc) ?? _mobileWaitingTimeAlertEmailContent;
                // The waste confirmation difference alert settings are one flag followed by two
                // text values, each loaded independently.
                _mobileWasteConfirmationDiffAlertEnable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("mobilewasteconfirmationdiffalertenable", dc), _mobileWasteConfirmationDiffAlertEnable);
                _mobileWasteConfirmationDiffAlertEmailTo = SettingsHelper.LoadSetting("mobilewasteconfirmationdiffalertemailto", dc) ?? _mobileWasteConfirmationDiffAlertEmailTo;
                _mobileWasteConfirmationDiffAlertEmailContent = SettingsHelper.LoadSetting("mobilewasteconfirmationdiffalertemailcontent", dc) ?? _mobileWasteConfirmationDiffAlertEmailContent;
                _wasteAnalysisExceptionEmails = SettingsHelper.LoadSetting("wasteanalysisexceptionemails", dc) ?? _wasteAnalysisExceptionEmails;
                _wasteAnalysisExceptionEmailEnable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wasteanalysisexceptionemailenable", dc), _wasteAnalysisExceptionEmailEnable);
                // The tare weight expiry alert flag and its email list on the next line are
                // independent reads.
                _tareWeightExpiryAlertEnable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tareweightexpiryalertenable", dc), _tareWeightExpiryAlertEnable);
                _tareWeightExpiryAlertEmails = SettingsHelper.LoadSetting("tareweightexpiryalertemails", dc) ?? _tareWeightExpiryAlertEmails;
                // The on-site alert and the unexpected container alert flags on the next line are
                // separate. Their recipients and content are read further down.
                _skipsOnSiteAlertEnable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsonsitealertenable", dc), _skipsOnSiteAlertEnable);
                _unexpectedContainerNoAlertEnable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("unexpectedcontainernoalertenable", dc), _unexpectedContainerNoAlertEnable);
                _skipsOnSiteAlertEmailTo = SettingsHelper.LoadSetting("skipsonsitealertemailto", dc) ?? _skipsOnSiteAlertEmailTo;
                _skipsOnSiteAlertEmailContent = SettingsHelper.LoadSetting("skipsonsitealertemailcontent", dc) ?? _skipsOnSiteAlertEmailContent;
                // The incorrect container delivered settings are one flag and two text values,
                // with no link between them at load.
                _incorrectContainerDeliveredEnable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("incorrectcontainerdeliveredenabled", dc), _incorrectContainerDeliveredEnable);
                _incorrectContainerDeliveredEmailTo = SettingsHelper.LoadSetting("incorrectcontainerdeliveredemailto", dc) ?? _incorrectContainerDeliveredEmailTo;
                _incorrectContainerDeliveredEmailContent = SettingsHelper.LoadSetting("incorrectcontainerdeliveredemailcontent", dc) ?? _incorrectContainerDeliveredEmailContent;
                _tipOutletEmailContent = SettingsHelper.LoadSetting("tipoutletemailcontent", dc) ?? _tipOutletEmailContent;
                // The on-site alert time and day-to value on the next line are text.
                _skipsOnSiteAlertTime = SettingsHelper.LoadSetting("skipsonsitealerttime", dc) ?? _skipsOnSiteAlertTime;
                _skipsOnSiteAlertDaysTo = SettingsHelper.LoadSetting("skipsonsitealertdaysto", dc) ?? _skipsOnSiteAlertDaysTo;
                _unexpectedContainerNoAlertEmail = SettingsHelper.LoadSetting("unexpectedcontainernoalertemail", dc) ?? _unexpectedContainerNoAlertEmail;
                _unexpectedContainerNoAlertEmailContent = SettingsHelper.LoadSetting("unexpectedcontainernoalertemailcontent", dc) ?? _unexpectedContainerNoAlertEmailContent;
                _preFillAccountAddressDetails = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipnewaddprefillaccdetails", dc), _preFillAccountAddressDetails);
                _showProductExchangeButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipshowproductexchangebutton", dc), _showProductExchangeButton);
                _showSourceCashOnly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipshowsourcecashonly", dc), _showSourceCashOnly);
                // The source mandatory flag for cash and for account jobs, on the next line, are
                // separate.
                _sourceMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsourcemandatory", dc), _sourceMandatory);
                _sourceMandatoryAccount = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsourcemandatoryaccount", dc), _sourceMandatoryAccount);
                _wasteTypeMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipwastetypemandatory", dc), _wasteTypeMandatory);
                _tipOutletMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptipoutletmandatory", dc), _tipOutletMandatory);
                _skipQuoteConversionUseItemNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipquoteconversionuseitemnotes", dc), _skipQuoteConversionUseItemNotes);
                _sicCodeMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsiccodemandatory", dc), _sicCodeMandatory);
                _showCashTickboc = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipshowcashtickbox", dc), _showCashTickboc);
                // The default sales rep is text.
                _defaultSalesRep = SettingsHelper.LoadSetting("skipdefaultsalesrep", dc) ?? _defaultSalesRep;
                // The order external reference names 1 to 3 use keys with capital letters, passed
                // as written.
                _skipOrderExtRef1Name = SettingsHelper.LoadSetting("skipOrderExtRef1Name", dc) ?? _skipOrderExtRef1Name;
                _skipOrderExtRef2Name = SettingsHelper.LoadSetting("skipOrderExtRef2Name", dc) ?? _skipOrderExtRef2Name;
                _skipOrderExtRef3Name = SettingsHelper.LoadSetting("skipOrderExtRef3Name", dc) ?? _skipOrderExtRef3Name;
                // The default zone is text. A different order default zone is read near the end of
                // this method.
                _defaultZone = SettingsHelper.LoadSetting("skipdefaultzone", dc) ?? _defaultZone;
                _allowJobsWithZeroValue = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipallowzerovaluejobs", dc), _allowJobsWithZeroValue);
                _customerOrderNoNeedsValue = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcustomerordernoneedsvalue", dc), _customerOrderNoNeedsValue);
                // The ordered-by and site-contact required flags in this block are the skip
                // copies, independent of the material ones.
                _orderedByRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiporderdbyrequired", dc), _orderedByRequired);
                _orderedByTelRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiporderdbytelrequired", dc), _orderedByTelRequired);
                _orderedByEmailRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiporderdbyemailrequired", dc), _orderedByEmailRequired);
                _siteContactRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsitecontactrequired", dc), _siteContactRequired);
                _siteContactTelRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsitecontacttelrequired", dc), _siteContactTelRequired);
                _siteContactEmailRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsitecontactemailrequired", dc), _siteContactEmailRequired);
                _siteNameRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipssitenamerequired", dc), _siteNameRequired);
                _addressLine1Required = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipaddressline1required", dc), _addressLine1Required);
                _addressLine2Required = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipaddressline2required", dc), _addressLine2Required);
                _addressLine3Required = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipaddressline3required", dc), _addressLine3Required);
                _addressLine4Required = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipaddressline4required", dc), _addressLine4Required);
                _areaCodeRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipsareacoderequired", dc), _areaCodeRequired);
                _zoneRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipszonerequired", dc), _zoneRequired);
                _salesRepRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipssalesreprequired", dc), _salesRepRequired);
                _SkipRoRoEWCRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiproroewccoderequired", dc), _SkipRoRoEWCRequired);
                _skipContainerNoRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcontainernorequired", dc), _skipContainerNoRequired);
                _siteAccessTimesRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiprequiresiteaccesstimes", dc), _siteAccessTimesRequired);
                _skipAllowTimeCompleteEdit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipallowtimecompleteedit", dc), _skipAllowTimeCompleteEdit);
                _skipAllowTimeDeliveredEdit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipallowtimedeliverededit", dc), _skipAllowTimeDeliveredEdit);
                _skipAllowWaitingTimeEdit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipallowwaitingtimeedit", dc), _skipAllowWaitingTimeEdit);
                _disableCreditCheckonCreateJobPageLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipdisablecreditcheckoncreatejobpageload", dc), _disableCreditCheckonCreateJobPageLoad);
                // The ALTJ flag and the admin-only restriction on the next line are independent.
                // Both are stored as read.
                _allowALTJ = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipaltj", dc), _allowALTJ);
                _restrictALTJtoAdmin = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiprestrictaltjtoadmin", dc), _restrictALTJtoAdmin);
                // The key has no skip prefix, and it is a different key from the material group's
                // component auto-create flag.
                _AutoCreateComponentsForComponentProducts = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("autocreatecomponentsforcomponentproducts", dc), _AutoCreateComponentsForComponentProducts);
                _createJobEmptyDateField = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipscreatejobemptydatefield", dc), _createJobEmptyDateField);
                // The highlight flags for each notes field in this block are independent.
                _highlightSkipOrderNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("highlightskipordernotes", dc), _highlightSkipOrderNotes);
                _highlightSkipOrderPrivateNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("highlightskiporderprivatenotes", dc), _highlightSkipOrderPrivateNotes);
                _highlightSkipOrderExtRef1Notes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("highlightskiporderextref1notes", dc), _highlightSkipOrderExtRef1Notes);
                _highlightSkipOrderExtRef2Notes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("highlightskiporderextref2notes", dc), _highlightSkipOrderExtRef2Notes);
                _highlightSkipOrderExtRef3Notes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("highlightskiporderextref3notes", dc), _highlightSkipOrderExtRef3Notes);
                _enableUncheckCashsaleWarning = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enableuncheckcashsalewarning", dc), _enableUncheckCashsaleWarning);
                _showReplicateJobQuestion = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipshowreplicatejobquestion", dc), _showReplicateJobQuestion);
                _createNewPriceEntry = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipcreatenewpriceentry", dc), _createNewPriceEntry);
                _showJobTBCOption = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipshowjobtboption", dc), _showJobTBCOption);
                // The outstanding ticket template is an integer id.
                _outstandingTicketTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("skipoustandingtickettemplate", dc), _outstandingTicketTemplate);
                // The order load default tab, order default zone and zone-specifies values on the
                // next lines are text.
                _orderLoadDefaultTab = SettingsHelper.LoadSetting("skiporderloaddefaulttab", dc) ?? _orderLoadDefaultTab;
                _orderDefaultZone = SettingsHelper.LoadSetting("skiporderdefaultzone", dc) ?? _orderDefaultZone;
                _zoneSpecifies = SettingsHelper.LoadSetting("skipzonespecifies", dc) ?? _zoneSpecifies;
                // The auto waiting time child is optional. When it is null this is skipped and its
                // charge settings are not read.
                if (_autoWaitingTime != null)
                {
                    // The child loads after every skip setting.
                    _autoWaitingTime.LoadSettings();
                }
            }
        }

        public partial class SmartWasteObject
        {
            /// <summary>
            /// Loads connection and posting settings for an external waste reporting service.
            /// </summary>
            internal void LoadSettings()
            {
                // The enabled flag does not stop the remaining reads.
                _enabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_enabled", dc), _enabled);
                _sendToPortal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_sendtoportal", dc), _sendToPortal);
                // The from-date is text, not a DateTime.
                _fromdate = SettingsHelper.LoadSetting("smartwaste_fromdate", dc) ?? _fromdate;
                // The post-after-days value is an integer via CastAsInt.
                _postAfterDays = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("smartwaste_postdaysafterinvoice", dc), _postAfterDays);
                _defaultSupplier = SettingsHelper.LoadSetting("smartwaste_defaultsupplier", dc) ?? _defaultSupplier;
                _postZeroValueTransactions = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("smartwaste_postzerovaluetransactions", dc), _postZeroValueTransactions);
                // The URL, username, public key and private key on the next lines are text, each
                // null-defaulted independently.
                _url = SettingsHelper.LoadSetting("smartwaste_url", dc) ?? _url;
                _username = SettingsHelper.LoadSetting("smartwaste_username", dc) ?? _username;
                _publicKey = SettingsHelper.LoadSetting("smartwaste_publickey", dc) ?? _publicKey;
                _privateKey = SettingsHelper.LoadSetting("smartwaste_privatekey", dc) ?? _privateKey;
            }
        }

        public partial class SolderiaObject
        {
            /// <summary>
            /// Loads settings for the Solderia integration: acceptance and sending flags,
            /// credentials and defaults as text, and an integer cycle interval.
            /// </summary>
            internal void LoadSettings()
            {
                // The four acceptance and sending flags are independent of each other and of the
                // credentials.
                _acceptCollectionAfterService = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("solderia_acceptcollectionafterservice", dc), _acceptCollectionAfterService);
                _acceptOneOffWaitAndLoads = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("solderia_acceptoneoffwaitandloads", dc), _acceptOneOffWaitAndLoads);
                _enableSendingImages = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("solderia_enablesendingimages", dc), _enableSendingImages);
                _enableSendingPdf = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("solderia_enablesendingpdf", dc), _enableSendingPdf);
                // The username, password and URL on the next two lines are text.
                _username = SettingsHelper.LoadSetting("solderia_username", dc) ?? _username;
                _password = SettingsHelper.LoadSetting("solderia_password", dc) ?? _password;
                _url = SettingsHelper.LoadSetting("solderia_url", dc) ?? _url;
                // The default email and telephone values in this block are text and not validated.
                _rejectQueryEmail = SettingsHelper.LoadSetting("solderia_rejectqueryemail", dc) ?? _rejectQueryEmail;
                _siteContactDefaultEmail = SettingsHelper.LoadSetting("solderia_sitecontactdefaultemail", dc) ?? _siteContactDefaultEmail;
                _orderByDefaultEmail = SettingsHelper.LoadSetting("solderia_orderbydefaultemail", dc) ?? _orderByDefaultEmail;
                _orderByDefaultTel = SettingsHelper.LoadSetting("solderia_orderbydefaulttel", dc) ?? _orderByDefaultTel;
                _accountCode = SettingsHelper.LoadSetting("solderia_accountcode", dc) ?? _accountCode;
                // The supplier code outlet config string is kept whole. Nothing here splits or
                // parses it.
                _supplierCodeOutletConfigString = SettingsHelper.LoadSetting("solderia_suppliercodeoutletconfigstring", dc) ?? _supplierCodeOutletConfigString;
                // The API cycle interval is an integer, and no minimum is enforced here.
                _apiCycleInterval = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("solderia_apicycleinterval", dc), _apiCycleInterval);
            }
        }

        public partial class SuppliersObject
        {
            /// <summary>
            /// Loads six supplier reference labels and four flags.
            /// </summary>
            internal void LoadSettings()
            {
                // Reference labels 1 to 6 fall back independently under the null-only rule.
                _ref1Name = SettingsHelper.LoadSetting("supplierref1name", dc) ?? _ref1Name;
                _ref2Name = SettingsHelper.LoadSetting("supplierref2name", dc) ?? _ref2Name;
                _ref3Name = SettingsHelper.LoadSetting("supplierref3name", dc) ?? _ref3Name;
                _ref4Name = SettingsHelper.LoadSetting("supplierref4name", dc) ?? _ref4Name;
                _ref5Name = SettingsHelper.LoadSetting("supplierref5name", dc) ?? _ref5Name;
                _ref6Name = SettingsHelper.LoadSetting("supplierref6name", dc) ?? _ref6Name;
                _enablegrouplookup = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("supplierenablegrouplookup", dc), _enablegrouplookup);
                // The self-bill default flag and the create-self-bill-invoices default flag on the
                // next line are separate settings.
                _supplierDefaultToSelfBill = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("supplierdefaulttoselfbill", dc), _supplierDefaultToSelfBill);
                _supplierDefaultToCreateSelfBillInvoices = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("supplierdefaulttocreateselfbillinvoices", dc), _supplierDefaultToCreateSelfBillInvoices);
                _enablePostcodeLookup = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("supplierenablepostcodelookup", dc), _enablePostcodeLookup);
            }
        }

        public partial class SupportObject
        {
            /// <summary>
            /// Loads support contact details and two flags.
            /// </summary>
            internal void LoadSettings()
            {
                // The enable flag does not gate the contact values read below.
                _enable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("supportenable", dc), _enable);
                // The external and internal support addresses on the next line are separate text
                // values.
                _supportEmailAddress = SettingsHelper.LoadSetting("supportemailaddress", dc) ?? _supportEmailAddress;
                _supportEmailAddressInternal = SettingsHelper.LoadSetting("supportemailaddressinternal", dc) ?? _supportEmailAddressInternal;
                _sendEmailsFromAppServiceOnFail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("supportsendemailsfromappserviceonfail", dc), _sendEmailsFromAppServiceOnFail);
                // The post address and phone on the next line are text used as stored.
                _supportPostAddress = SettingsHelper.LoadSetting("supportpostaddress", dc) ?? _supportPostAddress;
                _supportPhone = SettingsHelper.LoadSetting("supportphone", dc) ?? _supportPhone;
            }
        }

        public partial class TemplateObject
        {
            /// <summary>
            /// Loads template selection and PDF converter flags.
            /// </summary>
            internal void LoadSettings()
            {
                // The selected PO template is text.
                _selectedPurchaseOrder = SettingsHelper.LoadSetting("selectedpotemplate", dc) ?? _selectedPurchaseOrder;
                // The converter flags for general use, letters, purchase orders, duty of care and
                // round sheets in this block are independent. Enabling the general one does not
                // enable the others.
                _useWKHTMLTOPDF = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("usewkhtmltopdf", dc), _useWKHTMLTOPDF);
                _lettersUseWKHTMLTOPDF = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("lettersusewkhtmltopdf", dc), _lettersUseWKHTMLTOPDF);
                _purchaseOrdersUseWKHTMLTOPDF = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchaseordersusewkhtmltopdf", dc), _purchaseOrdersUseWKHTMLTOPDF);
                _useOrigTicketNoIfAvailable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("useorigticketnoifavailable", dc), _useOrigTicketNoIfAvailable);
                _DutyOfCaresUseWKHTMLTOPDF = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("dutyofcaresusewkhtmltopdf", dc), _DutyOfCaresUseWKHTMLTOPDF);
                _TradeRoundsheetUseWKHTMLTOPDF = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("traderoundsheetusewkhtmltopdf", dc), _TradeRoundsheetUseWKHTMLTOPDF);
            }
        }

        public partial class TextingObject
        {
            /// <summary>
            /// Loads texting service switches, the provider type enum, and connection text.
            /// </summary>
            internal void LoadSettings()
            {
                // The enable flag does not gate the send-on-event flags or credentials.
                _enable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("textingserviceenable", dc), _enable);
                _sendOnOrderCreated = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("textingservicesendonordercreated", dc), _sendOnOrderCreated);
                _sendOnJobCreated = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("textingservicesendonjobcreated", dc), _sendOnJobCreated);
                _sendOnJobMobileComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("textingservicesendonjobmobilecomplete", dc), _sendOnJobMobileComplete);
                _sendOnJobAssigned = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("textingservicesendonjobassigned", dc), _sendOnJobAssigned);
                _sendOnJobComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("textingservicesendonjobcomplete", dc), _sendOnJobComplete);
                _sendOnJobHandheldOnRoute = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("textingservicesendonjobhandheldonroute", dc), _sendOnJobHandheldOnRoute);
                // The provider type is an enum via CastAsEnum. A name in any casing or a numeric
                // string is accepted, and anything else leaves _SMSProviderType unchanged.
                _SMSProviderType = CastAsEnum(SettingsHelper.LoadSetting("smsprovidertype", dc), _SMSProviderType);
                // The URL, user, password and message-from values on the next lines are text.
                _url = SettingsHelper.LoadSetting("textingserviceurl", dc) ?? _url;
                _username = SettingsHelper.LoadSetting("textingserviceuser", dc) ?? _username;
                _password = SettingsHelper.LoadSetting("textingservicepass", dc) ?? _password;
                _msgFrom = SettingsHelper.LoadSetting("textingservicemsgfrom", dc) ?? _msgFrom;
            }
        }

        public partial class ThirdPartyObject
        {
            /// <summary>
            /// Reached only through FinanceObject.LoadSettings when the finance group holds a third
            /// party object. It reads two integers, a date, text and two flags.
            /// </summary>
            internal void LoadSettings()
            {
                // The type is an integer rather than an enum.
                _type = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("finance_thirdparty_type", dc), _type);
                _templateId = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("finance_thirdparty_templateid", dc), _templateId);
                // The start date goes through CastAsDateTime with the current value as the
                // fallback. This is the only DateTime conversion in this file, so text date
                // settings elsewhere are not parsed at load.
                _startDate = SettingsHelper.CastAsDateTime(SettingsHelper.LoadSetting("finance_thirdparty_startdate", dc), _startDate);
                // The default contract number is text.
                _defaultContractNo = SettingsHelper.LoadSetting("finance_thirdparty_defaultcontractno", dc) ?? _defaultContractNo;
                _allAccountsEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("finance_thirdparty_allaccountsenabled", dc), _allAccountsEnabled);
                _removeXMLEntities = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("finance_thirdparty_removexmlentities", dc), _removeXMLEntities);
            }
        }

        public partial class TicketReviewObject
        {
            /// <summary>
            /// Loads four module visibility flags for ticket review.
            /// </summary>
            internal void LoadSettings()
            {
                // The material, RMC, skips and ad hoc flags are independent. All four may be false
                // after loading.
                _showMaterial = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ticketreviewshowmaterial", dc), _showMaterial);
                _showRMC = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ticketreviewshowrmc", dc), _showRMC);
                _showSkips = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ticketreviewshowskips", dc), _showSkips);
                _showAddHoc = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ticketreviewshowaddhoc", dc), _showAddHoc);
            }
        }

        public partial class TrackingObject
        {
            /// <summary>
            /// Loads tracking service URLs and credentials as text.
            /// </summary>
            internal void LoadSettings()
            {
                // The data exchange URL and service URL on the next line are separate settings.
                _dataExchangeUrl = SettingsHelper.LoadSetting("trackingdataexchangeurl", dc) ?? _dataExchangeUrl;
                _url = SettingsHelper.LoadSetting("trackingserviceurl", dc) ?? _url;
                // The username and password on the next line are text, stored as returned.
                _webserviceUsername = SettingsHelper.LoadSetting("trackingserviceusername", dc) ?? _webserviceUsername;
                _webservicePassword = SettingsHelper.LoadSetting("trackingservicepassword", dc) ?? _webservicePassword;
            }
        }

        public partial class TradeObject
        {
            /// <summary>
            /// Loads trade settings: frequency visibility flags, collection cycle values, duty of
            /// care settings, contract item defaults, round and mobile flags, alert email content,
            /// pay-by-weight values, and finally the optional arrears child.
            /// </summary>
            internal void LoadSettings()
            {
                _showContractDuration = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeshowcontractduration", dc), _showContractDuration);
                // Each frequency visibility flag in this block has its own key. Showing one
                // frequency does not show any other.
                _frequencyShowMonthlyAdvanceDD = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowmonthlyadvancedd", dc), _frequencyShowMonthlyAdvanceDD);
                _frequencyShowMonthlyScheduledAdvance = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowmonthlyscheduledadvance", dc), _frequencyShowMonthlyScheduledAdvance);
                _frequencyShowMonthlyScheduledArrears = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowmonthlyscheduledarrears", dc), _frequencyShowMonthlyScheduledArrears);
                _frequencyShowQuarterlyScheduledAdvance = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowquarterlyscheduledadvance", dc), _frequencyShowQuarterlyScheduledAdvance);
                _frequencyShowQuarterlyScheduledArrears = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowquarterlyscheduledarrears", dc), _frequencyShowQuarterlyScheduledArrears);
                _frequencyShowSixMonthScheduledAdvance = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowsixmonthscheduledadvance", dc), _frequencyShowSixMonthScheduledAdvance);
                _frequencyShowSixMonthScheduledArrears = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowsixmonthscheduledarrears", dc), _frequencyShowSixMonthScheduledArrears);
                _frequencyShowAnnualScheduledAdvance = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowannualscheduledadvance", dc), _frequencyShowAnnualScheduledAdvance);
                _frequencyShowMonthlyScheduledAdvanceDD = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowmonthlyscheduledadvancedd", dc), _frequencyShowMonthlyScheduledAdvanceDD);
                _frequencyShowMonthlyScheduledArrearsDD = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowmonthlyscheduledarrearsdd", dc), _frequencyShowMonthlyScheduledArrearsDD);
                _frequencyShowQuarterlyScheduledAdvanceDD = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowquarterlyscheduledadvancedd", dc), _frequencyShowQuarterlyScheduledAdvanceDD);
                _frequencyShowQuarterlyScheduledArrearsDD = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowquarterlyscheduledarrearsdd", dc), _frequencyShowQuarterlyScheduledArrearsDD);
                _frequencyShowSixMonthScheduledAdvanceDD = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowsixmonthscheduledadvancedd", dc), _frequencyShowSixMonthScheduledAdvanceDD);
                _frequencyShowSixMonthScheduledArrearsDD = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowsixmonthscheduledarrearsdd", dc), _frequencyShowSixMonthScheduledArrearsDD);
                _frequencyShowAnnualScheduledAdvanceDD = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowannualscheduledarrearsdd", dc), _frequencyShowAnnualScheduledAdvanceDD);
                _frequencyShowMonthlyAdvance = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowmonthlyadvance", dc), _frequencyShowMonthlyAdvance);
                _frequencyShowQuarterlyAdvance = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowquarterlyadvance", dc), _frequencyShowQuarterlyAdvance);
                _frequencyShowQuarterlyAdvanceDD = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowquarterlyadvancedd", dc), _frequencyShowQuarterlyAdvanceDD);
                _frequencyShowSixMonthAdvance = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowsixmonthadvance", dc), _frequencyShowSixMonthAdvance);
                _frequencyShowSixMonthArrears = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowsixmontharrears", dc), _frequencyShowSixMonthArrears);
                _frequencyShowMonthlyArrearsDD = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowmonthlyarrearsdd", dc), _frequencyShowMonthlyArrearsDD);
                _frequencyShowMonthlyArrears = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowmonthlyarrears", dc), _frequencyShowMonthlyArrears);
                _frequencyShowQuarterlyArrears = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowquarterlyarrears", dc), _frequencyShowQuarterlyArrears);
                _frequencyShowTwelveMonthArrears = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowtwelvemontharrears", dc), _frequencyShowTwelveMonthArrears);
                _frequencyShowAnnualAdvance = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowannualadvance", dc), _frequencyShowAnnualAdvance);
                _frequencyShowDaily = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowdaily", dc), _frequencyShowDaily);
                _frequencyShowWeekly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowweekly", dc), _frequencyShowWeekly);
                _frequencyShowMonthly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowmonthly", dc), _frequencyShowMonthly);
                _frequencyShowIndividual = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradefreshowindividual", dc), _frequencyShowIndividual);
                _reimburseUncollectedDefault = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradereimburseuncollecteddefault", dc), _reimburseUncollectedDefault);
                // The collection cycle start date is text, not a DateTime.
                _collectionCycleStartDate = SettingsHelper.LoadSetting("tradecollectioncyclestartdate", dc) ?? _collectionCycleStartDate;
                // The max collections behaviour value is text.
                _maxCollectionsBehaviour = SettingsHelper.LoadSetting("trademaxcollectionsbehaviour", dc) ?? _maxCollectionsBehaviour;
                // The weeks in the collection cycle is an integer.
                _weeksInCollectionCycle = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("tradeweeksincollectioncycle", dc), _weeksInCollectionCycle);
                _allowRoundDeleteViaTemplateMove = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeallowrounddeleteviatemplatemove", dc), _allowRoundDeleteViaTemplateMove);
                _templateOrderAdvanced = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradetemplateorderadvanced", dc), _templateOrderAdvanced);
                // The days in advance to create rounds is text, while the days in advance to send
                // rounds on the next line is an integer. The two use different casts.
                _daysInAdvanceToCreateRounds = SettingsHelper.LoadSetting("tradedaysinadvancetocreaterounds", dc) ?? _daysInAdvanceToCreateRounds;
                _daysInAdvanceToSendRounds = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("tradedaysinadvancetosendrounds", dc), _daysInAdvanceToSendRounds);
                // The first-collection alert time span is the trade copy, separate from the skip
                // group's.
                _alertFirstCollTimeSpan = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("trade_alertfirstcolltimespan", dc), _alertFirstCollTimeSpan);
                _docUseNewPage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradedocusenewpage", dc), _docUseNewPage);
                _dutyOfCareNewEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradedutyofcarenewenabled", dc), _dutyOfCareNewEnabled);
                // The duty of care date is text, and the price and daily price on the next two
                // lines are decimals.
                _dutyOfCareDate = SettingsHelper.LoadSetting("tradedutyofcaredate", dc) ?? _dutyOfCareDate;
                _dutyOfCarePrice = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("tradedutyofcareprice", dc), _dutyOfCarePrice);
                _dutyOfCareDailyPrice = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("tradedutyofcaredailyprice", dc), _dutyOfCareDailyPrice);
                // The duty of care template is an integer, while the selected duty of care
                // template on the next line is text.
                _dutyOfCareTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("tradedutyofcaretemplate", dc), _dutyOfCareTemplate);
                _selectedDutyOfCare = SettingsHelper.LoadSetting("selecteddoctemplate", dc) ?? _selectedDutyOfCare;
                // The product group names and grouping values on the next line are single strings.
                // Their keys differ from the skip group's skipdoc keys.
                _docRunProductGroups = SettingsHelper.LoadSetting("docrunproductgroupnames", dc) ?? _docRunProductGroups;
                _doCGroupingValues = SettingsHelper.LoadSetting("docgroupingvalues", dc) ?? _doCGroupingValues;
                _enableDutyOfCareEmails = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeenabledutyofcareemails", dc), _enableDutyOfCareEmails);
                _rollingYear = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradedocrollingyear", dc), _rollingYear);
                // The selected round sheet template is text.
                _selectedTradeRoundsheet = SettingsHelper.LoadSetting("selectedtraderoundsheettemplate", dc) ?? _selectedTradeRoundsheet;
                _showRoundCompletionExtraDetails = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeshowroundcompletionextradetails", dc), _showRoundCompletionExtraDetails);
                _excludeOnStopCollections = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeexcludeonstopcollections", dc), _excludeOnStopCollections);
                // The closure charge is text, not a decimal.
                _closureCharge = SettingsHelper.LoadSetting("tradeclosurecharge", dc) ?? _closureCharge;
                _showRoundSheetVehicleInfoBoxes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("traderoundsheetshowvehicleinfo", dc), _showRoundSheetVehicleInfoBoxes);
                _roundSheetSeperateOneOffCollections = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("traderoundsheetseperateoneoffcollections", dc), _roundSheetSeperateOneOffCollections);
                _showSimpleNames = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeshowsimplenames", dc), _showSimpleNames);
                _templatePatternMultiSchedule = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradetemplatepatternmultischedule", dc), _templatePatternMultiSchedule);
                // The contract item product, unit, outlet and waste type defaults are four text
                // values, each null-defaulted independently.
                _contractItemProductDefault = SettingsHelper.LoadSetting("tradecontractitemproductdefault", dc) ?? _contractItemProductDefault;
                _contractItemUnitDefault = SettingsHelper.LoadSetting("tradecontractitemunitdefault", dc) ?? _contractItemUnitDefault;
                _contractItemOutletDefault = SettingsHelper.LoadSetting("tradecontractitemoutletdefault", dc) ?? _contractItemOutletDefault;
                _contractItemWasteTypeDefault = SettingsHelper.LoadSetting("tradecontractitemwastetypedefault", dc) ?? _contractItemWasteTypeDefault;
                _useSPForRoundView = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeusespforroundview", dc), _useSPForRoundView);
                _useRoundDetails2 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeuserounddetails2", dc), _useRoundDetails2);
                _completeCollectionAssignedAllBinLifts = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecompletecollectionassignedallbinlifts", dc), _completeCollectionAssignedAllBinLifts);
                _collectionCompleteUseProEstWeights = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecollectioncompleteuseproductestimatedweights", dc), _collectionCompleteUseProEstWeights);
                _collectionCompleteUseProductEstimatedWeightWhenZero = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("trade_collectioncompleteuseproductestimatedweightwhenzero", dc), _collectionCompleteUseProductEstimatedWeightWhenZero);
                _emptyBinChargeExcludeKeyCustomers = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeemptybinchargeexcludekeycustomers", dc), _emptyBinChargeExcludeKeyCustomers);
                _addAddressNotesToCollection = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("traderoundcreateaddaddressnotestocollection", dc), _addAddressNotesToCollection);
                _addContractItemNotesToCollection = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("traderoundcreateaddconitemnotestocollection", dc), _addContractItemNotesToCollection);
                _completeCollectionPBWMustHaveWeight = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecompletecollectionspbwmusthaveweight", dc), _completeCollectionPBWMustHaveWeight);
                _mobileExcludeOneOffInSuspension = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("trademobilesuspensionexcludeoneoffs", dc), _mobileExcludeOneOffInSuspension);
                _warnForDisposalOnRoundComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradewarnfordisposalonroundcomplete", dc), _warnForDisposalOnRoundComplete);
                _defaultRetainCollectionOrderOnTransfer = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradedefaultretaincollectionorderontransfer", dc), _defaultRetainCollectionOrderOnTransfer);
                _roundDetailsUseMobileTimeComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("traderounddetailsusemobiletimecomplete", dc), _roundDetailsUseMobileTimeComplete);
                // The key onroundcompletedonotnreateemptybinchargesforaccountsonstop is used as
                // written.
                _doNotCreateEmptyBinChargesForAccountsOnStop = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("onroundcompletedonotnreateemptybinchargesforaccountsonstop", dc), _doNotCreateEmptyBinChargesForAccountsOnStop);
                _showAssignOnlyButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showassignonlybutton", dc), _showAssignOnlyButton);
                _accountDDPushToContract = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeaccountddpushtocontracts", dc), _accountDDPushToContract);
                _autoTickCreateBins = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeautotickcreatebins", dc), _autoTickCreateBins);
                _mobileAllocateBinLiftRFID = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("trademobileallocatebinliftrfid", dc), _mobileAllocateBinLiftRFID);
                _binStockAutoAssignExcludeRFID = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradebinstockautoassignexcluderfid", dc), _binStockAutoAssignExcludeRFID);
                _allowPayments = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeallowpayments", dc), _allowPayments);
                _logoutAfterRoundCompletion = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("mobiletradelogoutafterroundcompletion", dc), _logoutAfterRoundCompletion);
                _DisableCASIOHandheldCommunication = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("mobiletradedisablecasiohandheldcommunication", dc), _DisableCASIOHandheldCommunication);
                _tradeShowHandheldChanges = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeshowhandheldchanges", dc), _tradeShowHandheldChanges);
                _completeCollectionOnReceive = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecompletecollectiononreceive", dc), _completeCollectionOnReceive);
                // The default frequency is text. It is not checked against the frequency
                // visibility flags above.
                _defaultFrequency = SettingsHelper.LoadSetting("tradedefaultfrequency", dc) ?? _defaultFrequency;
                // The exceptions-raised email value is text.
                _emailExceptionsRaised = SettingsHelper.LoadSetting("tradeemailexceptionsraised", dc) ?? _emailExceptionsRaised;
                _contractProductRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecontractproductrequired", dc), _contractProductRequired);
                _contractUnitRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecontractunitrequired", dc), _contractUnitRequired);
                _contractOutletRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecontractoutletrequired", dc), _contractOutletRequired);
                _contractWasteTypeRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecontractwastetyperequired", dc), _contractWasteTypeRequired);
                // The default fuel cost is a decimal via CastAsDecimal.
                _defaultFuelCost = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("tradedefaultfuelcost", dc), _defaultFuelCost);
                // The surcharge product switch is text.
                _surchargeProductSwitch = SettingsHelper.LoadSetting("tradesurchargeproductswitch", dc) ?? _surchargeProductSwitch;
                _selfContainedChargesWeekly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeselfcontainedchargesweekly", dc), _selfContainedChargesWeekly);
                _selfContainedChargesFullYearOnly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeselfcontainedchargesfullyearonly", dc), _selfContainedChargesFullYearOnly);
                _selfContainedChargesDefaultCreateFullYear = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeselfcontainedchargesdefaultcreatefullyear", dc), _selfContainedChargesDefaultCreateFullYear);
                _SCCUseStartDateForAdvanceCharges = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sccusestartdateforadvancecharges", dc), _SCCUseStartDateForAdvanceCharges);
                _surchargeSwithToWasteType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradesurchargeswitchtowastetype", dc), _surchargeSwithToWasteType);
                _sCCQtyBreakdown = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeselfcontainedchargesqtybreakdown", dc), _sCCQtyBreakdown);
                _checkScheduleQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecheckscheduleqty", dc), _checkScheduleQty);
                _scheduleEnableNearestFeature = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradescheduleenablenearestfeature", dc), _scheduleEnableNearestFeature);
                _disableOverridePrice = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradedisableoverrideprice", dc), _disableOverridePrice);
                _contractItemSignatureRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecontractitemsignaturerequired", dc), _contractItemSignatureRequired);
                _enablePBWPayPerTon = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeenablepbwpayperton", dc), _enablePBWPayPerTon);
                _pbwCollectionCompleteNeedsBinLift = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradepbwcollectioncompleteneedsbinlift", dc), _pbwCollectionCompleteNeedsBinLift);
                // The duty of care from-address is text. Its no-reply flag is read five lines
                // down.
                _docEmailFromAddress = SettingsHelper.LoadSetting("tradedocemailfromaddress", dc) ?? _docEmailFromAddress;
                _tradeActionEventGen1ColDef = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeactioneventgen1coldef", dc), _tradeActionEventGen1ColDef);
                _tradeActionEventDisableDefaultUnit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeactioneventdisabledefaultunit", dc), _tradeActionEventDisableDefaultUnit);
                _tradeActionEventDisableDefaultDate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeactioneventdisabledefaultdate", dc), _tradeActionEventDisableDefaultDate);
                _tradeActionEventEnablePayment = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeactioneventenablepayment", dc), _tradeActionEventEnablePayment);
                _docEmailFromAddressIsNoReply = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradedocemailfromaddressisnoreply", dc), _docEmailFromAddressIsNoReply);
                _collectionMapUseSiteName = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecollectionmapusesitename", dc), _collectionMapUseSiteName);
                _collectionMapUseCollectedOrderAsPinValue = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("collectionmapusecollectedorderaspinvalue", dc), _collectionMapUseCollectedOrderAsPinValue);
                _onRoundCompleteCompleteAll = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeonroundcompletecompleteall", dc), _onRoundCompleteCompleteAll);
                _contractItemSalesRepRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("contractitemsalesreprequired", dc), _contractItemSalesRepRequired);
                _enableCustomSchedules = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeenablecustomschedules", dc), _enableCustomSchedules);
                _schedulerDisableNewContract = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeschedulerdisablenewcontract", dc), _schedulerDisableNewContract);
                _schedulerShowOnlyTradeProducts = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeschedulershowonlytradeproducts", dc), _schedulerShowOnlyTradeProducts);
                // The container weight alert recipient, subject and body are text templates stored
                // verbatim.
                _containerWeightAlertEmailTo = SettingsHelper.LoadSetting("tradecontainerweightalertemailto", dc) ?? _containerWeightAlertEmailTo;
                _containerWeightAlertSubject = SettingsHelper.LoadSetting("tradecontainerweightalertsubject", dc) ?? _containerWeightAlertSubject;
                _containerWeightAlertBody = SettingsHelper.LoadSetting("tradecontainerweightalertbody", dc) ?? _containerWeightAlertBody;
                // The action event date month is an integer, with no range check for month values
                // here.
                _actionEventDateMonth = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("tradeactioneventdatemonth", dc), _actionEventDateMonth);
                _overWeightBinAlertEnable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeoverweightbinalertenable", dc), _overWeightBinAlertEnable);
                _overWeightEmailInMassGenerationEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeoverweightemailinmassgenerationenabled", dc), _overWeightEmailInMassGenerationEnabled);
                // The overweight bin email BCC, subject and content are text.
                _overweightBinEmailBcc = SettingsHelper.LoadSetting("tradeoverweightbinemailbcc", dc) ?? _overweightBinEmailBcc;
                _overweightBinEmailSubject = SettingsHelper.LoadSetting("tradeoverweightbinemailsubject", dc) ?? _overweightBinEmailSubject;
                _overweightBinEmailContent = SettingsHelper.LoadSetting("tradeoverweightbinemailcontent", dc) ?? _overweightBinEmailContent;
                _enablePayByWeightDefault = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeenablepbwdefault", dc), _enablePayByWeightDefault);
                // The pay-by-weight default rate and above-threshold values on the next line are
                // text, not decimals. For example, "0.15" stays "0.15".
                _payByWeightDefaultRate = SettingsHelper.LoadSetting("tradepbwdefaultrate", dc) ?? _payByWeightDefaultRate;
                _payByWeightDefaultAbove = SettingsHelper.LoadSetting("tradepbwdefaultabove", dc) ?? _payByWeightDefaultAbove;
                _pbwGenerateTransactionAsOverweightCharge = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradepbwgeneratetransactionasoverweightcharge", dc), _pbwGenerateTransactionAsOverweightCharge);
                _pbwIncludeZeroWeightDefaultValue = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradepbwincludezeroweightdefaultvalue", dc), _pbwIncludeZeroWeightDefaultValue);
                // The arrears child is optional. When it is null this is skipped. The top-level
                // arrears group is loaded directly by the constructor anyway.
                if (_arrearsEmptyCharge != null)
                {
                    // The child reads the same four tradearrearsempty keys as the top-level
                    // instance.
                    _arrearsEmptyCharge.LoadSettings();
                }
            }
        }

        public partial class TransactionObject
        {
            /// <summary>
            /// Loads transaction screen settings: an integer page type, text formats and sort
            /// values, many search default flags, and integer decimal places and search date
            /// values.
            /// </summary>
            internal void LoadSettings()
            {
                // The page type is an integer.
                _pageType = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("transactionpagetype", dc), _pageType);
                // The list date format is text used as stored.
                _listDateFormat = SettingsHelper.LoadSetting("transactionlistdateformat", dc) ?? _listDateFormat;
                _defaultSortBy = SettingsHelper.LoadSetting("transactiondefaultsortby", dc) ?? _defaultSortBy;
                // The limit on transaction creation is text.
                _limitTransCreation = SettingsHelper.LoadSetting("limittranscreation", dc) ?? _limitTransCreation;
                _transEnableExtras = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transenableextras", dc), _transEnableExtras);
                _haulSellProdPriceCalc = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("haulsellprodpricecalc", dc), _haulSellProdPriceCalc);
                _allowCompanyFieldEdit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("allowcompanyfieldedit", dc), _allowCompanyFieldEdit);
                _ticketNoIsAlphanumeric = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transticketnoisalphanumeric", dc), _ticketNoIsAlphanumeric);
                _enMassSearchByOrderNumberRange = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enmasssearchbyordernumberrange", dc), _enMassSearchByOrderNumberRange);
                _enMassSearchByCustomerNumberRange = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("enmasssearchbycustomernumberrange", dc), _enMassSearchByCustomerNumberRange);
                _popWarningWhenOnHoldAfterEdit = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transpopwarningwhenonholdafteredit", dc), _popWarningWhenOnHoldAfterEdit);
                _transactionTicketNoSeachOverride = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transactionticketnoseachoverride", dc), _transactionTicketNoSeachOverride);
                _hideSummaryPanel = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transactionhidesummarypanel", dc), _hideSummaryPanel);
                // The search default flags in this block are independent. More than one can be
                // true, and this loader does not pick one.
                _defaultSearchByAccountName = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbyaccountname", dc), _defaultSearchByAccountName);
                _defaultSearchByAccountNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbyaccountno", dc), _defaultSearchByAccountNo);
                _defaultSearchByAddressName = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbyaddressname", dc), _defaultSearchByAddressName);
                _defaultSearchByAddressNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbyaddressno", dc), _defaultSearchByAddressNo);
                _defaultSearchByAddressLine1 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbyaddressline1", dc), _defaultSearchByAddressLine1);
                _defaultSearchByAddressLine2 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbyaddressline2", dc), _defaultSearchByAddressLine2);
                _defaultSearchByAddressPostcode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbyaddresspostcode", dc), _defaultSearchByAddressPostcode);
                _defaultSearchByAssociatedTicketNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbyassociatedticketno", dc), _defaultSearchByAssociatedTicketNo);
                _defaultSearchByCustomerOrderNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbycustomerorderno", dc), _defaultSearchByCustomerOrderNo);
                _defaultSearchByTicketNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbyticketno", dc), _defaultSearchByTicketNo);
                _defaultSearchByOriginalTicketNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbyoriginalticketno", dc), _defaultSearchByOriginalTicketNo);
                _defaultSearchByHaulierRef = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbyhaulierref", dc), _defaultSearchByHaulierRef);
                _defaultSearchByBatchTicketNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbybatchticketno", dc), _defaultSearchByBatchTicketNo);
                _defaultSearchBySupplierFromTicketNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbysupplierfromno", dc), _defaultSearchBySupplierFromTicketNo);
                _raiseTransactionProductRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("raisetransactionproductrequired", dc), _raiseTransactionProductRequired);
                _raiseTransactionUnitRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("raisetransactionunitrequired", dc), _raiseTransactionUnitRequired);
                _raiseTransactionOutletRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("raisetransactionoutletrequired", dc), _raiseTransactionOutletRequired);
                _raiseTransactionZoneRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("raisetransactionzonerequired", dc), _raiseTransactionZoneRequired);
                _showReasonOnDelete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showreasonondelete", dc), _showReasonOnDelete);
                _transListShowWeight = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transactionlistshowweight", dc), _transListShowWeight);
                _defaultUpdateTransEnMasseRecalc = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultupdatetransenmasserecalc", dc), _defaultUpdateTransEnMasseRecalc);
                _transListShowHaulSell = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transactionlistshowhaulsell", dc), _transListShowHaulSell);
                // The decimal places for calculations is an integer.
                _decimalPlacesAgainstCalcs = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("transactiondecimalagainstcalcs", dc), _decimalPlacesAgainstCalcs);
                // The search-from-date value is an integer, not a date.
                _transactionSearchFromDate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("transactionsearchfromdate", dc), _transactionSearchFromDate);
                _transListShowTax = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transactionlistshowtax", dc), _transListShowTax);
                _transUpdateActivityWithOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transactionupdateactivitywithoutlet", dc), _transUpdateActivityWithOutlet);
                _transdefaulttocurrentdate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transactiondefaulttocurrentdate", dc), _transdefaulttocurrentdate);
                _transsearchcaninvoiceoverride = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transactionsearchcaninvoiceoverride", dc), _transsearchcaninvoiceoverride);
                _editTransactionEnableFixedProduct = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("edittransactionenablefixedproduct", dc), _editTransactionEnableFixedProduct);
                _emailEnMassGroupByAccountNumber = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("emailenmassgroupbyaccountnumber", dc), _emailEnMassGroupByAccountNumber);
                _emailEnMassGroupByModuleSiteTicketNumber = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("emailenmassgroupbymodulesiteticketnumber", dc), _emailEnMassGroupByModuleSiteTicketNumber);
                // The external tickets template id is text.
                _externalTicketsTemplateId = SettingsHelper.LoadSetting("externalticketstemplateid", dc) ?? _externalTicketsTemplateId;
                _enableCABatches = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transenablecabatches", dc), _enableCABatches);
                _enableCABatchesCreateAndCloseButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transenablecabatchescreateandclosebutton", dc), _enableCABatchesCreateAndCloseButton);
                _hideTicketNoInput = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transhideticketnoinput", dc), _hideTicketNoInput);
                // The V2 view flag and the version 2 top search flag on the next line are separate
                // settings.
                _adminTransactionsViewV2 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("admintransactionsviewv2", dc), _adminTransactionsViewV2);
                _adminTransactionsUseVersion2TopSearch = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("admintransactionsuseversion2topsearch", dc), _adminTransactionsUseVersion2TopSearch);
                _defaultSearchByTipTicketNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("transsearchdefaultsearchbytipticketno", dc), _defaultSearchByTipTicketNo);
            }
        }

        public partial class VehicleObject
        {
            /// <summary>
            /// Loads one vehicle search flag.
            /// </summary>
            internal void LoadSettings()
            {
                // This is read with CastAsBool, falling back to the current value.
                _popSearchShowInternalOnly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("vehiclepopsearchshowinternalonly", dc), _popSearchShowInternalOnly);
            }
        }

        public partial class WeighbridgeObject
        {
            /// <summary>
            /// Loads the weighbridge module's settings: template ids, tare expiry days and account
            /// ids as integers, many required-field and behaviour flags, email and default values
            /// as text, ticket layout decimals, external reference labels, and finally the optional
            /// part load child.
            /// </summary>
            internal void LoadSettings()
            {
                // The input and print ticket templates on the next line are integer ids.
                _inputTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgeinputtemplate", dc), _inputTemplate);
                _printTicketTemplate = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgeprinttickettemplate", dc), _printTicketTemplate);
                // The CE mark value is text.
                _ceMark = SettingsHelper.LoadSetting("cemark", dc) ?? _ceMark;
                // The signature pen width is an integer.
                _signaturePenWidth = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgesignaturepenwidth", dc), _signaturePenWidth);
                _confirmSignitureRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("weighbridgeconfirmsigniturerequired", dc), _confirmSignitureRequired);
                // The tare file expiry days, the alert days on the next line and the internal
                // expiry days after it are three independent integers. None is checked against the
                // others.
                _tareFileExpiryDays = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgetfexpirydays", dc), _tareFileExpiryDays);
                _tareFileExpiryEmailAlertDays = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgetfexpiryalertdays", dc), _tareFileExpiryEmailAlertDays);
                _internalTareFileExpiryDays = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgeinternaltfexpirydays", dc), _internalTareFileExpiryDays);
                _setCurrentTimeForLastValidTare = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("setcurrenttimeforlastvalidtare", dc), _setCurrentTimeForLastValidTare);
                // The internal account id is an integer via CastAsInt.
                _internalAccountId = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgeinternalaccid", dc), _internalAccountId);
                _priceRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbpricerequired", dc), _priceRequired);
                // This is the weighbridge copy of the full-payment requirement, read from its own
                // wb key.
                _cashTicketsCompleteRequireFullPayment = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbcashticketscompletionrequirefullpayment", dc), _cashTicketsCompleteRequireFullPayment);
                // The mandatory-field flags in this block are independent. Requiring the haulier
                // on complete does not imply requiring it at entry.
                _zoneMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbzonemandatory", dc), _zoneMandatory);
                _outletMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wboutletmandatory", dc), _outletMandatory);
                _preventZeroWeightForWB = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("preventzeroweightforwb", dc), _preventZeroWeightForWB);
                _consignmentNoteMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("consignmentnotemandatory", dc), _consignmentNoteMandatory);
                _areaMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbareamandatory", dc), _areaMandatory);
                _carrierRegMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbcarrierregmandatory", dc), _carrierRegMandatory);
                _haulierMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbhauliermandatory", dc), _haulierMandatory);
                _haulierMandatoryOnComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbhauliermandatoryoncomplete", dc), _haulierMandatoryOnComplete);
                _unitMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbunitmandatory", dc), _unitMandatory);
                _ContainterMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbcontainermandatory", dc), _ContainterMandatory);
                _materialContainerMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbmaterialcontainermadatory", dc), _materialContainerMandatory);
                _bayMandatory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbbaymandatory", dc), _bayMandatory);
                // The net weight warning and grey list stopped warning recipients on the next line
                // are text.
                _netWeightWarningEmailTo = SettingsHelper.LoadSetting("wbnetweightwarningemailto", dc) ?? _netWeightWarningEmailTo;
                _vehicleGreyListStoppedWarningEmailTo = SettingsHelper.LoadSetting("wbgreyliststoppedwarningemailto", dc) ?? _vehicleGreyListStoppedWarningEmailTo;
                _vehicleGreyListEnable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbgreylistenable", dc), _vehicleGreyListEnable);
                // The to-be-tested recipient, subject and body are text templates.
                _toBeTestedTo = SettingsHelper.LoadSetting("wbtobetestedto", dc) ?? _toBeTestedTo;
                _toBeTestedSubject = SettingsHelper.LoadSetting("wbtobetestedsubject", dc) ?? _toBeTestedSubject;
                _toBeTestedBody = SettingsHelper.LoadSetting("wbtobetestedbody", dc) ?? _toBeTestedBody;
                // The ticket email CC, subject and body are text. The field names are all lower
                // case.
                _weighbridgeticketemailcc = SettingsHelper.LoadSetting("wbticketemailcc", dc) ?? _weighbridgeticketemailcc;
                _weighbridgeticketsubject = SettingsHelper.LoadSetting("wbticketsubject", dc) ?? _weighbridgeticketsubject;
                _weighbridgeticketbody = SettingsHelper.LoadSetting("wbticketbody", dc) ?? _weighbridgeticketbody;
                // The default zone, own zone, area and supplier on the next lines are text.
                _defaultZone = SettingsHelper.LoadSetting("wbdefaultzone", dc) ?? _defaultZone;
                _defaultOwnZone = SettingsHelper.LoadSetting("wbdefaultownzone", dc) ?? _defaultOwnZone;
                _defaultArea = SettingsHelper.LoadSetting("wbdefaultarea", dc) ?? _defaultArea;
                _defaultSupplier = SettingsHelper.LoadSetting("wbdefaultsupplier", dc) ?? _defaultSupplier;
                _showNewAccount = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshownewaccount", dc), _showNewAccount);
                _showNewAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshownewaddress", dc), _showNewAddress);
                _autoCompleteMaterialTickets = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbautocompletematerialticket", dc), _autoCompleteMaterialTickets);
                // The waste analyser mode is an integer, not an enum.
                _wasteanalysermode = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("wbwasteanalysermode", dc), _wasteanalysermode);
                _chooseTicketDatesToday = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbchooseticketdatestoday", dc), _chooseTicketDatesToday);
                // The default cash account id and the print cash values setting on the next line
                // are integers.
                _defaultCashAccountId = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("wbdefaultcashaccountid", dc), _defaultCashAccountId);
                _printCashValues = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("wbprintcashvalues", dc), _printCashValues);
                // The material job create activity is text.
                _materialJobCreateActivity = SettingsHelper.LoadSetting("wbmaterialjobcreateactivity", dc) ?? _materialJobCreateActivity;
                _wbAccessToVehicleTareFiles = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbaccesstovehicletarefiles", dc), _wbAccessToVehicleTareFiles);
                _wbWeighbridgeUserAccessToVehicleTareFiles = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbweighbridgeuseraccesstovehicletarefiles", dc), _wbWeighbridgeUserAccessToVehicleTareFiles);
                // The address search option, job-via-order search focus and loading list order are
                // three integers.
                _wbSearchAddressOption = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("wbsearchaddressoption", dc), _wbSearchAddressOption);
                _wbJobViaOrderSearchFocus = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("wbjobviaordersearchfocus", dc), _wbJobViaOrderSearchFocus);
                _loadingListDefaultOrderBy = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("loadinglistdefaultorderby", dc), _loadingListDefaultOrderBy);
                _wbAccountCustOrdernoRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbaccountcustordernorequired", dc), _wbAccountCustOrdernoRequired);
                _wbContactInfoRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbcontactinforequired", dc), _wbContactInfoRequired);
                _wbUsesReportService = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbusesreportservice", dc), _wbUsesReportService);
                // The key wbWeighbridgeprintcarrierreg contains a capital letter and is passed as
                // written.
                _wbWeighbridgePrintCarrierReg = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbWeighbridgeprintcarrierreg", dc), _wbWeighbridgePrintCarrierReg);
                _wbUseOnlyWeighbridgeTicket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("useonlyweighbridgeticket", dc), _wbUseOnlyWeighbridgeTicket);
                _wbUseWBTicketSignatures = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbusewbticketsignatures", dc), _wbUseWBTicketSignatures);
                // The haulier ref required-for-activity and prevent-haulier values on the next
                // line are text.
                _wbHaulierRefRequiredForActivity = SettingsHelper.LoadSetting("wbhaulierrefrequiredforactivity", dc) ?? _wbHaulierRefRequiredForActivity;
                _wbPreventHaulier = SettingsHelper.LoadSetting("wbpreventhaulier", dc) ?? _wbPreventHaulier;
                _wbPopJobByOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbpopbyorder", dc), _wbPopJobByOrder);
                _wbVehicleCreateAutoAssign = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbvehiclecreateautoassign", dc), _wbVehicleCreateAutoAssign);
                // The new vehicle default driver is text. The default supplier and activity type
                // are read later in this method.
                _wbNewVehicleDefaultDriver = SettingsHelper.LoadSetting("wbnewdriverdefaultdriver", dc) ?? _wbNewVehicleDefaultDriver;
                _useWeighbridgeAreaOnTransaction = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseweighbridgeareaontransaction", dc), _useWeighbridgeAreaOnTransaction);
                _chooseTicketFetchOnLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbchooseticketfetchonload", dc), _chooseTicketFetchOnLoad);
                _useTimeOnSiteForNonFerrousProducts = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbusetimeonsitefornonferrousproducts", dc), _useTimeOnSiteForNonFerrousProducts);
                _preFillQtyNoneKG = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbprefillqtynotkg", dc), _preFillQtyNoneKG);
                _syncWeighbridgeItemsWithMaterialItems = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbsyncweighbridgeitemswithmaterialitems", dc), _syncWeighbridgeItemsWithMaterialItems);
                _wasteCarrierNoExpiryAlert = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbwastecarriernoexpiryalert", dc), _wasteCarrierNoExpiryAlert);
                // The waste carrier expiry alert days value is text, not an integer.
                _wasteCarrierNoExpiryAlertDays = SettingsHelper.LoadSetting("wbwastecarriernoexpiryalertdays", dc) ?? _wasteCarrierNoExpiryAlertDays;
                _autoCreateTradeDisposal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbautocreatetradedisposalentry", dc), _autoCreateTradeDisposal);
                _refreshTareOnVehicleChange = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbrefreshtareonvehiclechange", dc), _refreshTareOnVehicleChange);
                _useProductWeightOnUnWeighed = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseproductweightonunweighed", dc), _useProductWeightOnUnWeighed);
                // The on-site ticket ordering is text.
                _onSiteTicketsOrdering = SettingsHelper.LoadSetting("wbonsiteticketsordering", dc) ?? _onSiteTicketsOrdering;
                _addJobNotesToInput = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbaddjobnotestoinputfield", dc), _addJobNotesToInput);
                _limitWeightInputsToFiveChr = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wblimitinputto5chrs", dc), _limitWeightInputsToFiveChr);
                _retainSwitchedLocation = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbretainswitchedlocation", dc), _retainSwitchedLocation);
                _addressNotesPullWhenAddHoc = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbaddressnotespullwhenaddhoc", dc), _addressNotesPullWhenAddHoc);
                _manualVehicleClearDriver = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbmanualvehiclecleardriver", dc), _manualVehicleClearDriver);
                _appendPrivateNotesToJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbappendprivatenotestojobs", dc), _appendPrivateNotesToJobs);
                _wEIAddressesOnly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbweiadressesonly", dc), _wEIAddressesOnly);
                _allowAnalysisForNonKGItems = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowanalysisfornonkgittems", dc), _allowAnalysisForNonKGItems);
                _chooseTicketAutoFillQtyWithRemaining = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbchooseticketautofillqtywithremaining", dc), _chooseTicketAutoFillQtyWithRemaining);
                _applyHaulageCostToExternalJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbapplyhaulagecosttoexternaljobs", dc), _applyHaulageCostToExternalJobs);
                _stopIfOutletEWCWrong = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbstopifoutletewcwrong", dc), _stopIfOutletEWCWrong);
                _useWBProdViaOutletForNewItems = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("usewbprodviaoutletfornewitems", dc), _useWBProdViaOutletForNewItems);
                _allowMaterialAddItems = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowmaterialadditems", dc), _allowMaterialAddItems);
                _allowExternalAddItems = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowexternaladditems", dc), _allowExternalAddItems);
                _allowSkipAddItems = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowskipadditems", dc), _allowSkipAddItems);
                _showAndUseWeighbridgeSicCode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowanduseweighbridgesiccode", dc), _showAndUseWeighbridgeSicCode);
                _chooseTicketAllowWithSupplier = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbchooseticketallowwithsupplier", dc), _chooseTicketAllowWithSupplier);
                _usePriceCustOrderNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbusepricecustorderno", dc), _usePriceCustOrderNo);
                _allowCorrespondingMaterialItemDeletion = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowcorrespondingmaterialitemdeletion", dc), _allowCorrespondingMaterialItemDeletion);
                // Weighbridge external reference labels 1 to 5 are text. Their required flags are
                // read later in this method.
                _extRef1Name = SettingsHelper.LoadSetting("weighbridgeextref1name", dc) ?? _extRef1Name;
                _extRef2Name = SettingsHelper.LoadSetting("weighbridgeextref2name", dc) ?? _extRef2Name;
                _extRef3Name = SettingsHelper.LoadSetting("weighbridgeextref3name", dc) ?? _extRef3Name;
                _extRef4Name = SettingsHelper.LoadSetting("weighbridgeextref4name", dc) ?? _extRef4Name;
                _extRef5Name = SettingsHelper.LoadSetting("weighbridgeextref5name", dc) ?? _extRef5Name;
                _hideServiceJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbhideservicejobs", dc), _hideServiceJobs);
                _templateShowContainer = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbtemplateshowcontainer", dc), _templateShowContainer);
                _templateShowLastUsed = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbtemplateshowlastused", dc), _templateShowLastUsed);
                _templateShowSiteNameInsteadOfLine1 = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbtemplateshowsitenameinsteadofline1", dc), _templateShowSiteNameInsteadOfLine1);
                // The export output folder and export outlets list on the next line are text, and
                // the outlets are not split here.
                _onSiteExportFileOutputFolder = SettingsHelper.LoadSetting("wbonsiteexportfileoutputfolder", dc) ?? _onSiteExportFileOutputFolder;
                _onSiteExportFileOutlets = SettingsHelper.LoadSetting("wbonsiteexportfileoutlets", dc) ?? _onSiteExportFileOutlets;
                _wbNewVehicleDefaultSupplier = SettingsHelper.LoadSetting("wbnewdriverdefaultsupplier", dc) ?? _wbNewVehicleDefaultSupplier;
                // The default container code and the material container code on the next line are
                // text.
                _wbDefaultContainerCode = SettingsHelper.LoadSetting("wbdefaultcontainercode", dc) ?? _wbDefaultContainerCode;
                _wbDefaultMaterialContainerCode = SettingsHelper.LoadSetting("wbdefaultmaterialcontainercode", dc) ?? _wbDefaultMaterialContainerCode;
                // The ticket line height and text area width and height are decimals via
                // CastAsDecimal. The key for line height is wbtickettineheight.
                _wbTicketLineHeight = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("wbtickettineheight", dc), _wbTicketLineHeight);
                _wbTicketTextAreaWidth = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("wbtickettextareawidth", dc), _wbTicketTextAreaWidth);
                _wbTicketTextAreaHeight = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("wbtickettextareaheight", dc), _wbTicketTextAreaHeight);
                // The font size is text, while the ticket layout values above are decimals.
                _wbTicketFontSize = SettingsHelper.LoadSetting("wbticketfontsize", dc) ?? _wbTicketFontSize;
                _useVbScriptPrint = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbusevbscriptprint", dc), _useVbScriptPrint);
                _printOnComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbprintoncomplete", dc), _printOnComplete);
                // The multi-item multi-ticket and multi-item single-ticket flags are separate.
                // Both may be true after loading.
                _multiItemMultiTicket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbmultiitemmultiticket", dc), _multiItemMultiTicket);
                _multiItemSingleTicket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbmultiitemsingleticket", dc), _multiItemSingleTicket);
                _doNotPrintMultiLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbdonotprintmultiload", dc), _doNotPrintMultiLoad);
                _transReportHideValues = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbtransreporthidevalues", dc), _transReportHideValues);
                // The new vehicle default activity type is text.
                _wbNewVehicleDefaultActivityType = SettingsHelper.LoadSetting("wbnewdriverdefaultactivitytype", dc) ?? _wbNewVehicleDefaultActivityType;
                // The name and address line required flags in this block are independent.
                _wbNameFieldRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbnamefieldrequired", dc), _wbNameFieldRequired);
                _wbLine1FieldRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbline1fieldrequired", dc), _wbLine1FieldRequired);
                _wbLine2FieldRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbline2fieldrequired", dc), _wbLine2FieldRequired);
                _wbLine3FieldRequired = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbline3fieldrequired", dc), _wbLine3FieldRequired);
                _wbLn2and3ReqOnlyForOutlet = SettingsHelper.LoadSetting("wbln2and3reqonlyforoutlet", dc) ?? _wbLn2and3ReqOnlyForOutlet;
                _showOwnButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowownbutton", dc), _showOwnButton);
                _showAddHocButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowaddhocbutton", dc), _showAddHocButton);
                _showNewJobViaOrderButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshownewjobviaorderbutton", dc), _showNewJobViaOrderButton);
                _showNewJobViaRMCOrderButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshownewjobviarmcorderbutton", dc), _showNewJobViaRMCOrderButton);
                _showNewJobViaTemplateButton = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshownewjobviatemplatebutton", dc), _showNewJobViaTemplateButton);
                _weighbridgeApplyTaxToExternal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbapplytaxtoexternal", dc), _weighbridgeApplyTaxToExternal);
                _lockCustomerOrderNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wblockcustomerorderno", dc), _lockCustomerOrderNo);
                _allowFullPaymentsSearch = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowfullpaymentssearch", dc), _allowFullPaymentsSearch);
                _hideNoneOutstandingItems = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbhidenoneutstandingitems", dc), _hideNoneOutstandingItems);
                // The maximum load quantity is an integer.
                _maxLoadQty = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("wbmaxloadqty", dc), _maxLoadQty);
                // The cash and account require-price flags on the next line are separate from the
                // general price-required flag read earlier.
                _cashAccountRequirePrice = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbcashaccountrequireprice", dc), _cashAccountRequirePrice);
                _accountRequirePrice = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbaccountrequireprice", dc), _accountRequirePrice);
                _disableExistingTicketWasteTypeChange = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbdisbaleexistingticketwastetypechange", dc), _disableExistingTicketWasteTypeChange);
                _useOutletBatchTicketNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseoutletbatchticketno", dc), _useOutletBatchTicketNo);
                _assignOutletBatchTicketNoSave = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbassignoutletbatchticketnosave", dc), _assignOutletBatchTicketNoSave);
                _batchTicketNoAllowOverrideSave = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbbatchtickenoallowoverridesave", dc), _batchTicketNoAllowOverrideSave);
                // External reference 1 to 5 required flags are each their own key.
                _weighbridgeExternalRef1Required = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("weighbridgeexternalref1required ", dc), _weighbridgeExternalRef1Required);
                _weighbridgeExternalRef2Required = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("weighbridgeexternalref2required ", dc), _weighbridgeExternalRef2Required);
                _weighbridgeExternalRef3Required = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("weighbridgeexternalref3required ", dc), _weighbridgeExternalRef3Required);
                _weighbridgeExternalRef4Required = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("weighbridgeexternalref4required ", dc), _weighbridgeExternalRef4Required);
                _weighbridgeExternalRef5Required = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("weighbridgeexternalref5required ", dc), _weighbridgeExternalRef5Required);
                // The warn and stop flags for gross weight exceeded are independent, and both may
                // be true.
                _warnGrossWeightExceeded = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbwarngrossweightexceeded", dc), _warnGrossWeightExceeded);
                _stopGrossWeightExceeded = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbstopgrossweightexceeded", dc), _stopGrossWeightExceeded);
                _useTicketNoForBlankHaulierRef = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseticketnoforblankhaulierref", dc), _useTicketNoForBlankHaulierRef);
                _warnIfQtyGreaterThanMaterialJobOrdered = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbwarnifqtygreaterthanmaterialjobordered", dc), _warnIfQtyGreaterThanMaterialJobOrdered);
                _ShowPayOutBtns = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("showpayoutbtns", dc), _ShowPayOutBtns);
                _hideJobPriceValues = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbhidejobpricevalues", dc), _hideJobPriceValues);
                _enablePriceFields = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbenablepricefields", dc), _enablePriceFields);
                _chooseTicketsAcrossAllLocations = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbchooseticketsacrossalllocations", dc), _chooseTicketsAcrossAllLocations);
                _allowStockControlAccess = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wballowstockcontrolaccess", dc), _allowStockControlAccess);
                _restrictOwnTicketsToSearch = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbrestrictownticketstosearch", dc), _restrictOwnTicketsToSearch);
                _externalAllwaysTareVehicle = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbexternalallwaystarevehicle", dc), _externalAllwaysTareVehicle);
                _externalInternalVehicleDontTare = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbexternalinternalvehicledonttare", dc), _externalInternalVehicleDontTare);
                _forceHaulierRefFocus = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbforcehaulierreffocus", dc), _forceHaulierRefFocus);
                _forceAreaFocus = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbforceareafocus", dc), _forceAreaFocus);
                _showRequestedQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowrequestedqty", dc), _showRequestedQty);
                _alwaysRequireTare = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbalwaysrequiretare", dc), _alwaysRequireTare);
                _requireQtyOnNoneWeightTickets = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbrequireqtyonnoneweighttickets", dc), _requireQtyOnNoneWeightTickets);
                // The don't-save-tare flag and the always-require-tare flag two lines up are
                // separate settings that this loader does not reconcile.
                _dontSaveTare = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbdontsavetare", dc), _dontSaveTare);
                _hideJobFromOwnVehicle = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbhidejobfromownvehicle", dc), _hideJobFromOwnVehicle);
                _generateMaterialWasteInTransaction = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbgeneratematerialwasteintransaction", dc), _generateMaterialWasteInTransaction);
                _generateMaterialRecyclingInTransaction = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbgeneratematerialrecyclingintransaction", dc), _generateMaterialRecyclingInTransaction);
                _notesAreShortNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbnotesareshortnotes", dc), _notesAreShortNotes);
                _useItemCustOrderNoForJobsFromOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseitemcustordernoforjobsfromorder", dc), _useItemCustOrderNoForJobsFromOrder);
                _templatePopVehicle = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbtemplatepopvehicle", dc), _templatePopVehicle);
                _orderPopVehicle = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wborderpopvehicle", dc), _orderPopVehicle);
                _recyclingInKeepMaterialNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbrecyclinginkeepmaterialno", dc), _recyclingInKeepMaterialNo);
                _outletWasteInKeepMaterialNo = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wboutletwasteinkeepmaterialno", dc), _outletWasteInKeepMaterialNo);
                // The three on-print navigation flags here are independent. More than one can be
                // true after loading.
                _onPrintAllwaysReturnToHomepage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbonprintallwaysreturntohomepage", dc), _onPrintAllwaysReturnToHomepage);
                _onPrintStayOnTicket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbonprintstayonticket", dc), _onPrintStayOnTicket);
                _onPrintViewTicket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbonprintviewticket", dc), _onPrintViewTicket);
                _ownVehicleScheduledTicked = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbownvehiclescheduledticked", dc), _ownVehicleScheduledTicked);
                _useVehicleTypeLoadSizeAsNet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbusevehicletypeloadsizeasnet", dc), _useVehicleTypeLoadSizeAsNet);
                _showPaymentDialogueOnAllCashMaterialJobs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowpaymentdialogueonallcashmatjobs", dc), _showPaymentDialogueOnAllCashMaterialJobs);
                _enableWasteInPopConfirmation = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbenablewastinpopconfirmation", dc), _enableWasteInPopConfirmation);
                _getPaymentDetailsViaTransaction = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbgetpaymentdetailsviatransaction", dc), _getPaymentDetailsViaTransaction);
                _wbShowOSGrpRequestedQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowosgrprequestedqty", dc), _wbShowOSGrpRequestedQty);
                _wbShowOSGrpCompletedQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowosgrpcompletedqty", dc), _wbShowOSGrpCompletedQty);
                _wbShowDriver = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowdriveringrid", dc), _wbShowDriver);
                _showMaterialPrintOrderLink = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowmaterialprintorderlink", dc), _showMaterialPrintOrderLink);
                _showMaterialQuickOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowmaterialquickorder", dc), _showMaterialQuickOrder);
                _wbShowOSGrpShortNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowosgrpshortnotes", dc), _wbShowOSGrpShortNotes);
                _showVehicleMaxWeight = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowvehiclemaxweight", dc), _showVehicleMaxWeight);
                _showWeightInsteadOfLoadOnDashBoard = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowweightinsteadofloadondashboard", dc), _showWeightInsteadOfLoadOnDashBoard);
                // These two keys use a ws prefix rather than wb, and each literal decides which
                // entry is read.
                _saveBankDetailsOnComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wssavebankdetailsoncomplete", dc), _saveBankDetailsOnComplete);
                _paymentOutBankReadOnly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wspaymentoutbankdetailsreadonly", dc), _paymentOutBankReadOnly);
                _enableManualWeightEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbenablemanualweightemail", dc), _enableManualWeightEmail);
                // The manual weight email list is text.
                _manualWeightEmails = SettingsHelper.LoadSetting("wbmanualweightemails", dc) ?? _manualWeightEmails;
                _useWeighbridgeZoneOnTransaction = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbuseweighbridgezoneontransaction", dc), _useWeighbridgeZoneOnTransaction);
                // The part load child is optional. When it is null this is skipped and its six
                // flags are not read.
                if (_partLoad != null)
                {
                    // The part load settings load after every weighbridge field.
                    _partLoad.LoadSettings();
                }
            }
        }
    }
}
