/*
 * Holds application settings in nested groups: weighbridge options, part-load pricing, non-ferrous
 * trading and text-message alerts. Each group keeps its current values in private fields whose
 * initializers are the defaults, and its properties return those fields directly without reading
 * the store. A setter that sees a new value passes a fixed key, the value's ToString text and dc
 * to SettingsHelper.SaveSetting, and only then updates the field. The weighbridge constructor
 * builds the part-load and load-analysis groups, so both exist as soon as a WeighbridgeObject
 * does. Nothing here reads stored values back into the fields.
 */
using System;
using System.Web;
using System.Data.Linq;
using FenbeNia;
using FenbeNia.Settings.Objects;

namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class WeighbridgeObject
        {
            /// <summary>
            /// Weighbridge settings group. The field initializers are the defaults a new object
            /// starts with. Every property setter follows one pattern: compare with the current
            /// field, write the new value as text to the settings store, then update the field. An
            /// unchanged value causes no write.
            /// </summary>
            private int _inputTemplate = 0;
            /// <summary>
            /// Both template settings start at 0. This code gives 0 no special meaning and does not
            /// check the range of either value.
            /// </summary>
            private int _printTicketTemplate = 0;
            /// <summary>
            /// Starts as an empty string rather than null, so comparisons and text conversion on
            /// this field do not hit a null reference.
            /// </summary>
            private string _ceMark = "";
            /// <summary>
            /// Pen width is a plain int with a default of 2. No initializer or check here limits it
            /// to a positive number.
            /// </summary>
            private int _signaturePenWidth = 2;
            /// <summary>
            /// The field name is used exactly as spelt here. It defaults to true, so confirmation
            /// starts switched on.
            /// </summary>
            private bool _confirmSignitureRequired = true;
            /// <summary>
            /// Day counts are plain ints: 10 days for tare file expiry and 7 for its email alert.
            /// These initializers do not tie the two values together or require the alert count to
            /// stay below the expiry count.
            /// </summary>
            private int _tareFileExpiryDays = 10;
            private int _tareFileExpiryEmailAlertDays = 7;
            /// <summary>
            /// The internal tare expiry count has its own default of 50 days. It is separate from
            /// the 10-day count above, so changing one leaves the other as it is.
            /// </summary>
            private int _internalTareFileExpiryDays = 50;
            private bool _setCurrentTimeForLastValidTare = false;
            /// <summary>
            /// Starts as null rather than 0, so "not set" stays distinct from an account id of 0.
            /// </summary>
            private int? _internalAccountId = null;
            /// <summary>
            /// Price and full-payment requirements both start false, so a new object enforces
            /// neither until they are switched on.
            /// </summary>
            private bool _priceRequired = false;
            private bool _cashTicketsCompleteRequireFullPayment = false;
            private bool _zoneMandatory = false;
            /// <summary>
            /// Outlet, carrier registration and haulier are the mandatory flags in this block that
            /// start true. Zone, consignment note, area, unit, container, material container and
            /// bay start false.
            /// </summary>
            private bool _outletMandatory = true;
            /// <summary>
            /// Starts true, so the prevent-zero-weight option is on for a new object.
            /// </summary>
            private bool _preventZeroWeightForWB = true;
            private bool _consignmentNoteMandatory = false;
            private bool _areaMandatory = false;
            private bool _carrierRegMandatory = true;
            private bool _haulierMandatory = true;
            /// <summary>
            /// Kept separate from _haulierMandatory, which defaults to true. This one defaults to
            /// false, so the two flags can hold different values.
            /// </summary>
            private bool _haulierMandatoryOnComplete = false;
            private bool _unitMandatory = false;
            /// <summary>
            /// The field name, with its capital C and spelling, is used as it stands. Rename it
            /// only together with every reference to it.
            /// </summary>
            private bool _ContainterMandatory = false;
            private bool _materialContainerMandatory = false;
            private bool _bayMandatory = false;
            /// <summary>
            /// The email recipient settings start as empty strings. Nothing here splits or checks
            /// their contents, so any list format is left to the code that reads them.
            /// </summary>
            private string _netWeightWarningEmailTo = "";
            private string _vehicleGreyListStoppedWarningEmailTo = "";
            private bool _vehicleGreyListEnable = false;
            /// <summary>
            /// The to-be-tested recipient, subject and body form a set of three text fields, all
            /// starting empty.
            /// </summary>
            private string _toBeTestedTo = "";
            private string _toBeTestedSubject = "";
            private string _toBeTestedBody = "";
            /// <summary>
            /// The weighbridge ticket email cc, subject and body fields use all-lowercase names.
            /// They start empty, like the to-be-tested set above.
            /// </summary>
            private string _weighbridgeticketemailcc = "";
            private string _weighbridgeticketsubject = "";
            private string _weighbridgeticketbody = "";
            /// <summary>
            /// The default zone, own zone, area and supplier are held as text, not as ids, and
            /// start empty.
            /// </summary>
            private string _defaultZone = "";
            private string _defaultOwnZone = "";
            private string _defaultArea = "";
            private string _defaultSupplier = "";
            private bool _showNewAccount = false;
            private bool _showNewAddress = false;
            /// <summary>
            /// Starts false, so material tickets are not completed automatically until this is
            /// switched on.
            /// </summary>
            private bool _autoCompleteMaterialTickets = false;
            /// <summary>
            /// This is a public field, not a property. Assigning it changes only this object and is
            /// never written to the settings store.
            /// </summary>
            public int _wasteanalysermode = 0;
            /// <summary>
            /// Starts false, the same default as the other choose-ticket flags below except
            /// _chooseTicketFetchOnLoad.
            /// </summary>
            private bool _chooseTicketDatesToday = false;
            /// <summary>
            /// Starts as null rather than 0, so "not set" stays distinct from any id value.
            /// </summary>
            private int? _defaultCashAccountId = null;
            /// <summary>
            /// An int rather than a bool, so it can hold more than two states. It starts at 0, and
            /// this code gives 0 no meaning.
            /// </summary>
            private int _printCashValues = 0;
            private string _materialJobCreateActivity = "";
            private bool _wbAccessToVehicleTareFiles = false;
            private bool _wbWeighbridgeUserAccessToVehicleTareFiles = false;
            /// <summary>
            /// The search option, search focus and loading-list order settings are ints starting at
            /// 0. No code here maps them to named values.
            /// </summary>
            private int _wbSearchAddressOption = 0;
            private int _wbJobViaOrderSearchFocus = 0;
            private int _loadingListDefaultOrderBy = 0;
            private bool _wbAccountCustOrdernoRequired = false;
            private bool _wbContactInfoRequired = false;
            private bool _wbUsesReportService = false;
            private bool _wbWeighbridgePrintCarrierReg = false;
            private bool _wbUseOnlyWeighbridgeTicket = false;
            private bool _wbUseWBTicketSignatures = false;
            /// <summary>
            /// These two settings are free text that starts empty. Nothing here parses them, so
            /// their format is left to the code that reads them.
            /// </summary>
            private string _wbHaulierRefRequiredForActivity = "";
            private string _wbPreventHaulier = "";
            private bool _wbPopJobByOrder = false;
            private bool _wbVehicleCreateAutoAssign = false;
            /// <summary>
            /// The new-vehicle defaults for driver and supplier are text that starts empty.
            /// _wbNewVehicleDefaultActivityType below follows the same pattern.
            /// </summary>
            private string _wbNewVehicleDefaultDriver = "";
            private string _wbNewVehicleDefaultSupplier = "";
            private string _wbDefaultContainerCode = "";
            /// <summary>
            /// Unlike _wbDefaultContainerCode above, which starts empty, this material container
            /// code starts with a non-empty default.
            /// </summary>
            private string _wbDefaultMaterialContainerCode = "FC";
            /// <summary>
            /// The M suffix makes these decimal literals, so 4.2 is held exactly rather than as the
            /// nearest double.
            /// </summary>
            private decimal _wbTicketLineHeight = 4.2M;
            /// <summary>
            /// Ticket layout sizes are decimals: 195 for the text area width and 150 for its
            /// height. No unit is stated in this code.
            /// </summary>
            private decimal _wbTicketTextAreaWidth = 195M;
            private decimal _wbTicketTextAreaHeight = 150M;
            /// <summary>
            /// The font size is held as text with its unit attached, "10pt", not as a number. Code
            /// that reads it receives the whole string.
            /// </summary>
            private string _wbTicketFontSize = "10pt";
            /// <summary>
            /// The print flags in this block all start false. Printing on complete, multi-load
            /// suppression and value hiding therefore begin switched off.
            /// </summary>
            private bool _useVbScriptPrint = false;
            private bool _printOnComplete = false;
            /// <summary>
            /// The multi-ticket and single-ticket options both start false. These initializers do
            /// not stop both from being set to true at once.
            /// </summary>
            private bool _multiItemMultiTicket = false;
            private bool _multiItemSingleTicket = false;
            private bool _doNotPrintMultiLoad = false;
            private bool _transReportHideValues = false;
            private string _wbNewVehicleDefaultActivityType = "";
            private bool _wbNameFieldRequired = true;
            private bool _wbLine1FieldRequired = false;
            private bool _wbLine2FieldRequired = false;
            private bool _wbLine3FieldRequired = false;
            /// <summary>
            /// Held as text, not as a bool, and starts empty. Nothing here parses it.
            /// </summary>
            private string _wbLn2and3ReqOnlyForOutlet = "";
            /// <summary>
            /// The five toolbar button flags all start true, so a new object shows every one of
            /// these buttons.
            /// </summary>
            private bool _showOwnButton = true;
            private bool _showAddHocButton = true;
            private bool _showNewJobViaOrderButton = true;
            private bool _showNewJobViaRMCOrderButton = true;
            private bool _showNewJobViaTemplateButton = true;
            private bool _weighbridgeApplyTaxToExternal = false;
            private bool _lockCustomerOrderNo = true;
            private bool _allowFullPaymentsSearch = false;
            private bool _hideNoneOutstandingItems = false;
            /// <summary>
            /// The maximum load quantity starts at 0. This code gives 0 no special meaning and does
            /// not check the value.
            /// </summary>
            private int _maxLoadQty = 0;
            private bool _cashAccountRequirePrice = false;
            private bool _accountRequirePrice = false;
            private bool _disableExistingTicketWasteTypeChange = false;
            /// <summary>
            /// The three outlet batch ticket number flags all start false. Nothing here links them,
            /// so any one can be set without the others.
            /// </summary>
            private bool _useOutletBatchTicketNo = false;
            private bool _assignOutletBatchTicketNoSave = false;
            private bool _batchTicketNoAllowOverrideSave = false;
            /// <summary>
            /// Five separate required flags, one for each external reference. Each is independent
            /// and starts false.
            /// </summary>
            private bool _weighbridgeExternalRef1Required = false;
            private bool _weighbridgeExternalRef2Required = false;
            private bool _weighbridgeExternalRef3Required = false;
            private bool _weighbridgeExternalRef4Required = false;
            private bool _weighbridgeExternalRef5Required = false;
            /// <summary>
            /// The warn and stop options for exceeded gross weight are separate flags, both false
            /// by default. These initializers do not make them exclusive.
            /// </summary>
            private bool _warnGrossWeightExceeded = false;
            private bool _stopGrossWeightExceeded = false;
            private bool _useTicketNoForBlankHaulierRef = false;
            private bool _warnIfQtyGreaterThanMaterialJobOrdered = false;
            private bool _ShowPayOutBtns = false;
            private bool _hideJobPriceValues = false;
            private bool _enablePriceFields = false;
            private bool _chooseTicketsAcrossAllLocations = false;
            private bool _allowStockControlAccess = false;
            private bool _restrictOwnTicketsToSearch = false;
            /// <summary>
            /// The field name is used as spelt. These two external vehicle tare flags start false.
            /// </summary>
            private bool _externalAllwaysTareVehicle = false;
            private bool _externalInternalVehicleDontTare = false;
            /// <summary>
            /// Starts true, while the neighbouring _forceAreaFocus starts false.
            /// </summary>
            private bool _forceHaulierRefFocus = true;
            private bool _forceAreaFocus = false;
            private bool _showRequestedQty = false;
            private bool _alwaysRequireTare = false;
            /// <summary>
            /// Starts true, so a quantity is required on non-weight tickets unless this is switched
            /// off.
            /// </summary>
            private bool _requireQtyOnNoneWeightTickets = true;
            private bool _dontSaveTare = false;
            private bool _hideJobFromOwnVehicle = false;
            /// <summary>
            /// Waste generation in the transaction starts true and recycling generation starts
            /// false, so a new object begins with only one of the two on.
            /// </summary>
            private bool _generateMaterialWasteInTransaction = true;
            private bool _generateMaterialRecyclingInTransaction = false;
            private bool _notesAreShortNotes = false;
            private bool _useItemCustOrderNoForJobsFromOrder = false;
            private bool _templatePopVehicle = false;
            private bool _orderPopVehicle = false;
            private bool _recyclingInKeepMaterialNo = false;
            private bool _outletWasteInKeepMaterialNo = false;
            /// <summary>
            /// The three on-print behaviours all start false. These initializers do not make them
            /// exclusive.
            /// </summary>
            private bool _onPrintAllwaysReturnToHomepage = false;
            private bool _onPrintStayOnTicket = false;
            private bool _onPrintViewTicket = false;
            /// <summary>
            /// Starts true, so the scheduled option is ticked by default for own vehicles.
            /// </summary>
            private bool _ownVehicleScheduledTicked = true;
            private bool _useVehicleTypeLoadSizeAsNet = false;
            private bool _showPaymentDialogueOnAllCashMaterialJobs = false;
            private bool _enableWasteInPopConfirmation = false;
            private bool _getPaymentDetailsViaTransaction = false;
            /// <summary>
            /// The requested and completed quantity columns start shown, while the driver and
            /// short-notes options start hidden.
            /// </summary>
            private bool _wbShowOSGrpRequestedQty = true;
            private bool _wbShowOSGrpCompletedQty = true;
            private bool _wbShowDriver = false;
            private bool _showMaterialPrintOrderLink = false;
            private bool _showMaterialQuickOrder = false;
            private bool _wbShowOSGrpShortNotes = false;
            private bool _showVehicleMaxWeight = false;
            private bool _showWeightInsteadOfLoadOnDashBoard = false;
            private bool _saveBankDetailsOnComplete = false;
            private bool _paymentOutBankReadOnly = false;
            private bool _enableManualWeightEmail = false;
            /// <summary>
            /// The manual weight email list is text that starts empty. The enable flag above is a
            /// separate bool, also false by default.
            /// </summary>
            private string _manualWeightEmails = "";
            private bool _useWeighbridgeZoneOnTransaction = false;
            private bool _useWeighbridgeAreaOnTransaction = false;
            /// <summary>
            /// The true defaults in this block are fetch on load, time on site for non-ferrous
            /// products and pre-filled non-KG quantity. Each has a property below whose setter
            /// writes on the first change from that default.
            /// </summary>
            private bool _chooseTicketFetchOnLoad = true;
            private bool _useTimeOnSiteForNonFerrousProducts = true;
            private bool _preFillQtyNoneKG = true;
            private bool _syncWeighbridgeItemsWithMaterialItems = false;
            private bool _wasteCarrierNoExpiryAlert = false;
            /// <summary>
            /// Unlike the int day counts above, this day count is text and starts empty.
            /// </summary>
            private string _wasteCarrierNoExpiryAlertDays = "";
            /// <summary>
            /// Starts true. Its property saves under a key that differs from the field name.
            /// </summary>
            private bool _autoCreateTradeDisposal = true;
            private bool _refreshTareOnVehicleChange = false;
            private bool _useProductWeightOnUnWeighed = false;
            /// <summary>
            /// Convert.ToString(0) gives "0". This setting therefore starts as the text "0" and is
            /// compared and saved as a string, not as a number.
            /// </summary>
            private string _onSiteTicketsOrdering = Convert.ToString(0);
            private bool _addJobNotesToInput = false;
            /// <summary>
            /// Starts true. Its property saves under a shortened key, as shown in the setter below.
            /// </summary>
            private bool _limitWeightInputsToFiveChr = true;
            private bool _retainSwitchedLocation = false;
            private bool _addressNotesPullWhenAddHoc = false;
            private bool _manualVehicleClearDriver = false;
            private bool _appendPrivateNotesToJobs = false;
            private bool _wEIAddressesOnly = false;
            private bool _allowAnalysisForNonKGItems = false;
            private bool _chooseTicketAutoFillQtyWithRemaining = false;
            private bool _applyHaulageCostToExternalJobs = false;
            private bool _stopIfOutletEWCWrong = false;
            private bool _useWBProdViaOutletForNewItems = false;
            private bool _allowMaterialAddItems = false;
            /// <summary>
            /// Among the three add-items options, material starts false while external and skip
            /// start true.
            /// </summary>
            private bool _allowExternalAddItems = true;
            private bool _allowSkipAddItems = true;
            private bool _showAndUseWeighbridgeSicCode = false;
            private bool _chooseTicketAllowWithSupplier = false;
            /// <summary>
            /// Both start true, so using the price customer order number and allowing corresponding
            /// material item deletion begin switched on.
            /// </summary>
            private bool _usePriceCustOrderNo = true;
            private bool _allowCorrespondingMaterialItemDeletion = true;
            /// <summary>
            /// The five external reference names start as empty strings. Their properties save
            /// under keys with the "weighbridge" prefix.
            /// </summary>
            private string _extRef1Name = "";
            private string _extRef2Name = "";
            private string _extRef3Name = "";
            private string _extRef4Name = "";
            private string _extRef5Name = "";
            private bool _hideServiceJobs = false;
            /// <summary>
            /// This field has no leading underscore, unlike its neighbours. The ShowDateOverride
            /// property reads and writes it by this name.
            /// </summary>
            private bool showDateOverride = false;
            private bool _templateShowContainer = false;
            /// <summary>
            /// Of the three template display flags, only last-used starts true.
            /// </summary>
            private bool _templateShowLastUsed = true;
            private bool _templateShowSiteNameInsteadOfLine1 = false;
            /// <summary>
            /// The on-site export folder and outlets are text fields that start empty. Their
            /// setters store them without parsing.
            /// </summary>
            private string _onSiteExportFileOutputFolder = "";
            private string _onSiteExportFileOutlets = "";
            /// <summary>
            /// The constructor runs after field initializers and replaces this instance, so the
            /// object created here is discarded.
            /// </summary>
            private LoadAnalysisObject _loadAnalysis = new LoadAnalysisObject();
            /// <summary>
            /// Creates the nested part-load and load-analysis groups so callers can reach them
            /// without a null check. The load-analysis object from the field initializer is
            /// replaced here.
            /// </summary>
            public WeighbridgeObject()
            {
                // The part-load group is created here rather than by an initializer. A new
                // WeighbridgeObject therefore always has one before any caller can reach it.
                _partLoad = new PartLoadObject();
                _loadAnalysis = new LoadAnalysisObject();
            }
            /// <summary>
            /// Worked example of the setter pattern used throughout this file. With the field
            /// false, assigning true writes "True" (bool.ToString) under
            /// "wbuseweighbridgeareaontransaction" and then sets the field. Assigning true a second
            /// time writes nothing.
            /// </summary>
            public bool UseWeighbridgeAreaOnTransaction
            {
                // The getter returns the in-memory field only. It shows the initializer default or
                // the last value assigned on this object, not anything written to the store by
                // other code.
                get { return _useWeighbridgeAreaOnTransaction; }
                set
                {
                    // The comparison is with the in-memory field, not with the store. If the
                    // stored value was changed elsewhere, assigning the value this object already
                    // holds writes nothing and leaves the store as it is.
                    if (value != _useWeighbridgeAreaOnTransaction)
                    {
                        // The save happens before the field is updated. If SaveSetting throws, the
                        // field keeps its old value, so the object never reports a value the store
                        // did not accept.
                        SettingsHelper.SaveSetting("wbuseweighbridgeareaontransaction",
                                                   value.ToString(),
                                                   dc);
                        _useWeighbridgeAreaOnTransaction = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to true. On a new object, assigning false writes "False" under
            /// "wbchooseticketfetchonload" and then clears the field. Assigning true afterwards
            /// writes "True".
            /// </summary>
            public bool ChooseTicketFetchOnLoad
            {
                get { return _chooseTicketFetchOnLoad; }
                set
                {
                    if (value != _chooseTicketFetchOnLoad)
                    {
                        // The key is the property name in lowercase with the "wb" prefix. Most
                        // keys in this group follow that form, and the comments below note where
                        // one does not.
                        SettingsHelper.SaveSetting("wbchooseticketfetchonload",
                                                   value.ToString(),
                                                   dc);
                        _chooseTicketFetchOnLoad = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to true, so the first assignment that writes anything on a new object is
            /// false.
            /// </summary>
            public bool UseTimeOnSiteForNonFerrousProducts
            {
                get { return _useTimeOnSiteForNonFerrousProducts; }
                set
                {
                    if (value != _useTimeOnSiteForNonFerrousProducts)
                    {
                        SettingsHelper.SaveSetting("wbusetimeonsitefornonferrousproducts",
                                                   value.ToString(),
                                                   dc);
                        _useTimeOnSiteForNonFerrousProducts = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to true. Assigning true to a new object writes nothing.
            /// </summary>
            public bool PreFillQtyNoneKG
            {
                get { return _preFillQtyNoneKG; }
                set
                {
                    if (value != _preFillQtyNoneKG)
                    {
                        // The key says "notkg" while the property says NoneKG. The key string, not
                        // the property name, decides which stored entry is written.
                        SettingsHelper.SaveSetting("wbprefillqtynotkg",
                                                   value.ToString(),
                                                   dc);
                        _preFillQtyNoneKG = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. The first assignment of true writes "True" under the key below.
            /// </summary>
            public bool SyncWeighbridgeItemsWithMaterialItems
            {
                get { return _syncWeighbridgeItemsWithMaterialItems; }
                set
                {
                    if (value != _syncWeighbridgeItemsWithMaterialItems)
                    {
                        SettingsHelper.SaveSetting("wbsyncweighbridgeitemswithmaterialitems",
                                                   value.ToString(),
                                                   dc);
                        _syncWeighbridgeItemsWithMaterialItems = value;
                    }
                }
            }
            /// <summary>
            /// This flag and WasteCarrierNoExpiryAlertDays are saved under separate keys. Changing
            /// one does not write the other.
            /// </summary>
            public bool WasteCarrierNoExpiryAlert
            {
                get { return _wasteCarrierNoExpiryAlert; }
                set
                {
                    if (value != _wasteCarrierNoExpiryAlert)
                    {
                        SettingsHelper.SaveSetting("wbwastecarriernoexpiryalert",
                                                   value.ToString(),
                                                   dc);
                        _wasteCarrierNoExpiryAlert = value;
                    }
                }
            }
            /// <summary>
            /// The day count is held as text. This setter neither parses it nor checks its range,
            /// so "", "abc" or "-5" are saved exactly as given.
            /// </summary>
            public string WasteCarrierNoExpiryAlertDays
            {
                get { return _wasteCarrierNoExpiryAlertDays; }
                set
                {
                    // If the value is null, it passes this check against "" and then
                    // value.ToString() throws NullReferenceException. Neither the store nor the
                    // field changes. Every string setter in this file behaves this way.
                    if (value != _wasteCarrierNoExpiryAlertDays)
                    {
                        // A string's ToString returns the same text, so the value is stored
                        // exactly as assigned, including surrounding spaces.
                        SettingsHelper.SaveSetting("wbwastecarriernoexpiryalertdays",
                                                   value.ToString(),
                                                   dc);
                        _wasteCarrierNoExpiryAlertDays = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to true, so assigning false is the first change on a new object that writes
            /// anything.
            /// </summary>
            public bool AutoCreateTradeDisposal
            {
                get { return _autoCreateTradeDisposal; }
                set
                {
                    if (value != _autoCreateTradeDisposal)
                    {
                        // The key carries an extra "entry" that the property name lacks. Keep it
                        // as written.
                        SettingsHelper.SaveSetting("wbautocreatetradedisposalentry",
                                                   value.ToString(),
                                                   dc);
                        _autoCreateTradeDisposal = value;
                    }
                }
            }
            /// <summary>
            /// Follows the same compare, save, then assign pattern, with the key matching the
            /// lowercase property name.
            /// </summary>
            public bool RefreshTareOnVehicleChange
            {
                get { return _refreshTareOnVehicleChange; }
                set
                {
                    if (value != _refreshTareOnVehicleChange)
                    {
                        SettingsHelper.SaveSetting("wbrefreshtareonvehiclechange",
                                                   value.ToString(),
                                                   dc);
                        _refreshTareOnVehicleChange = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Like every setter in this group, it writes only when the new
            /// value differs from the field.
            /// </summary>
            public bool UseProductWeightOnUnWeighed
            {
                get { return _useProductWeightOnUnWeighed; }
                set
                {
                    if (value != _useProductWeightOnUnWeighed)
                    {
                        SettingsHelper.SaveSetting("wbuseproductweightonunweighed",
                                                   value.ToString(),
                                                   dc);
                        _useProductWeightOnUnWeighed = value;
                    }
                }
            }
            /// <summary>
            /// The setting is a string. Assigning "0" to a fresh object counts as no change and
            /// writes nothing, because the default is already "0".
            /// </summary>
            public string OnSiteTicketsOrdering
            {
                get { return _onSiteTicketsOrdering; }
                set
                {
                    if (value != _onSiteTicketsOrdering)
                    {
                        // The text is stored as given. A value such as " 0" differs from "0" under
                        // ordinal comparison and is therefore saved.
                        SettingsHelper.SaveSetting("wbonsiteticketsordering",
                                                   value.ToString(),
                                                   dc);
                        _onSiteTicketsOrdering = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Its key differs from the property name, as noted in the setter.
            /// </summary>
            public bool AddJobNotesToInput
            {
                get { return _addJobNotesToInput; }
                set
                {
                    if (value != _addJobNotesToInput)
                    {
                        // The key ends in "inputfield", unlike the property name. Keep it as
                        // written.
                        SettingsHelper.SaveSetting("wbaddjobnotestoinputfield",
                                                   value.ToString(),
                                                   dc);
                        _addJobNotesToInput = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to true. Assigning false on a new object writes "False" under the shortened
            /// key below.
            /// </summary>
            public bool LimitWeightInputsToFiveChr
            {
                get { return _limitWeightInputsToFiveChr; }
                set
                {
                    if (value != _limitWeightInputsToFiveChr)
                    {
                        // The key is shortened to "5chrs" and does not mention weight. Keep it as
                        // written.
                        SettingsHelper.SaveSetting("wblimitinputto5chrs",
                                                   value.ToString(),
                                                   dc);
                        _limitWeightInputsToFiveChr = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false and is written only when the assigned value differs from the
            /// field.
            /// </summary>
            public bool RetainSwitchedLocation
            {
                get { return _retainSwitchedLocation; }
                set
                {
                    if (value != _retainSwitchedLocation)
                    {
                        SettingsHelper.SaveSetting("wbretainswitchedlocation",
                                                   value.ToString(),
                                                   dc);
                        _retainSwitchedLocation = value;
                    }
                }
            }
            /// <summary>
            /// Follows the compare, save, then assign pattern under a key that matches the
            /// lowercase property name.
            /// </summary>
            public bool AddressNotesPullWhenAddHoc
            {
                get { return _addressNotesPullWhenAddHoc; }
                set
                {
                    if (value != _addressNotesPullWhenAddHoc)
                    {
                        SettingsHelper.SaveSetting("wbaddressnotespullwhenaddhoc",
                                                   value.ToString(),
                                                   dc);
                        _addressNotesPullWhenAddHoc = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Assigning the same value twice writes to the store only once.
            /// </summary>
            public bool ManualVehicleClearDriver
            {
                get { return _manualVehicleClearDriver; }
                set
                {
                    if (value != _manualVehicleClearDriver)
                    {
                        SettingsHelper.SaveSetting("wbmanualvehiclecleardriver",
                                                   value.ToString(),
                                                   dc);
                        _manualVehicleClearDriver = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Assigning true writes "True" under the key below.
            /// </summary>
            public bool AppendPrivateNotesToJobs
            {
                get { return _appendPrivateNotesToJobs; }
                set
                {
                    if (value != _appendPrivateNotesToJobs)
                    {
                        SettingsHelper.SaveSetting("wbappendprivatenotestojobs",
                                                   value.ToString(),
                                                   dc);
                        _appendPrivateNotesToJobs = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Look up the key in the setter rather than deriving it from the
            /// property name.
            /// </summary>
            public bool WEIAddressesOnly
            {
                get { return _wEIAddressesOnly; }
                set
                {
                    if (value != _wEIAddressesOnly)
                    {
                        // The key is spelt differently from the property name. Keep it as written,
                        // or new writes will go to a different entry from the stored ones.
                        SettingsHelper.SaveSetting("wbweiadressesonly",
                                                   value.ToString(),
                                                   dc);
                        _wEIAddressesOnly = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Its key spelling differs from the property, as noted in the
            /// setter.
            /// </summary>
            public bool AllowAnalysisForNonKGItems
            {
                get { return _allowAnalysisForNonKGItems; }
                set
                {
                    if (value != _allowAnalysisForNonKGItems)
                    {
                        // The key is spelt differently from the property name. Keep it as written,
                        // or new writes will go to a different entry from the stored ones.
                        SettingsHelper.SaveSetting("wballowanalysisfornonkgittems",
                                                   value.ToString(),
                                                   dc);
                        _allowAnalysisForNonKGItems = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. The first assignment of true writes "True".
            /// </summary>
            public bool ChooseTicketAutoFillQtyWithRemaining
            {
                get { return _chooseTicketAutoFillQtyWithRemaining; }
                set
                {
                    if (value != _chooseTicketAutoFillQtyWithRemaining)
                    {
                        SettingsHelper.SaveSetting("wbchooseticketautofillqtywithremaining",
                                                   value.ToString(),
                                                   dc);
                        _chooseTicketAutoFillQtyWithRemaining = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Writes happen only on a change from the in-memory field.
            /// </summary>
            public bool ApplyHaulageCostToExternalJobs
            {
                get { return _applyHaulageCostToExternalJobs; }
                set
                {
                    if (value != _applyHaulageCostToExternalJobs)
                    {
                        SettingsHelper.SaveSetting("wbapplyhaulagecosttoexternaljobs",
                                                   value.ToString(),
                                                   dc);
                        _applyHaulageCostToExternalJobs = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Assigning true writes "True" under the key below.
            /// </summary>
            public bool StopIfOutletEWCWrong
            {
                get { return _stopIfOutletEWCWrong; }
                set
                {
                    if (value != _stopIfOutletEWCWrong)
                    {
                        SettingsHelper.SaveSetting("wbstopifoutletewcwrong",
                                                   value.ToString(),
                                                   dc);
                        _stopIfOutletEWCWrong = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Its key lacks the "wb" prefix, so a search for "wb" keys will not
            /// find it.
            /// </summary>
            public bool UseWBProdViaOutletForNewItems
            {
                get { return _useWBProdViaOutletForNewItems; }
                set
                {
                    if (value != _useWBProdViaOutletForNewItems)
                    {
                        // This key has no "wb" prefix, unlike its neighbours. Keep the text as
                        // written, because existing values are stored under this exact key.
                        SettingsHelper.SaveSetting("usewbprodviaoutletfornewitems",
                                                   value.ToString(),
                                                   dc);
                        _useWBProdViaOutletForNewItems = value;
                    }
                }
            }
            /// <summary>
            /// The three add-items properties share one pattern. A new object has material off and
            /// external and skip on, so only assigning true to material, or false to the other two,
            /// writes anything.
            /// </summary>
            public bool AllowMaterialAddItems
            {
                get { return _allowMaterialAddItems; }
                set
                {
                    if (value != _allowMaterialAddItems)
                    {
                        SettingsHelper.SaveSetting("wballowmaterialadditems",
                                                   value.ToString(),
                                                   dc);
                        _allowMaterialAddItems = value;
                    }
                }
            }
            public bool AllowExternalAddItems
            {
                get { return _allowExternalAddItems; }
                set
                {
                    if (value != _allowExternalAddItems)
                    {
                        SettingsHelper.SaveSetting("wballowexternaladditems",
                                                   value.ToString(),
                                                   dc);
                        _allowExternalAddItems = value;
                    }
                }
            }
            public bool AllowSkipAddItems
            {
                get { return _allowSkipAddItems; }
                set
                {
                    if (value != _allowSkipAddItems)
                    {
                        SettingsHelper.SaveSetting("wballowskipadditems",
                                                   value.ToString(),
                                                   dc);
                        _allowSkipAddItems = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Writes only on change, under the key below.
            /// </summary>
            public bool ShowAndUseWeighbridgeSicCode
            {
                get { return _showAndUseWeighbridgeSicCode; }
                set
                {
                    if (value != _showAndUseWeighbridgeSicCode)
                    {
                        SettingsHelper.SaveSetting("wbshowanduseweighbridgesiccode",
                                                   value.ToString(),
                                                   dc);
                        _showAndUseWeighbridgeSicCode = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. The first assignment of true writes "True".
            /// </summary>
            public bool ChooseTicketAllowWithSupplier
            {
                get { return _chooseTicketAllowWithSupplier; }
                set
                {
                    if (value != _chooseTicketAllowWithSupplier)
                    {
                        SettingsHelper.SaveSetting("wbchooseticketallowwithsupplier",
                                                   value.ToString(),
                                                   dc);
                        _chooseTicketAllowWithSupplier = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to true. Assigning true to a new object writes nothing.
            /// </summary>
            public bool UsePriceCustOrderNo
            {
                get { return _usePriceCustOrderNo; }
                set
                {
                    if (value != _usePriceCustOrderNo)
                    {
                        SettingsHelper.SaveSetting("wbusepricecustorderno",
                                                   value.ToString(),
                                                   dc);
                        _usePriceCustOrderNo = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to true. Assigning false writes "False" under the key below.
            /// </summary>
            public bool AllowCorrespondingMaterialItemDeletion
            {
                get { return _allowCorrespondingMaterialItemDeletion; }
                set
                {
                    if (value != _allowCorrespondingMaterialItemDeletion)
                    {
                        SettingsHelper.SaveSetting("wballowcorrespondingmaterialitemdeletion",
                                                   value.ToString(),
                                                   dc);
                        _allowCorrespondingMaterialItemDeletion = value;
                    }
                }
            }
            /// <summary>
            /// ExtRef1Name to ExtRef5Name are identical apart from their field and the digit in
            /// their key. A change made to one usually needs making to all five.
            /// </summary>
            public string ExtRef1Name
            {
                get { return _extRef1Name; }
                set
                {
                    // String != is an ordinal, case-sensitive comparison. Changing only the letter
                    // case or adding a space counts as a change and is saved.
                    if (value != _extRef1Name)
                    {
                        // All five external reference names use the "weighbridge" key prefix
                        // rather than "wb". Values already stored sit under exactly these keys, so
                        // renaming one writes to a new entry.
                        SettingsHelper.SaveSetting("weighbridgeextref1name",
                                                  value.ToString(),
                                                  dc);
                        _extRef1Name = value;
                    }
                }
            }
            /// <summary>
            /// Behaves the same as ExtRef1Name and saves under "weighbridgeextref2name".
            /// </summary>
            public string ExtRef2Name
            {
                get { return _extRef2Name; }
                set
                {
                    if (value != _extRef2Name)
                    {
                        SettingsHelper.SaveSetting("weighbridgeextref2name",
                                                  value.ToString(),
                                                  dc);
                        _extRef2Name = value;
                    }
                }
            }
            /// <summary>
            /// Behaves the same as ExtRef1Name and saves under "weighbridgeextref3name".
            /// </summary>
            public string ExtRef3Name
            {
                get { return _extRef3Name; }
                set
                {
                    if (value != _extRef3Name)
                    {
                        SettingsHelper.SaveSetting("weighbridgeextref3name",
                                                  value.ToString(),
                                                  dc);
                        _extRef3Name = value;
                    }
                }
            }
            /// <summary>
            /// Behaves the same as ExtRef1Name and saves under "weighbridgeextref4name".
            /// </summary>
            public string ExtRef4Name
            {
                get { return _extRef4Name; }
                set
                {
                    if (value != _extRef4Name)
                    {
                        SettingsHelper.SaveSetting("weighbridgeextref4name",
                                                  value.ToString(),
                                                  dc);
                        _extRef4Name = value;
                    }
                }
            }
            /// <summary>
            /// Behaves the same as ExtRef1Name and saves under "weighbridgeextref5name".
            /// </summary>
            public string ExtRef5Name
            {
                get { return _extRef5Name; }
                set
                {
                    if (value != _extRef5Name)
                    {
                        SettingsHelper.SaveSetting("weighbridgeextref5name",
                                                  value.ToString(),
                                                  dc);
                        _extRef5Name = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Assigning true writes "True" under "wbhideservicejobs".
            /// </summary>
            public bool HideServiceJobs
            {
                get { return _hideServiceJobs; }
                set
                {
                    if (value != _hideServiceJobs)
                    {
                        SettingsHelper.SaveSetting("wbhideservicejobs",
                                                   value.ToString(),
                                                   dc);
                        _hideServiceJobs = value;
                    }
                }

            }
            /// <summary>
            /// The backing field is showDateOverride, with no underscore. The getter and setter
            /// both use that name.
            /// </summary>
            public bool ShowDateOverride
            {
                get
                {
                    return (showDateOverride);
                }
                set
                {
                    if (value != showDateOverride)
                    {
                        // The arguments match every other setter: the key, the bool's text ("True"
                        // or "False") and dc.
                        SettingsHelper.SaveSetting("wbshowdateoverride",
                        value.ToString(), dc);
                        showDateOverride = value;
                    }
                }
            }
            /// <summary>
            /// The three template display properties share one pattern. Only TemplateShowLastUsed
            /// starts true, so for it the first change that writes anything is false.
            /// </summary>
            public bool TemplateShowContainer
            {
                get { return _templateShowContainer; }
                set
                {
                    if (value != _templateShowContainer)
                    {
                        SettingsHelper.SaveSetting("wbtemplateshowcontainer",
                                                   value.ToString(),
                                                   dc);
                        _templateShowContainer = value;
                    }
                }
            }
            public bool TemplateShowLastUsed
            {
                get { return _templateShowLastUsed; }
                set
                {
                    if (value != _templateShowLastUsed)
                    {
                        SettingsHelper.SaveSetting("wbtemplateshowlastused",
                                                   value.ToString(),
                                                   dc);
                        _templateShowLastUsed = value;
                    }
                }
            }
            public bool TemplateShowSiteNameInsteadOfLine1
            {
                get { return _templateShowSiteNameInsteadOfLine1; }
                set
                {
                    if (value != _templateShowSiteNameInsteadOfLine1)
                    {
                        SettingsHelper.SaveSetting("wbtemplateshowsitenameinsteadofline1",
                                                   value.ToString(),
                                                   dc);
                        _templateShowSiteNameInsteadOfLine1 = value;
                    }
                }
            }
            /// <summary>
            /// The folder is stored as text only. Nothing here checks that it exists or can be
            /// written to.
            /// </summary>
            public string OnSiteExportFileOutputFolder
            {
                get { return _onSiteExportFileOutputFolder; }
                set
                {
                    if (value != _onSiteExportFileOutputFolder)
                    {
                        SettingsHelper.SaveSetting("wbonsiteexportfileoutputfolder",
                                                  value.ToString(),
                                                  dc);
                        _onSiteExportFileOutputFolder = value;
                    }
                }
            }
            /// <summary>
            /// The outlets setting is one text value. Nothing here splits or checks it, so any list
            /// format is up to the code that reads it.
            /// </summary>
            public string OnSiteExportFileOutlets
            {
                get { return _onSiteExportFileOutlets; }
                set
                {
                    if (value != _onSiteExportFileOutlets)
                    {
                        SettingsHelper.SaveSetting("wbonsiteexportfileoutlets",
                                                  value.ToString(),
                                                  dc);
                        _onSiteExportFileOutlets = value;
                    }
                }
            }
        }
        /// <summary>
        /// Part-load pricing and printing settings, created by the WeighbridgeObject constructor.
        /// The setters use the same compare, save, then assign pattern, so repeated identical
        /// assignments write nothing.
        /// </summary>
        public partial class PartLoadObject
        {
            /// <summary>
            /// The constructor is empty, so the field initializers below are the only defaults a
            /// new PartLoadObject has.
            /// </summary>
            public PartLoadObject()
            { }
            private bool _allowPartLoadPriceLookup = false;
            private bool _allowPartLoadPriceLookupByAccountAddress = false;
            private bool _doNotPrintPartLoad = false;
            private bool _hidePartLoadForExternalVehicles = false;
            /// <summary>
            /// This is the only part-load flag whose default is true.
            /// </summary>
            private bool _hidePartLoadForMatOrderClientsProvidingHaulage = true;
            private bool _useZoneRatePriceLookup = false;
            /// <summary>
            /// Defaults to false. Its key contains "from", which the property name does not.
            /// </summary>
            public bool AllowPartLoadPriceLookup
            {
                get { return _allowPartLoadPriceLookup; }
                set
                {
                    if (value != _allowPartLoadPriceLookup)
                    {
                        SettingsHelper.SaveSetting("wballowpartloadfrompricelookup",
                                                   value.ToString(),
                                                   dc);
                        _allowPartLoadPriceLookup = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Its key has a capital letter, and any comparison of keys by the
            /// store may depend on that case.
            /// </summary>
            public bool AllowPartLoadPriceLookupByAccountAddress
            {
                get { return _allowPartLoadPriceLookupByAccountAddress; }
                set
                {
                    if (value != _allowPartLoadPriceLookupByAccountAddress)
                    {
                        // The key contains a capital L. Keep it character for character, since
                        // existing values were written under this exact text.
                        SettingsHelper.SaveSetting("wballowpartLoadpricelookupbyaccountaddress",
                                                   value.ToString(),
                                                   dc);
                        _allowPartLoadPriceLookupByAccountAddress = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Assigning true writes "True" under "wbdonotprintpartload".
            /// </summary>
            public bool DoNotPrintPartLoad
            {
                get { return _doNotPrintPartLoad; }
                set
                {
                    if (value != _doNotPrintPartLoad)
                    {
                        SettingsHelper.SaveSetting("wbdonotprintpartload",
                                                   value.ToString(),
                                                   dc);
                        _doNotPrintPartLoad = value;
                    }
                }

            }
            /// <summary>
            /// Defaults to false and is written only when the assigned value differs.
            /// </summary>
            public bool HidePartLoadForExternalVehicles
            {
                get { return _hidePartLoadForExternalVehicles; }
                set
                {
                    if (value != _hidePartLoadForExternalVehicles)
                    {
                        SettingsHelper.SaveSetting("wbhidepartloadforexternalvehicles",
                                                   value.ToString(),
                                                   dc);
                        _hidePartLoadForExternalVehicles = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to true. Assigning false to a new object writes "False" under the key
            /// below.
            /// </summary>
            public bool HidePartLoadForMatOrderClientsProvidingHaulage
            {
                get { return _hidePartLoadForMatOrderClientsProvidingHaulage; }
                set
                {
                    if (value != _hidePartLoadForMatOrderClientsProvidingHaulage)
                    {
                        // The key is spelt differently from the property. Keep it as written,
                        // because existing values were stored under this exact text.
                        SettingsHelper.SaveSetting("wbhidepartloadformatorderclientsprividinghaulage",
                                                  value.ToString(),
                                                  dc);
                        _hidePartLoadForMatOrderClientsProvidingHaulage = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Its key uses the "weighbridge" prefix rather than "wb".
            /// </summary>
            public bool UseZoneRatePriceLookup
            {
                get { return _useZoneRatePriceLookup; }
                set
                {
                    if (value != _useZoneRatePriceLookup)
                    {
                        // The key names a part-load price lookup while the property is called
                        // UseZoneRatePriceLookup. The key decides which stored entry this flag
                        // reads from and writes to.
                        SettingsHelper.SaveSetting("weighbridgeusepartloadpricelookup",
                                                   value.ToString(),
                                                   dc);
                        _useZoneRatePriceLookup = value;
                    }
                }
            }
        }
        /// <summary>
        /// Non-ferrous metal trading settings. Enable, the outlets, the ticket number flag and the
        /// product search flag save only on change. The three reference-name setters save on every
        /// assignment.
        /// </summary>
        public partial class NonFerrousObject
        {
            /// <summary>
            /// The constructor is empty, so the field initializers are the defaults.
            /// </summary>
            public NonFerrousObject()
            { }
            /// <summary>
            /// The switch, both outlets and the ticket-number flag start off or empty.
            /// </summary>
            private bool _enable = false;
            private string _purchaseOutlet = "";
            private string _sellOutlet = "";
            private bool _useOutletTicketNo = false;
            /// <summary>
            /// These labels are in effect until a different name is assigned and saved.
            /// </summary>
            private string _extRef1Name = "Ref 1";
            private string _extRef2Name = "Ref 2";
            private string _extRef3Name = "Ref 3";
            /// <summary>
            /// Starts true, so exact product matching is on for a new object.
            /// </summary>
            private bool _useExactProductPop = true;
            /// <summary>
            /// Defaults to false. Assigning true writes "True" under "nfenabled", a key whose
            /// ending differs from the property name.
            /// </summary>
            public bool Enable
            {
                get { return _enable; }
                set
                {
                    if (value != _enable)
                    {
                        SettingsHelper.SaveSetting("nfenabled",
                                                   value.ToString(),
                                                   dc);
                        _enable = value;
                    }
                }
            }
            /// <summary>
            /// The purchase outlet is held as text and saved as given, with no check against any
            /// outlet list.
            /// </summary>
            public string PurchaseOutlet
            {
                get { return _purchaseOutlet; }
                set
                {
                    if (value != _purchaseOutlet)
                    {
                        SettingsHelper.SaveSetting("nfpurchaseoutlet",
                                                   value.ToString(),
                                                   dc);
                        _purchaseOutlet = value;
                    }
                }
            }
            /// <summary>
            /// Saved the same way as PurchaseOutlet, under its own key. The two outlets are
            /// independent and may hold the same text.
            /// </summary>
            public string SellOutlet
            {
                get { return _sellOutlet; }
                set
                {
                    if (value != _sellOutlet)
                    {
                        SettingsHelper.SaveSetting("nfselloutlet",
                                                   value.ToString(),
                                                   dc);
                        _sellOutlet = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. Writes only on change, under "nfuseoutletticketno".
            /// </summary>
            public bool UseOutletTicketNo
            {
                get { return _useOutletTicketNo; }
                set
                {
                    if (value != _useOutletTicketNo)
                    {
                        SettingsHelper.SaveSetting("nfuseoutletticketno",
                                              value.ToString(),
                                              dc);
                        _useOutletTicketNo = value;
                    }
                }
            }
            public string ExtRef1Name
            {
                // The getter returns "Ref 1" until a different name is assigned.
                get { return _extRef1Name; }
                set
                {
                    // No change check here, unlike the other setters in this class: every
                    // assignment writes to the store, even when the value is the same. Assigning
                    // "Ref 1" to a new object therefore still saves it. A null value throws
                    // NullReferenceException from ToString before the save, so the field keeps its
                    // old value.
                    SettingsHelper.SaveSetting("nfextref1name",
                                                   value.ToString(),
                                                   dc);
                    _extRef1Name = value;
                }
            }
            public string ExtRef2Name
            {
                get { return _extRef2Name; }
                set
                {
                    // This setter has no change check either, so it saves on every assignment, the
                    // same as ExtRef1Name.
                    SettingsHelper.SaveSetting("nfextref2name",
                                                   value.ToString(),
                                                   dc);
                    _extRef2Name = value;
                }
            }
            public string ExtRef3Name
            {
                get { return _extRef3Name; }
                set
                {
                    // This setter has no change check either, so it saves on every assignment, the
                    // same as ExtRef1Name.
                    SettingsHelper.SaveSetting("nfextref3name",
                                                   value.ToString(),
                                                   dc);
                    _extRef3Name = value;
                }
            }
            /// <summary>
            /// Defaults to true. Assigning true to a new object writes nothing.
            /// </summary>
            public bool UseExactProductPop
            {
                get { return _useExactProductPop; }
                set
                {
                    if (value != _useExactProductPop)
                    {
                        // The key ends in "exactpopsearch" for the property UseExactProductPop.
                        // Keep it as written, since the stored entry is found by this exact text.
                        SettingsHelper.SaveSetting("nfuseexactpopsearch",
                                                  value.ToString(),
                                                  dc);
                        _useExactProductPop = value;
                    }
                }
            }
        }
        public partial class TextingObject
        {
            /// <summary>
            /// Text-message alert switches, saved with the same compare, save, then assign pattern.
            /// The property is called Enabled while its key ends in "enable"; the key string is
            /// what the store uses.
            /// </summary>
            public bool Enabled
            {
                // The getter returns the in-memory _enable field, so it reflects the last value
                // assigned on this object, not the store.
                get { return _enable; }
                set
                {
                    if (value != _enable)
                    {
                        SettingsHelper.SaveSetting("textingserviceenable",
                                                   value.ToString(),
                                                   dc);
                        _enable = value;
                    }
                }
            }
            /// <summary>
            /// Uses the same compare, save, then assign pattern as Enabled, under a key with the
            /// "textingservice" prefix.
            /// </summary>
            public bool SendOnOrderCreated
            {
                get { return _sendOnOrderCreated; }
                set
                {
                    if (value != _sendOnOrderCreated)
                    {
                        SettingsHelper.SaveSetting("textingservicesendonordercreated",
                                                   value.ToString(),
                                                   dc);
                        _sendOnOrderCreated = value;
                    }
                }
            }
            /// <summary>
            /// Writes only when the assigned value differs from the field, under
            /// "textingservicesendonjobcreated".
            /// </summary>
            public bool SendOnJobCreated
            {
                get { return _sendOnJobCreated; }
                set
                {
                    if (value != _sendOnJobCreated)
                    {
                        SettingsHelper.SaveSetting("textingservicesendonjobcreated",
                                                   value.ToString(),
                                                   dc);
                        _sendOnJobCreated = value;
                    }
                }
            }
            /// <summary>
            /// The last of the texting switches. Like the others, it saves the bool as "True" or
            /// "False" text before updating the field.
            /// </summary>
            public bool SendOnJobMobileComplete
            {
                get { return _sendOnJobMobileComplete; }
                set
                {
                    if (value != _sendOnJobMobileComplete)
                    {
                        SettingsHelper.SaveSetting("textingservicesendonjobmobilecomplete",
                                                   value.ToString(),
                                                   dc);
                        _sendOnJobMobileComplete = value;
                    }
                }
            }
        }
    }
}
