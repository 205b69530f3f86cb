/*
 * Holds the skip-order options of the nested SkipObject class as properties, each backed by a
 * private field. A getter only returns that field. A setter first compares the new value with the
 * field. Only when they differ does it pass a fixed lowercase key, the value's ToString text and
 * dc to SettingsHelper.SaveSetting, and only after that call returns is the field updated.
 * Assigning the value already held makes no call, and an exception from SaveSetting leaves the old
 * value in place.
 */
using System.Data.Common;
using System.Data.SqlClient;
using System.Xml.XPath;
using Zalronia;
using FenbeNia;

namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class SkipObject
        {
            //27/09/2010 For closed supplier and fortnightly docs create to the address rather than site address
            public string SupplierDocsToAddress { get { return _supplierDocsToAddress; } set { if (value != _supplierDocsToAddress) { SettingsHelper.SaveSetting("supplierdocstoaddress", value.ToString(), dc); _supplierDocsToAddress = value; } } }

            //18/10/2010 Skip the ignoring of outlet code for zone, this is for keeping orig logic

            public string ZoneSpecifiesOutletCode { get { return _zoneSpecifiesOutletCode; } set { if (value != _zoneSpecifiesOutletCode) { SettingsHelper.SaveSetting("skipzonespecifiesoutletcode", value.ToString(), dc); _zoneSpecifiesOutletCode = value; } } }

            //21/10/2010 Skip ignoring changing of the default time type

            public string DefaultTimeType { get { return _defaultTimeType; } set { if (value != _defaultTimeType) { SettingsHelper.SaveSetting("skipdefaulttimetype", value.ToString(), dc); _defaultTimeType = value; } } }

            //19/11/2010 So user can change job order number

            public bool JobOrderNoChanges { get { return _jobOrderNoChanges; } set { if (value != _jobOrderNoChanges) { SettingsHelper.SaveSetting("skipjobordernochanges", value.ToString(), dc); _jobOrderNoChanges = value; } } }

            //26/05/2011 Hide the delcoll recurrence option if logging in with xpedite

            public bool HideDelCollRecurrence { get { return _hideDelCollRecurrence; } set { if (value != _hideDelCollRecurrence) { SettingsHelper.SaveSetting("skiphidedelcollrecurrence", value.ToString(), dc); _hideDelCollRecurrence = value; } } }

            //16/06/2011 Give user ability to not automatically generate Price - exc Outlet

            public bool AutoCreatePriceExcludeOutlet { get { return _autoCreatePriceExcludeOutlet; } set { if (value != _autoCreatePriceExcludeOutlet) { SettingsHelper.SaveSetting("skipautocreatepriceexcludeoutlet", value.ToString(), dc); _autoCreatePriceExcludeOutlet = value; } } }

            /// <summary>
            /// Int settings go to SaveSetting as decimal text and have no range check here. If the
            /// field holds 0, assigning 2 passes "2" and stores 2. A later assignment of 2 compares
            /// equal and makes no call. Zero and negative values are accepted and passed on
            /// unchanged.
            /// </summary>
            public int OrderCompletionRoute { get { return _orderCompletionRoute; } set { if (value != _orderCompletionRoute) { SettingsHelper.SaveSetting("skipordercompletionroute", value.ToString(), dc); _orderCompletionRoute = value; } } }

            /// <summary>
            /// Bool settings reach SaveSetting as "True" or "False", which is what bool.ToString
            /// produces. The comparison is on the bool itself, so assigning true twice in a row
            /// calls SaveSetting at most once.
            /// </summary>
            public bool JobCreationTypeChecks { get { return _jobCreationTypeChecks; } set { if (value != _jobCreationTypeChecks) { SettingsHelper.SaveSetting("skipjobcreationtypechecks", value.ToString(), dc); _jobCreationTypeChecks = value; } } }

            /// <summary>
            /// The key for this option has no "skip" prefix, unlike most keys in this class.
            /// Searching for stored settings by that prefix will not find it.
            /// </summary>
            public bool ShowColWarningOnOrder { get { return _showColWarningOnOrder; } set { if (value != _showColWarningOnOrder) { SettingsHelper.SaveSetting("showcolwarningonorder", value.ToString(), dc); _showColWarningOnOrder = value; } } }

            /// <summary>
            /// The key is the property name in lowercase, with no "skip" prefix. It is passed
            /// exactly as written.
            /// </summary>
            public bool OutstandingPaymentsWarningOnSkipJobCreation { get { return _outstandingPaymentsWarningOnSkipJobCreation; } set { if (value != _outstandingPaymentsWarningOnSkipJobCreation) { SettingsHelper.SaveSetting("outstandingpaymentswarningonskipjobcreation", value.ToString(), dc); _outstandingPaymentsWarningOnSkipJobCreation = value; } } }

            /// <summary>
            /// The key here also has no "skip" prefix. Each property owns its own key, so setting
            /// this one never affects another option's key or field.
            /// </summary>
            public bool AlertNewOrderNoJob { get { return _alertNewOrderNoJob; } set { if (value != _alertNewOrderNoJob) { SettingsHelper.SaveSetting("alertnewordernojob", value.ToString(), dc); _alertNewOrderNoJob = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name. The field only changes once
            /// SaveSetting has returned.
            /// </summary>
            public bool RentalsAllowIndividualDelete { get { return _rentalsAllowIndividualDelete; } set { if (value != _rentalsAllowIndividualDelete) { SettingsHelper.SaveSetting("skiprentalsallowindividualdelete", value.ToString(), dc); _rentalsAllowIndividualDelete = value; } } }

            public bool NewCashREIAutoSetup { get { return _newCashREIAutoSetup; } set { if (value != _newCashREIAutoSetup) { SettingsHelper.SaveSetting("skipnewcashreiautosetup", value.ToString(), dc); _newCashREIAutoSetup = value; } } }

            public bool NewCashREIContactAutoSetup { get { return _newCashREIContactAutoSetup; } set { if (value != _newCashREIContactAutoSetup) { SettingsHelper.SaveSetting("skipnewcashreicontactautosetup", value.ToString(), dc); _newCashREIContactAutoSetup = value; } } }

            /// <summary>
            /// The key ends in "confirmationrule" while the property says ConfRoute, so a search by
            /// property name will not find the key. String != is ordinal and case-sensitive: "A"
            /// replacing "a" counts as a change and calls SaveSetting. Assigning null while the
            /// field holds text reaches value.ToString() and throws NullReferenceException before
            /// the field changes.
            /// </summary>
            public string WasteTypeConfRoute { get { return _wasteTypeConfRoute; } set { if (value != _wasteTypeConfRoute) { SettingsHelper.SaveSetting("skipwastetypeconfirmationrule", value.ToString(), dc); _wasteTypeConfRoute = value; } } }

            /// <summary>
            /// The key starts with "alert", not "skip", even though the property is about allowing
            /// a ticket number change. The key text is what goes to SaveSetting, whatever the
            /// property is called.
            /// </summary>
            public bool AllowTicketNoChange { get { return _allowTicketNoChange; } set { if (value != _allowTicketNoChange) { SettingsHelper.SaveSetting("alertallowticketnochange", value.ToString(), dc); _allowTicketNoChange = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name. Repeating the current value
            /// makes no call.
            /// </summary>
            public bool GetOrderPriorityFromAddress { get { return _getOrderPriorityFromAddress; } set { if (value != _getOrderPriorityFromAddress) { SettingsHelper.SaveSetting("skipgetorderpriorityfromaddress", value.ToString(), dc); _getOrderPriorityFromAddress = value; } } }

            /// <summary>
            /// The key spells out "100percent" as digits, just as the property name does.
            /// </summary>
            public bool CheckFor100PercentWasteComponents { get { return _checkFor100PercentWasteComponents; } set { if (value != _checkFor100PercentWasteComponents) { SettingsHelper.SaveSetting("skipcheckfor100percentwastecomponents", value.ToString(), dc); _checkFor100PercentWasteComponents = value; } } }

            public bool TrackOrderQtyMultiplier { get { return _trackOrderQtyMultiplier; } set { if (value != _trackOrderQtyMultiplier) { SettingsHelper.SaveSetting("skiptrackorderqtymultiplier", value.ToString(), dc); _trackOrderQtyMultiplier = value; } } }

            public bool UseTippWasteEWCOnCompletion { get { return _useTippWasteEWCOnCompletion; } set { if (value != _useTippWasteEWCOnCompletion) { SettingsHelper.SaveSetting("skipusetippwasteewconcompletion", value.ToString(), dc); _useTippWasteEWCOnCompletion = value; } } }

            /// <summary>
            /// This key has an underscore after "skip", unlike the other skip keys. It has to be
            /// matched character for character.
            /// </summary>
            public bool ShowCloseOrderLastJobNotCollection { get { return _showCloseOrderLastJobNotCollection; } set { if (value != _showCloseOrderLastJobNotCollection) { SettingsHelper.SaveSetting("skip_showcloseorderlastjobnotcollection", value.ToString(), dc); _showCloseOrderLastJobNotCollection = value; } } }

            /// <summary>
            /// The key has no "skip" prefix. It is the property name in lowercase.
            /// </summary>
            public bool ShowExtraChargePeriodicChargeOption { get { return _showExtraChargePeriodicChargeOption; } set { if (value != _showExtraChargePeriodicChargeOption) { SettingsHelper.SaveSetting("showextrachargeperiodicchargeoption", value.ToString(), dc); _showExtraChargePeriodicChargeOption = value; } } }

            /// <summary>
            /// The key wording, "showsignatureswheragencyisenabled", differs from the property
            /// name. It is passed exactly as written, so it cannot be rebuilt from the property
            /// name.
            /// </summary>
            public bool ShowSignaturesWhenAgencyEnabled { get { return _showSignaturesWhenAgencyEnabled; } set { if (value != _showSignaturesWhenAgencyEnabled) { SettingsHelper.SaveSetting("showsignatureswheragencyisenabled", value.ToString(), dc); _showSignaturesWhenAgencyEnabled = value; } } }

            public bool ShowPromptAtEndOfServiceJob { get { return _showPromptAtEndOfServiceJob; } set { if (value != _showPromptAtEndOfServiceJob) { SettingsHelper.SaveSetting("showpromptatendofservicejob", value.ToString(), dc); _showPromptAtEndOfServiceJob = value; } } }

            /// <summary>
            /// The key starts with "skips" rather than "skip". The field only changes after
            /// SaveSetting returns.
            /// </summary>
            public bool OnstopRecurrenceDeleteEntry { get { return _onstopRecurrenceDeleteEntry; } set { if (value != _onstopRecurrenceDeleteEntry) { SettingsHelper.SaveSetting("skipsonstoprecurrencedeleteentry", value.ToString(), dc); _onstopRecurrenceDeleteEntry = value; } } }

            /// <summary>
            /// The key describes completing when the container is on another order, which is worded
            /// differently from the property. The backing field follows the property's own
            /// spelling.
            /// </summary>
            public bool AllowSkipCompletiononContainerConfllict { get { return _allowSkipCompletiononContainerConfllict; } set { if (value != _allowSkipCompletiononContainerConfllict) { SettingsHelper.SaveSetting("skipallowcompleteifcontainerwithanotherorder", value.ToString(), dc); _allowSkipCompletiononContainerConfllict = value; } } }

            public bool OutstandingIncludeWeighbridgeAsScheduled { get { return _outstandingIncludeWeighbridgeAsScheduled; } set { if (value != _outstandingIncludeWeighbridgeAsScheduled) { SettingsHelper.SaveSetting("skipoutstandingincludeweighbridgeasscheduled", value.ToString(), dc); _outstandingIncludeWeighbridgeAsScheduled = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name. Assigning the current value
            /// makes no call.
            /// </summary>
            public bool DisableSendOrderSkipNo { get { return _disableSendOrderSkipNo; } set { if (value != _disableSendOrderSkipNo) { SettingsHelper.SaveSetting("skipdisablesendorderskipno", value.ToString(), dc); _disableSendOrderSkipNo = value; } } }

            /// <summary>
            /// This is a string setting, so the same comparison rules apply. Equal text makes no
            /// call. Null replacing non-null text throws at ToString before anything is stored. The
            /// key is "skipordersearchorderby", not the full property name.
            /// </summary>
            public string OrderSearchSkipOrderBy { get { return _orderSearchSkipOrderBy; } set { if (value != _orderSearchSkipOrderBy) { SettingsHelper.SaveSetting("skipordersearchorderby", value.ToString(), dc); _orderSearchSkipOrderBy = value; } } }

            /// <summary>
            /// The copy-order flags, from here through CopyOrderKeepPrice, each have their own key
            /// and field. Nothing in these setters links them, so enabling one leaves the others
            /// unchanged.
            /// </summary>
            public bool CopyOrderClearProduct { get { return _copyOrderClearProduct; } set { if (value != _copyOrderClearProduct) { SettingsHelper.SaveSetting("skipcopyorderclearproduct", value.ToString(), dc); _copyOrderClearProduct = value; } } }

            public bool CopyOrderClearArea { get { return _copyOrderClearArea; } set { if (value != _copyOrderClearArea) { SettingsHelper.SaveSetting("skipcopyordercleararea", value.ToString(), dc); _copyOrderClearArea = value; } } }

            public bool CopyOrderClearTonnage { get { return _copyOrderClearTonnage; } set { if (value != _copyOrderClearTonnage) { SettingsHelper.SaveSetting("skipcopyordercleartonnage", value.ToString(), dc); _copyOrderClearTonnage = value; } } }

            public bool CopyOrderClearZone { get { return _copyOrderClearZone; } set { if (value != _copyOrderClearZone) { SettingsHelper.SaveSetting("skipcopyorderclearzone", value.ToString(), dc); _copyOrderClearZone = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name. Unlike the four Clear flags
            /// above it, this one names something to keep.
            /// </summary>
            public bool CopyOrderKeepPrice { get { return _copyOrderKeepPrice; } set { if (value != _copyOrderKeepPrice) { SettingsHelper.SaveSetting("skipcopyorderkeepprice", value.ToString(), dc); _copyOrderKeepPrice = value; } } }


            /// <summary>
            /// The key adds "skip" before the lowercased property name. Setting the same value
            /// twice gives one call at most.
            /// </summary>
            public bool ShowMultiAccJobCreate { get { return _showMultiAccJobCreate; } set { if (value != _showMultiAccJobCreate) { SettingsHelper.SaveSetting("skipshowmultiaccjobcreate", value.ToString(), dc); _showMultiAccJobCreate = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name. Repeating the value makes
            /// no call.
            /// </summary>
            public bool PreTickOrderTTBC { get { return _preTickOrderTTBC; } set { if (value != _preTickOrderTTBC) { SettingsHelper.SaveSetting("skippretickorderttbc", value.ToString(), dc); _preTickOrderTTBC = value; } } }

            /// <summary>
            /// This string is backed by _pOTemplate, with a lowercase p. The text is passed to
            /// SaveSetting as given. Null replacing a stored template throws at ToString, and the
            /// old template stays in the field.
            /// </summary>
            public string POTemplate { get { return _pOTemplate; } set { if (value != _pOTemplate) { SettingsHelper.SaveSetting("skippotemplate", value.ToString(), dc); _pOTemplate = value; } } }

            /// <summary>
            /// The key has no "skip" prefix. It is the lowercased property name.
            /// </summary>
            public bool OrderSearchShowDeliveryAddress { get { return _orderSearchShowDeliveryAddress; } set { if (value != _orderSearchShowDeliveryAddress) { SettingsHelper.SaveSetting("ordersearchshowdeliveryaddress", value.ToString(), dc); _orderSearchShowDeliveryAddress = value; } } }

            /// <summary>
            /// The key has no prefix. A bool change sends "True" or "False".
            /// </summary>
            public bool AutoTickTonnageCharge { get { return _autoTickTonnageCharge; } set { if (value != _autoTickTonnageCharge) { SettingsHelper.SaveSetting("autoticktonnagecharge", value.ToString(), dc); _autoTickTonnageCharge = value; } } }

            /// <summary>
            /// The key has no prefix and matches the lowercased property name exactly.
            /// </summary>
            public bool HideJobCreateOnCustomerOrderNoReached { get { return _hideJobCreateOnCustomerOrderNoReached; } set { if (value != _hideJobCreateOnCustomerOrderNoReached) { SettingsHelper.SaveSetting("hidejobcreateoncustomerordernoreached", value.ToString(), dc); _hideJobCreateOnCustomerOrderNoReached = value; } } }

            /// <summary>
            /// From here on several keys start with "skips". This one is "skipsshowservicebutton".
            /// </summary>
            public bool ShowServiceButton { get { return _showServiceButton; } set { if (value != _showServiceButton) { SettingsHelper.SaveSetting("skipsshowservicebutton", value.ToString(), dc); _showServiceButton = value; } } }

            /// <summary>
            /// The key says "allbuttonswithservice", plural, while the property says Button.
            /// </summary>
            public bool ShowAllButtonWithService { get { return _showAllButtonWithService; } set { if (value != _showAllButtonWithService) { SettingsHelper.SaveSetting("skipsshowallbuttonswithservice", value.ToString(), dc); _showAllButtonWithService = value; } } }

            /// <summary>
            /// This flag and ShowAllProductsPopIncWaste below have separate keys and fields.
            /// Setting one never changes the other.
            /// </summary>
            public bool ShowAllProductsPop { get { return _showAllProductsPop; } set { if (value != _showAllProductsPop) { SettingsHelper.SaveSetting("skipsshowallproductspop", value.ToString(), dc); _showAllProductsPop = value; } } }

            public bool ShowAllProductsPopIncWaste { get { return _showAllProductsPopIncWaste; } set { if (value != _showAllProductsPopIncWaste) { SettingsHelper.SaveSetting("skipsshowallproductspopincwaste", value.ToString(), dc); _showAllProductsPopIncWaste = value; } } }

            /// <summary>
            /// The key starts with "skips" and ends in "activityk", matching the property.
            /// </summary>
            public bool OnlyShowOutletsWithActivityK { get { return _onlyShowOutletsWithActivityK; } set { if (value != _onlyShowOutletsWithActivityK) { SettingsHelper.SaveSetting("skipsonlyshowoutletswithactivityk", value.ToString(), dc); _onlyShowOutletsWithActivityK = value; } } }

            /// <summary>
            /// The key starts with "skips". Repeating the current value makes no call.
            /// </summary>
            public bool LandingShowOnSiteNo { get { return _landingShowOnSiteNo; } set { if (value != _landingShowOnSiteNo) { SettingsHelper.SaveSetting("skipslandingshowonsiteno", value.ToString(), dc); _landingShowOnSiteNo = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name. The field updates only
            /// after SaveSetting returns.
            /// </summary>
            public bool ShowUpdatePriceFromLookupOnUpdatePriceScreen { get { return _showUpdatePriceFromLookupOnUpdatePriceScreen; } set { if (value != _showUpdatePriceFromLookupOnUpdatePriceScreen) { SettingsHelper.SaveSetting("skipshowupdatepricefromlookuponupdatepricescreen", value.ToString(), dc); _showUpdatePriceFromLookupOnUpdatePriceScreen = value; } } }

            /// <summary>
            /// The key starts with "skips". A change sends "True" or "False".
            /// </summary>
            public bool AutoAddComponentFromWasteType { get { return _autoAddComponentFromWasteType; } set { if (value != _autoAddComponentFromWasteType) { SettingsHelper.SaveSetting("skipsautoaddcomponentfromwastetype", value.ToString(), dc); _autoAddComponentFromWasteType = value; } } }

            /// <summary>
            /// The key includes "cashpermit" while the property only says Permit. It is passed
            /// exactly as written.
            /// </summary>
            public bool DeassociatePermitOnCancel { get { return _deassociatePermitOnCancel; } set { if (value != _deassociatePermitOnCancel) { SettingsHelper.SaveSetting("skipsdeassociatecashpermitoncancel", value.ToString(), dc); _deassociatePermitOnCancel = value; } } }

            /// <summary>
            /// The property name ends in "Pries", but the key reads
            /// "skipsimportedordersdontcalcprices". Searching by the key's wording will not find
            /// the property.
            /// </summary>
            public bool ImportedOrderDontCalcPries { get { return _importedOrderDontCalcPries; } set { if (value != _importedOrderDontCalcPries) { SettingsHelper.SaveSetting("skipsimportedordersdontcalcprices", value.ToString(), dc); _importedOrderDontCalcPries = value; } } }

            /// <summary>
            /// The key starts with "skips" and otherwise matches the property name.
            /// </summary>
            public bool IncludeImportedOrdersInOnSiteCount { get { return _includeImportedOrdersInOnSiteCount; } set { if (value != _includeImportedOrdersInOnSiteCount) { SettingsHelper.SaveSetting("skipsincludeimportedordersinonsitecount", value.ToString(), dc); _includeImportedOrdersInOnSiteCount = value; } } }

            /// <summary>
            /// The key starts with "skips". Repeating the value makes no call.
            /// </summary>
            public bool UseEachForWLPrices { get { return _useEachForWLPrices; } set { if (value != _useEachForWLPrices) { SettingsHelper.SaveSetting("skipsuseeachforwlprices", value.ToString(), dc); _useEachForWLPrices = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name.
            /// </summary>
            public bool DisableSupplierComponentGeneration { get { return _disableSupplierComponentGeneration; } set { if (value != _disableSupplierComponentGeneration) { SettingsHelper.SaveSetting("skipdisablesuppliercomponentgeneration", value.ToString(), dc); _disableSupplierComponentGeneration = value; } } }

            /// <summary>
            /// The int is sent as its decimal text, for example 30 becomes "30". Nothing here fixes
            /// a unit or a range, so zero and negative values are passed on as they are.
            /// </summary>
            public int AlertFirstCollTimeSpan { get { return _alertFirstCollTimeSpan; } set { if (value != _alertFirstCollTimeSpan) { SettingsHelper.SaveSetting("skipalertfirstcolltimespan", value.ToString(), dc); _alertFirstCollTimeSpan = value; } } }

            /// <summary>
            /// The four CustOrderNo flags, from here through CustOrderNoCheckDuplicate, have
            /// separate keys and fields. Nothing in these setters stops more than one count option
            /// from being true at the same time.
            /// </summary>
            public bool CustOrderNoCountOrderOnly { get { return _custOrderNoCountOrderOnly; } set { if (value != _custOrderNoCountOrderOnly) { SettingsHelper.SaveSetting("skipcustordernocountorderonly", value.ToString(), dc); _custOrderNoCountOrderOnly = value; } } }

            public bool CustOrderNoCountProductAndWasteType { get { return _custOrderNoCountProductAndWasteType; } set { if (value != _custOrderNoCountProductAndWasteType) { SettingsHelper.SaveSetting("skipcustordernocountproductandwastetype", value.ToString(), dc); _custOrderNoCountProductAndWasteType = value; } } }

            public bool CustOrderNoCountExcludeColls { get { return _custOrderNoCountExcludeColls; } set { if (value != _custOrderNoCountExcludeColls) { SettingsHelper.SaveSetting("skipcustordernocountexcludecolls", value.ToString(), dc); _custOrderNoCountExcludeColls = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name.
            /// </summary>
            public bool CustOrderNoCheckDuplicate { get { return _custOrderNoCheckDuplicate; } set { if (value != _custOrderNoCheckDuplicate) { SettingsHelper.SaveSetting("skipcustordernocheckduplicate", value.ToString(), dc); _custOrderNoCheckDuplicate = value; } } }

            /// <summary>
            /// This flag and UseJobCompletionForRentAll below are stored independently. Setting one
            /// does not clear or set the other.
            /// </summary>
            public bool UseJobCompletionForRentd { get { return _useJobCompletionForRentd; } set { if (value != _useJobCompletionForRentd) { SettingsHelper.SaveSetting("skipusejobcompletionforrentd", value.ToString(), dc); _useJobCompletionForRentd = value; } } }

            public bool UseJobCompletionForRentAll { get { return _useJobCompletionForRentAll; } set { if (value != _useJobCompletionForRentAll) { SettingsHelper.SaveSetting("skipusejobcompletionforrentall", value.ToString(), dc); _useJobCompletionForRentAll = value; } } }

            /// <summary>
            /// The allowance is held as a string, not a number, so no parsing or validation happens
            /// here. "7" and "07" are different values and each one triggers a call.
            /// </summary>
            public string RentdDayAllowance { get { return _rentdDayAllowance; } set { if (value != _rentdDayAllowance) { SettingsHelper.SaveSetting("skiprentddayallowance", value.ToString(), dc); _rentdDayAllowance = value; } } }

            /// <summary>
            /// This is a string setting, so text is compared ordinally and sent unchanged. Null
            /// replacing text throws at ToString before the field changes.
            /// </summary>
            public string ISWApplyDays { get { return _iswApplyDays; } set { if (value != _iswApplyDays) { SettingsHelper.SaveSetting("skipiswapplydays", value.ToString(), dc); _iswApplyDays = value; } } }

            /// <summary>
            /// The key has no "skip" prefix, unlike the ISWApplyDays key just above it.
            /// </summary>
            public string ISWExcludedProducts { get { return _iswExcludedProducts; } set { if (value != _iswExcludedProducts) { SettingsHelper.SaveSetting("iswexcludedproducts", value.ToString(), dc); _iswExcludedProducts = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name.
            /// </summary>
            public bool RentalQtyBreakdown { get { return _rentalQtyBreakdown; } set { if (value != _rentalQtyBreakdown) { SettingsHelper.SaveSetting("skiprentalqtybreakdown", value.ToString(), dc); _rentalQtyBreakdown = value; } } }

            /// <summary>
            /// This flag and the next one are independent. Each sends its own key.
            /// </summary>
            public bool RentalIncludeExcAsStart { get { return _rentalIncludeExcAsStart; } set { if (value != _rentalIncludeExcAsStart) { SettingsHelper.SaveSetting("skiprentalincludeexcasstart", value.ToString(), dc); _rentalIncludeExcAsStart = value; } } }

            public bool RentalIncludeWandLandServiceAsStart { get { return _rentalIncludeWandLandServiceAsStart; } set { if (value != _rentalIncludeWandLandServiceAsStart) { SettingsHelper.SaveSetting("skiprentalincludewandlandserviceasstart", value.ToString(), dc); _rentalIncludeWandLandServiceAsStart = value; } } }

            /// <summary>
            /// The outstanding-grid keys spell "oustanding" without the first t. The property names
            /// vary between spellings, so match keys by their exact text.
            /// </summary>
            public bool OustandinGridShowAddress { get { return _oustandinGridShowAddress; } set { if (value != _oustandinGridShowAddress) { SettingsHelper.SaveSetting("skipoustandinggridshowaddress", value.ToString(), dc); _oustandinGridShowAddress = value; } } }

            public bool OustandinGridShowPostcode { get { return _oustandinGridShowPostcode; } set { if (value != _oustandinGridShowPostcode) { SettingsHelper.SaveSetting("skipoustandinggridshowpostcode", value.ToString(), dc); _oustandinGridShowPostcode = value; } } }

            public bool OustandinGridShowWasteType { get { return _oustandinGridShowWasteType; } set { if (value != _oustandinGridShowWasteType) { SettingsHelper.SaveSetting("skipoustandinggridshowwastetype", value.ToString(), dc); _oustandinGridShowWasteType = value; } } }

            /// <summary>
            /// The property is spelled Outstanding, but the key keeps "skipoustanding".
            /// </summary>
            public bool OutstandingGridShowSupplier { get { return _outstandingGridShowSupplier; } set { if (value != _outstandingGridShowSupplier) { SettingsHelper.SaveSetting("skipoustandinggridshowsupplier", value.ToString(), dc); _outstandingGridShowSupplier = value; } } }

            /// <summary>
            /// The property is spelled Oustanding, but the backing field is
            /// _outstandingGridShowAccountCode, and the key ends in "acccode".
            /// </summary>
            public bool OustandingGridShowAccountCode { get { return _outstandingGridShowAccountCode; } set { if (value != _outstandingGridShowAccountCode) { SettingsHelper.SaveSetting("skipoustandinggridshowacccode", value.ToString(), dc); _outstandingGridShowAccountCode = value; } } }

            /// <summary>
            /// The int is sent as text with no bounds check here. If the field holds 100, assigning
            /// 0 sends "0" and stores 0.
            /// </summary>
            public int OutstandinGridMaxRecordCount { get { return _outstandinGridMaxRecordCount; } set { if (value != _outstandinGridMaxRecordCount) { SettingsHelper.SaveSetting("skipoustandinggridmaxrecordcount", value.ToString(), dc); _outstandinGridMaxRecordCount = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name.
            /// </summary>
            public bool ExcludeCtlrFromContacts { get { return _excludeCtlrFromContacts; } set { if (value != _excludeCtlrFromContacts) { SettingsHelper.SaveSetting("skipexcludectlrfromcontacts", value.ToString(), dc); _excludeCtlrFromContacts = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name. Assigning the current value
            /// makes no call.
            /// </summary>
            public bool AllowSameTipTicketNo { get { return _allowSameTipTicketNo; } set { if (value != _allowSameTipTicketNo) { SettingsHelper.SaveSetting("skipallowsametipticketno", value.ToString(), dc); _allowSameTipTicketNo = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name.
            /// </summary>
            public bool JobCreateRequireNewContactDetails { get { return _jobCreateRequireNewContactDetails; } set { if (value != _jobCreateRequireNewContactDetails) { SettingsHelper.SaveSetting("skipjobcreaterequirenewcontactdetails", value.ToString(), dc); _jobCreateRequireNewContactDetails = value; } } }

            /// <summary>
            /// The key reads "skiptimecollatedsetnullifempty", which does not match the property
            /// name's wording.
            /// </summary>
            public bool TimeCollatedSetEmpty { get { return _timeCollatedSetEmpty; } set { if (value != _timeCollatedSetEmpty) { SettingsHelper.SaveSetting("skiptimecollatedsetnullifempty", value.ToString(), dc); _timeCollatedSetEmpty = value; } } }

            /// <summary>
            /// The key reads "skipoustandingtotalincludetonnage", which differs from the property's
            /// word order.
            /// </summary>
            public bool OustandingAddTonnageForTotal { get { return _oustandingAddTonnageForTotal; } set { if (value != _oustandingAddTonnageForTotal) { SettingsHelper.SaveSetting("skipoustandingtotalincludetonnage", value.ToString(), dc); _oustandingAddTonnageForTotal = value; } } }

            /// <summary>
            /// This is a nullable decimal, so != is the lifted operator. Null compared with null is
            /// equal and makes no call. Null compared with 5 differs, so SaveSetting receives ""
            /// (the ToString of an empty nullable) and the field becomes null. A value such as 12.5
            /// is formatted with the current culture, so the text may be "12,5".
            /// </summary>
            public decimal? NoneRecycledWarnPercent { get { return _noneRecycledWarnPercent; } set { if (value != _noneRecycledWarnPercent) { SettingsHelper.SaveSetting("skipnonerecycledwarnpercent", value.ToString(), dc); _noneRecycledWarnPercent = value; } } }

            /// <summary>
            /// The key puts "enable" at the end: "skiptippingtaxcodeenable".
            /// </summary>
            public bool EnableTippingTaxCode { get { return _enableTippingTaxCode; } set { if (value != _enableTippingTaxCode) { SettingsHelper.SaveSetting("skiptippingtaxcodeenable", value.ToString(), dc); _enableTippingTaxCode = value; } } }

            /// <summary>
            /// The key reads "skiptippingautoretrievetippingcosts", which is not derived from the
            /// property name.
            /// </summary>
            public bool AutoCalculateTipCharge { get { return _autoCalculateTipCharge; } set { if (value != _autoCalculateTipCharge) { SettingsHelper.SaveSetting("skiptippingautoretrievetippingcosts", value.ToString(), dc); _autoCalculateTipCharge = value; } } }

            /// <summary>
            /// The key reads "skipmobiledatasyncsurchargegenerate", which is unrelated to the
            /// property's wording. Find it by key text, not by property name.
            /// </summary>
            public bool AutoCalculateSurcharge { get { return _autoCalculateSurcharge; } set { if (value != _autoCalculateSurcharge) { SettingsHelper.SaveSetting("skipmobiledatasyncsurchargegenerate", value.ToString(), dc); _autoCalculateSurcharge = value; } } }

            /// <summary>
            /// The key reads "skipupdatepricealloweditqtyoncharge", which reorders the property's
            /// words.
            /// </summary>
            public bool AllowEditQtyChargeUpdatePrice { get { return _allowEditQtyChargeUpdatePrice; } set { if (value != _allowEditQtyChargeUpdatePrice) { SettingsHelper.SaveSetting("skipupdatepricealloweditqtyoncharge", value.ToString(), dc); _allowEditQtyChargeUpdatePrice = value; } } }

            /// <summary>
            /// The key adds "skip" before the lowercased property name.
            /// </summary>
            public bool UseContainerGroupOnSurcharge { get { return _useContainerGroupOnSurcharge; } set { if (value != _useContainerGroupOnSurcharge) { SettingsHelper.SaveSetting("skipusecontainergrouponsurcharge", value.ToString(), dc); _useContainerGroupOnSurcharge = value; } } }

            /// <summary>
            /// The key reads "skipcleartonnagepriceonpricesearch", which is shorter than the
            /// property name.
            /// </summary>
            public bool ClearTonnagePriceInputOnPriceSearch { get { return _clearTonnagePriceInputOnPriceSearch; } set { if (value != _clearTonnagePriceInputOnPriceSearch) { SettingsHelper.SaveSetting("skipcleartonnagepriceonpricesearch", value.ToString(), dc); _clearTonnagePriceInputOnPriceSearch = value; } } }

            /// <summary>
            /// The backing field has two leading underscores, __requireTonnageChargeValue. Any edit
            /// must use that exact name.
            /// </summary>
            public bool RequireTonnageChargeValue { get { return __requireTonnageChargeValue; } set { if (value != __requireTonnageChargeValue) { SettingsHelper.SaveSetting("skiprequiretonnagechargevalue", value.ToString(), dc); __requireTonnageChargeValue = value; } } }

            /// <summary>
            /// The key begins "skipost" and then follows the property name.
            /// </summary>
            public bool RecalcJobValueForCashOnly { get { return _recalcJobValueForCashOnly; } set { if (value != _recalcJobValueForCashOnly) { SettingsHelper.SaveSetting("skipostrecalcjobvalueforcashonly", value.ToString(), dc); _recalcJobValueForCashOnly = value; } } }
        }
    }
}
