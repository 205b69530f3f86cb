/*
 * Holds the material module's settings as typed properties of MaterialObject, which is nested
 * inside the partial AppConfig class, and each getter reads straight from a private backing field.
 * Most setters follow one path: they compare the incoming value with the field, and only when the
 * two differ do they hand a fixed string key, the value turned into text, and AppConfig.dc to
 * SettingsHelper.SaveSetting, then copy the value into the field. The save runs before the
 * assignment, so a save that throws leaves the old value in memory. Two setters skip the
 * comparison and save on every assignment. Getters never touch the store, so the backing field is
 * the only state that getters and setters share.
 */
using System;

namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class MaterialObject
        {
            /// <summary>
            /// The threshold is kept as a string, so nothing here checks that it holds a number,
            /// and any text is saved as given. String != compares text by value and ordinally, so
            /// "10" and "10 " count as different and both trigger a save.
            /// </summary>
            public string WaitingTimeWarningThreshold { get { return _waitingTimeWarningThreshold; } set { if (value != _waitingTimeWarningThreshold) { SettingsHelper.SaveSetting("materialwaitingtimewarningthreshold", value.ToString(), AppConfig.dc); _waitingTimeWarningThreshold = value; } } }

            /// <summary>
            /// This is the only nullable setting here, and it uses lifted comparison: null against
            /// null counts as equal and skips the save, while null against any number counts as
            /// different. Convert.ToString receives the boxed value, so setting null after 15
            /// stores an empty string under the key, and setting 15 stores "15".
            /// </summary>
            public Int32? WeighbridgeWeightWarningPercent { get { return _weighbridgeWeightWarningPercent; } set { if (value != _weighbridgeWeightWarningPercent) { SettingsHelper.SaveSetting("material_weighbridgeweightwarningpercent", Convert.ToString(value), AppConfig.dc); _weighbridgeWeightWarningPercent = value; } } }

            /// <summary>
            /// Boolean settings are written with bool.ToString, so the stored text is "True" or
            /// "False". Assigning true twice in a row writes only once, because the second call
            /// finds the field already true and returns without saving.
            /// </summary>
            public bool AllowZeroPriceOrderItems { get { return _allowZeroPriceOrderItems; } set { if (value != _allowZeroPriceOrderItems) { SettingsHelper.SaveSetting("materialallowzeropriceorderitems", value.ToString(), AppConfig.dc); _allowZeroPriceOrderItems = value; } } }
            /// <summary>
            /// The value is saved under this key, which has a material_ prefix with an underscore
            /// while the neighbouring key has none. Each key must be kept exactly as written,
            /// because editing one would save under a new name and leave anything saved under the
            /// old name untouched.
            /// </summary>
            public bool JobCompletion_RequireWeights { get { return _jobCompletion_RequireWeights; } set { if (value != _jobCompletion_RequireWeights) { SettingsHelper.SaveSetting("material_jobcompletion_requireweights", value.ToString(), AppConfig.dc); _jobCompletion_RequireWeights = value; } } }

            /// <summary>
            /// Like the other flags, the new value reaches the field only after SaveSetting
            /// returns. If the save throws, the getter keeps returning the previous value.
            /// </summary>
            public bool ShowRMCLookups { get { return _showRMCLookups; } set { if (value != _showRMCLookups) { SettingsHelper.SaveSetting("material_showrmclookups", value.ToString(), AppConfig.dc); _showRMCLookups = value; } } }

            /// <summary>
            /// This flag and PriceConversionForFabricatedDecimal are saved under separate keys,
            /// each with its own change check. Setting both costs two saves, and nothing here ties
            /// one to the other.
            /// </summary>
            public bool ApplyPriceConversionForFabricated { get { return _applyPriceConversionForFabricated; } set { if (value != _applyPriceConversionForFabricated) { SettingsHelper.SaveSetting("material_applypriceconversionforfabricated", value.ToString(), AppConfig.dc); _applyPriceConversionForFabricated = value; } } }
            /// <summary>
            /// Any int is accepted, including zero and negatives, and value.ToString() writes it as
            /// decimal digits. For example, setting 3 stores "3", and setting 3 again stores
            /// nothing.
            /// </summary>
            public int PriceConversionForFabricatedDecimal { get { return _priceConversionForFabricatedDecimal; } set { if (value != _priceConversionForFabricatedDecimal) { SettingsHelper.SaveSetting("material_priceconversionforfabricateddecimal", value.ToString(), AppConfig.dc); _priceConversionForFabricatedDecimal = value; } } }

            public bool WeighbridgeSplitLoadCharge { get { return _weighbridgeSplitLoadCharge; } set { if (value != _weighbridgeSplitLoadCharge) { SettingsHelper.SaveSetting("materialweighbridgesplitloadcharge", value.ToString(), AppConfig.dc); _weighbridgeSplitLoadCharge = value; } } }

            /// <summary>
            /// This key carries no material prefix, unlike most keys in this class, so a search for
            /// material-prefixed keys will not find it.
            /// </summary>
            public bool StopMaterialJobUpdateWhenTaredIn { get { return _stopMaterialJobUpdateWhenTaredIn; } set { if (value != _stopMaterialJobUpdateWhenTaredIn) { SettingsHelper.SaveSetting("stopmaterialjobupdatewhentaredin", value.ToString(), AppConfig.dc); _stopMaterialJobUpdateWhenTaredIn = value; } } }

            /// <summary>
            /// For string settings the != check is a value comparison, so assigning an equal string
            /// that was built elsewhere does not save again. ToString on a string gives back the
            /// same text, so the key stores exactly what was assigned.
            /// </summary>
            public string DefaultSalesRep { get { return _defaultSalesRep; } set { if (value != _defaultSalesRep) { SettingsHelper.SaveSetting("materialdefaultsalesrep", value.ToString(), AppConfig.dc); _defaultSalesRep = value; } } }
            public string DefaultSource { get { return _defaultSource; } set { if (value != _defaultSource) { SettingsHelper.SaveSetting("materialdefaultsource", value.ToString(), AppConfig.dc); _defaultSource = value; } } }
            public string DefaultAddressType { get { return _defaultAddressType; } set { if (value != _defaultAddressType) { SettingsHelper.SaveSetting("materialdefaultaddresstype", value.ToString(), AppConfig.dc); _defaultAddressType = value; } } }
            /// <summary>
            /// This value is stored as free text, and nothing here limits it to a set of allowed
            /// values.
            /// </summary>
            public string HaulageOnlyProductSwitch { get { return _haulageOnlyProductSwitch; } set { if (value != _haulageOnlyProductSwitch) { SettingsHelper.SaveSetting("materialhaulageonlyproductswitch", value.ToString(), AppConfig.dc); _haulageOnlyProductSwitch = value; } } }

            /// <summary>
            /// The three template settings are plain ints saved as their digits. No range is
            /// enforced here, so zero or a negative number is saved like any other value.
            /// </summary>
            public int PrintTicketTemplate { get { return _printTicketTemplate; } set { if (value != _printTicketTemplate) { SettingsHelper.SaveSetting("materialprinttickettemplate", value.ToString(), AppConfig.dc); _printTicketTemplate = value; } } }
            public int PrintTransTicketTemplate { get { return _printTransTicketTemplate; } set { if (value != _printTransTicketTemplate) { SettingsHelper.SaveSetting("materialprinttranstickettemplate", value.ToString(), AppConfig.dc); _printTransTicketTemplate = value; } } }
            public int EmailTicketTemplate { get { return _emailTicketTemplate; } set { if (value != _emailTicketTemplate) { SettingsHelper.SaveSetting("materialemailtickettemplate", value.ToString(), AppConfig.dc); _emailTicketTemplate = value; } } }
            /// <summary>
            /// This flag is independent of the three template numbers above, and changing it does
            /// not touch their stored values.
            /// </summary>
            public bool TicketUsesReportService { get { return _ticketUsesReportService; } set { if (value != _ticketUsesReportService) { SettingsHelper.SaveSetting("materialticketusesreportservice", value.ToString(), AppConfig.dc); _ticketUsesReportService = value; } } }

            /// <summary>
            /// Each of the ten required-field flags from here down to SiteAccessTimesRequired has
            /// its own key and is saved on its own. Changing several at once issues one SaveSetting
            /// call for each flag whose value actually changes.
            /// </summary>
            public bool OrderedByRequired { get { return _orderedByRequired; } set { if (value != _orderedByRequired) { SettingsHelper.SaveSetting("materialorderdbyrequired", value.ToString(), AppConfig.dc); _orderedByRequired = value; } } }
            public bool OrderedByTelRequired { get { return _orderedByTelRequired; } set { if (value != _orderedByTelRequired) { SettingsHelper.SaveSetting("materialorderdbytelrequired", value.ToString(), AppConfig.dc); _orderedByTelRequired = value; } } }
            public bool OrderedByEmailRequired { get { return _orderedByEmailRequired; } set { if (value != _orderedByEmailRequired) { SettingsHelper.SaveSetting("materialorderdbyemailrequired", value.ToString(), AppConfig.dc); _orderedByEmailRequired = value; } } }
            public bool SiteContactRequired { get { return _siteContactRequired; } set { if (value != _siteContactRequired) { SettingsHelper.SaveSetting("materialsitecontactrequired", value.ToString(), AppConfig.dc); _siteContactRequired = value; } } }
            public bool SiteContactTelRequired { get { return _siteContactTelRequired; } set { if (value != _siteContactTelRequired) { SettingsHelper.SaveSetting("materialsitecontacttelrequired", value.ToString(), AppConfig.dc); _siteContactTelRequired = value; } } }
            public bool SiteContactEmailRequired { get { return _siteContactEmailRequired; } set { if (value != _siteContactEmailRequired) { SettingsHelper.SaveSetting("materialsitecontactemailrequired", value.ToString(), AppConfig.dc); _siteContactEmailRequired = value; } } }
            public bool SiteNameRequired { get { return _siteNameRequired; } set { if (value != _siteNameRequired) { SettingsHelper.SaveSetting("materialsitenamerequired", value.ToString(), AppConfig.dc); _siteNameRequired = value; } } }
            public bool AreaCodeRequired { get { return _areaCodeRequired; } set { if (value != _areaCodeRequired) { SettingsHelper.SaveSetting("materialareacoderequired", value.ToString(), AppConfig.dc); _areaCodeRequired = value; } } }
            /// <summary>
            /// The key is lower case while the backing field uses ewc. Only the key string passed
            /// here decides where the value is saved.
            /// </summary>
            public bool EWCCodeRequired { get { return _ewcCodeRequired; } set { if (value != _ewcCodeRequired) { SettingsHelper.SaveSetting("materialewccoderequired", value.ToString(), AppConfig.dc); _ewcCodeRequired = value; } } } 
            public bool SiteAccessTimesRequired { get { return _siteAccessTimesRequired; } set { if (value != _siteAccessTimesRequired) { SettingsHelper.SaveSetting("materialsiteaccesstimesrequired", value.ToString(), AppConfig.dc); _siteAccessTimesRequired = value; } } }

            /// <summary>
            /// Both row counts are kept as ints under keys whose wording differs from the property
            /// names, so trace stored values by key rather than by property name. Nothing here
            /// bounds the count.
            /// </summary>
            public int MaterialOrderDisplayNoRows { get { return _MaterialOrderDisplayNoRows; } set { if (value != _MaterialOrderDisplayNoRows) { SettingsHelper.SaveSetting("materialorderhistorydisplaynorows", value.ToString(), AppConfig.dc); _MaterialOrderDisplayNoRows = value; } } }
            public int MaterialOrderItemDisplayNoRows { get { return _MaterialOrderItemDisplayNoRows; } set { if (value != _MaterialOrderItemDisplayNoRows) { SettingsHelper.SaveSetting("materialorderitemsdisplayrowcount", value.ToString(), AppConfig.dc); _MaterialOrderItemDisplayNoRows = value; } } }

            /// <summary>
            /// ShowVehicleType and ShowVehicleTypeMandatory are saved independently, so setting the
            /// mandatory flag leaves the show flag unchanged. Nothing in this class keeps the two
            /// consistent.
            /// </summary>
            public bool ShowVehicleType { get { return _showVehicleType; } set { if (value != _showVehicleType) { SettingsHelper.SaveSetting("materialshowvehicletype", value.ToString(), AppConfig.dc); _showVehicleType = value; } } }
            public bool ShowVehicleTypeMandatory { get { return _showVehicleTypeMandatory; } set { if (value != _showVehicleTypeMandatory) { SettingsHelper.SaveSetting("materialshowvehicletypemandatory", value.ToString(), AppConfig.dc); _showVehicleTypeMandatory = value; } } }
            public bool ShowEWCField { get { return _showEWCField; } set { if (value != _showEWCField) { SettingsHelper.SaveSetting("materialshowewcfieldoninputscreen", value.ToString(), AppConfig.dc); _showEWCField = value; } } }

            /// <summary>
            /// This is a single flag with its own key, and it follows the same compare, save, then
            /// assign order as the flags above.
            /// </summary>
            public bool FabricatedLoadCalculation { get { return _fabricatedLoadCalculation; } set { if (value != _fabricatedLoadCalculation) { SettingsHelper.SaveSetting("materialfabricatedloadcalculation", value.ToString(), AppConfig.dc); _fabricatedLoadCalculation = value; } } }

            /// <summary>
            /// Unlike most setters, this one has no change check. Every assignment calls
            /// SaveSetting, even when the value equals the current field, so setting it repeatedly
            /// writes to the store each time.
            /// </summary>
            public string AutoUpdateItemPayCode { get { return _autoUpdateItemPayCode; } set { SettingsHelper.SaveSetting("materialautoupdateitempaycode", value.ToString(), AppConfig.dc); _autoUpdateItemPayCode = value; } }

            /// <summary>
            /// Like AutoUpdateItemPayCode, this value is saved on every assignment, with no
            /// comparison to the current value.
            /// </summary>
            public string AutoSelectVehicleOwnerType { get { return _autoSelectVehicleOwnerType; } set { SettingsHelper.SaveSetting("materialautoselectvehicleownertype", value.ToString(), AppConfig.dc); _autoSelectVehicleOwnerType = value; } }

            /// <summary>
            /// This flag and the one below are unrelated settings stored under separate keys.
            /// </summary>
            public bool JobDispatchEmptyLoadSize { get { return _jobDispatchEmptyLoadSize; } set { if (value != _jobDispatchEmptyLoadSize) { SettingsHelper.SaveSetting("materialjobdispatchemptyloadsize", value.ToString(), AppConfig.dc); _jobDispatchEmptyLoadSize = value; } } }
            public bool OutstandingTicketsShowScheduleOrder { get { return _outstandingTicketsShowScheduleOrder; } set { if (value != _outstandingTicketsShowScheduleOrder) { SettingsHelper.SaveSetting("materialoutstandingticketsshowscheduleorder", value.ToString(), AppConfig.dc); _outstandingTicketsShowScheduleOrder = value; } } }

            /// <summary>
            /// The auto-send options come in pairs: a flag and a string account type, each saved
            /// under its own key. Setting the flag leaves the account type as it was, and the type
            /// can be set while the flag is false.
            /// </summary>
            public bool AutoTickSendOrderedByEmail { get { return _autoTickSendOrderedByEmail; } set { if (value != _autoTickSendOrderedByEmail) { SettingsHelper.SaveSetting("materialautoticketsendorderedbyemail", value.ToString(), AppConfig.dc); _autoTickSendOrderedByEmail = value; } } }
            /// <summary>
            /// This key mixes case with AccType at its end, unlike most keys here. It is passed to
            /// SaveSetting exactly as written.
            /// </summary>
            public string AutoTickSendOrderedByEmailAccountType { get { return _autoTickSendOrderedByEmailAccountType; } set { if (value != _autoTickSendOrderedByEmailAccountType) { SettingsHelper.SaveSetting("materialautoticketsendorderedbyemailAccType", value.ToString(), AppConfig.dc); _autoTickSendOrderedByEmailAccountType = value; } } }
            public bool AutoTickSendContactEmail { get { return _autoTickSendContactEmail; } set { if (value != _autoTickSendContactEmail) { SettingsHelper.SaveSetting("materialautoticketsendcontactemail", value.ToString(), AppConfig.dc); _autoTickSendContactEmail = value; } } }
            public string AutoTickSendContactEmailAccountType { get { return _autoTickSendContactEmailAccountType; } set { if (value != _autoTickSendContactEmailAccountType) { SettingsHelper.SaveSetting("materialautoticketsendcontactemailAccType", value.ToString(), AppConfig.dc); _autoTickSendContactEmailAccountType = value; } } }
            /// <summary>
            /// The SMS pair works the same way as the email pair above: one key for the flag and
            /// one for the account type.
            /// </summary>
            public bool AutoTickSendOrderedBySms { get { return _autoTickSendOrderedBySms; } set { if (value != _autoTickSendOrderedBySms) { SettingsHelper.SaveSetting("materialautoticketsendorderedbysms", value.ToString(), AppConfig.dc); _autoTickSendOrderedBySms = value; } } }
            public string AutoTickSendOrderedBySmsAccountType { get { return _autoTickSendOrderedBySmsAccountType; } set { if (value != _autoTickSendOrderedBySmsAccountType) { SettingsHelper.SaveSetting("materialautoticketsendorderedbysmsAccType", value.ToString(), AppConfig.dc); _autoTickSendOrderedBySmsAccountType = value; } } }
            public bool AutoTickSendContactSms { get { return _autoTickSendContactSms; } set { if (value != _autoTickSendContactSms) { SettingsHelper.SaveSetting("materialautoticketsendcontactsms", value.ToString(), AppConfig.dc); _autoTickSendContactSms = value; } } }
            public string AutoTickSendContactSmsAccountType { get { return _autoTickSendContactSmsAccountType; } set { if (value != _autoTickSendContactSmsAccountType) { SettingsHelper.SaveSetting("materialautoticketsendcontactsmsAccType", value.ToString(), AppConfig.dc); _autoTickSendContactSmsAccountType = value; } } }

            /// <summary>
            /// This key and the next start with materials_, with an s. The stored name comes only
            /// from this literal, not from the property name.
            /// </summary>
            public bool LimitJobsToUsersLocations { get { return _limitJobsToUsersLocations; } set { if (value != _limitJobsToUsersLocations) { SettingsHelper.SaveSetting("materials_limitjobstouserslocations", value.ToString(), AppConfig.dc); _limitJobsToUsersLocations = value; } } }
            public bool ShowLinkToExtraCharges { get { return _showLinkToExtraCharges; } set { if (value != _showLinkToExtraCharges) { SettingsHelper.SaveSetting("materials_showlinktoextracharges", value.ToString(), AppConfig.dc); _showLinkToExtraCharges = value; } } }

            /// <summary>
            /// The three outstanding-tickets display flags below are saved one by one. Changing all
            /// three issues three separate saves.
            /// </summary>
            public bool OutstandingTicketsShowAddress2 { get { return _outstandingTicketsShowAddress2; } set { if (value != _outstandingTicketsShowAddress2) { SettingsHelper.SaveSetting("materialoutstandingticketsshowaddress2", value.ToString(), AppConfig.dc); _outstandingTicketsShowAddress2 = value; } } }
            public bool OutstandingTicketsShowUnscheduledByDefault { get { return _outstandingTicketsShowUnscheduledByDefault; } set { if (value != _outstandingTicketsShowUnscheduledByDefault) { SettingsHelper.SaveSetting("materialoutstandingticketsshowunscheduledbydefault", value.ToString(), AppConfig.dc); _outstandingTicketsShowUnscheduledByDefault = value; } } }
            public bool OutstandingTicketsShowProdDescInGrid { get { return _outstandingTicketsShowProdDescInGrid; } set { if (value != _outstandingTicketsShowProdDescInGrid) { SettingsHelper.SaveSetting("materialoutstandingticketsshowproddescingrid", value.ToString(), AppConfig.dc); _outstandingTicketsShowProdDescInGrid = value; } } }

            /// <summary>
            /// This flag and AllowTimeDeliveredEdit are separate settings with separate keys.
            /// Enabling one does not enable the other.
            /// </summary>
            public bool AllowTimeCompleteEdit { get { return _materialAllowTimeCompleteEdit; } set { if (value != _materialAllowTimeCompleteEdit) { SettingsHelper.SaveSetting("materialallowtimecompleteedit", value.ToString(), AppConfig.dc); _materialAllowTimeCompleteEdit = value; } } }
            public bool AllowTimeDeliveredEdit { get { return _materialAllowTimeDeliveredEdit; } set { if (value != _materialAllowTimeDeliveredEdit) { SettingsHelper.SaveSetting("materialallowtimedeliverededit", value.ToString(), AppConfig.dc); _materialAllowTimeDeliveredEdit = value; } } }

            /// <summary>
            /// This is a single flag, and it follows the same compare, save, then assign order as
            /// the others.
            /// </summary>
            public bool UseBatchNumbers { get { return _materialUseBatchNumbers; } set { if (value != _materialUseBatchNumbers) { SettingsHelper.SaveSetting("materialusebatchnumbers", value.ToString(), AppConfig.dc); _materialUseBatchNumbers = value; } } }

            /// <summary>
            /// Int32 is the same type as int, so this behaves like the other int settings. A
            /// maximum record count of zero or below is saved without complaint, because no range
            /// is checked here.
            /// </summary>
            public Int32 OutstandingGridMaxRecordCount { get { return _materialOutstandingGridMaxRecordCount; } set { if (value != _materialOutstandingGridMaxRecordCount) { SettingsHelper.SaveSetting("materialoustandinggridmaxrecordcount", value.ToString(), AppConfig.dc); _materialOutstandingGridMaxRecordCount = value; } } }

            /// <summary>
            /// This flag is stored on its own, and nothing here links it to
            /// OutstandingGridMaxRecordCount or the other outstanding-tickets flags.
            /// </summary>
            public bool OutstandingIncludeWeighbridgeAsScheduled { get { return _outstandingIncludeWeighbridgeAsScheduled; } set { if (value != _outstandingIncludeWeighbridgeAsScheduled) { SettingsHelper.SaveSetting("materialoutstandingincludeweighbridgeasscheduled", value.ToString(), AppConfig.dc); _outstandingIncludeWeighbridgeAsScheduled = value; } } }

            /// <summary>
            /// This key uses the materials_ prefix. Changing the property name would not change
            /// where the value is saved.
            /// </summary>
            public bool JobCancellation_DeleteWeighbridgeJob { get { return _jobCancellation_DeleteWeighbridgeJob; } set { if (value != _jobCancellation_DeleteWeighbridgeJob) { SettingsHelper.SaveSetting("materials_jobcancellation_deleteweighbridgejob", value.ToString(), AppConfig.dc); _jobCancellation_DeleteWeighbridgeJob = value; } } }

            /// <summary>
            /// The key has two underscores after materials, and the value is saved under exactly
            /// that text.
            /// </summary>
            public bool ProductChangeRequiresOrderItem { get { return _productChangeRequiresOrderItem; } set { if (value != _productChangeRequiresOrderItem) { SettingsHelper.SaveSetting("materials__productchangerequiresorderitem", value.ToString(), AppConfig.dc); _productChangeRequiresOrderItem = value; } } }

            public bool PortExternalReferenceToTicketNo { get { return _portExternalReferenceToTicketNo; } set { if (value != _portExternalReferenceToTicketNo) { SettingsHelper.SaveSetting("materials_portexternalreferencetoticketno", value.ToString(), AppConfig.dc); _portExternalReferenceToTicketNo = value; } } }

            /// <summary>
            /// This key also has two underscores after materials. Only the literal passed to
            /// SaveSetting decides the stored name.
            /// </summary>
            public bool PreventQtyOverVehLoadSize { get { return _preventQtyOverVehLoadSize; } set { if (value != _preventQtyOverVehLoadSize) { SettingsHelper.SaveSetting("materials__preventqtyovervehloadsize", value.ToString(), AppConfig.dc); _preventQtyOverVehLoadSize = value; } } }

            // Print ticket - Show cumulative totals
            public bool TicketPrint_CumulativeTotals { get { return _ticketPrint_CumulativeTotals; } set { if (value != _ticketPrint_CumulativeTotals) { SettingsHelper.SaveSetting("materials_ticketprint_cumulativetotals", value.ToString(), AppConfig.dc); _ticketPrint_CumulativeTotals = value; } } }

            // Job Booking/Update - Selcting a vehicle or vehicle load size will balance the order qty
            public bool JobAssignAutoBalanceQty { get { return _jobAssignAutoBalanceQty; } set { if (value != _jobAssignAutoBalanceQty) { SettingsHelper.SaveSetting("materialjobassignautobalanceqty", value.ToString(), AppConfig.dc); _jobAssignAutoBalanceQty = value; } } }

            /// <summary>
            /// This is a single flag with its own key, following the same compare, save, then
            /// assign order as the others.
            /// </summary>
            public bool EnableEditPPU { get { return _enableEditPPU; } set { if (value != _enableEditPPU) { SettingsHelper.SaveSetting("materialenableeditppu", value.ToString(), AppConfig.dc); _enableEditPPU = value; } } }

            /// <summary>
            /// The key names a transaction cut-off time while the property is called
            /// AllowCutOffTime. Trace this setting by its key.
            /// </summary>
            public bool AllowCutOffTime { get { return _allowCutOffTime; } set { if (value != _allowCutOffTime) { SettingsHelper.SaveSetting("materialtransactioncutofftime", value.ToString(), AppConfig.dc); _allowCutOffTime = value; } } }
            /// <summary>
            /// This flag is independent of the cut-off setting above, and each has its own save.
            /// </summary>
            public bool EnableLimeSpreading { get { return _enableLimeSpreading; } set { if (value != _enableLimeSpreading) { SettingsHelper.SaveSetting("materialenablelimespreading", value.ToString(), AppConfig.dc); _enableLimeSpreading = value; } } }

            // Semi process accounting
            public string TaxDecimalRounding { get { return _taxDecimalRounding; } set { if (value != _taxDecimalRounding) { SettingsHelper.SaveSetting("materialtaxdecimalrounding", value.ToString(), AppConfig.dc); _taxDecimalRounding = value; } } }  // None, RoundUp, RoundCloset

            // Direct orders - enable PO-type having Quoted Haulier cost
            public bool HaulierPO { get { return _haulierPO; } set { if (value != _haulierPO) { SettingsHelper.SaveSetting("materialhaulierpo", value.ToString(), AppConfig.dc); _haulierPO = value; } } }

            // Job Booking/Update - Link Supplier to Vehicle
            public bool LinkSupplierOnAssignVehicle { get { return _linkSupplierOnAssignVehicle; } set { if (value != _linkSupplierOnAssignVehicle) { SettingsHelper.SaveSetting("materialjoblinksupplieronassignvehicle", value.ToString(), AppConfig.dc); _linkSupplierOnAssignVehicle = value; } } }
            // Job Booking/Update - Link Supplier to Vehicle uses Supplier ID not Company Name
            public bool LinkSupplierIdFieldOnAssignVehicle { get { return _linkSupplierIdFieldOnAssignVehicle; } set { if (value != _linkSupplierIdFieldOnAssignVehicle) { SettingsHelper.SaveSetting("materialjoblinksupplieridfeildonassignvehicle", value.ToString(), AppConfig.dc); _linkSupplierIdFieldOnAssignVehicle = value; } } }

            /// <summary>
            /// This flag is stored alone, and nothing in this class acts on it beyond saving and
            /// returning it.
            /// </summary>
            public bool AutoCreateComponentsForComponentProducts { get { return _autoCreateComponentsForComponentProducts; } set { if (value != _autoCreateComponentsForComponentProducts) { SettingsHelper.SaveSetting("materialautocreatecomponentsforcomponentproducts", value.ToString(), AppConfig.dc); _autoCreateComponentsForComponentProducts = value; } } }
            /// <summary>
            /// The key wording differs from the property name. A value set here is found in the
            /// store under the key's text, not the property's.
            /// </summary>
            public bool TransactionAlwaysUseJobItemPrice { get { return _transactionAlwaysUseJobItemPrice; } set { if (value != _transactionAlwaysUseJobItemPrice) { SettingsHelper.SaveSetting("materialtransactionalwaysusematerialjobitemprice", value.ToString(), AppConfig.dc); _transactionAlwaysUseJobItemPrice = value; } } }

            /// <summary>
            /// Each of the stop-job-creation flags in this class is stored separately. Nothing here
            /// combines them, so each one a caller cares about has to be read on its own.
            /// </summary>
            public bool OnStopStopJobCreation { get { return _onStopStopJobCreation; } set { if (value != _onStopStopJobCreation) { SettingsHelper.SaveSetting("materialonstopstopjobcreation", value.ToString(), AppConfig.dc); _onStopStopJobCreation = value; } } }

            /// <summary>
            /// Setting this flag does not change OnStopStopJobCreation or the customer order number
            /// flags below.
            /// </summary>
            public bool MaterialOrderExpiredStopJobCreation { get { return _materialOrderExpiredStopJobCreation; } set { if (value != _materialOrderExpiredStopJobCreation) { SettingsHelper.SaveSetting("materialorderexpiredstopjobcreation", value.ToString(), AppConfig.dc); _materialOrderExpiredStopJobCreation = value; } } }

            public bool MaterialPrintOrderIncompleteOnly { get { return _materialPrintOrderIncompleteOnly; } set { if (value != _materialPrintOrderIncompleteOnly) { SettingsHelper.SaveSetting("materialprintorderincompleteitemsonly", value.ToString(), AppConfig.dc); _materialPrintOrderIncompleteOnly = value; } } }

            public bool UseExternalTipNoAsTipNo { get { return _useExternalTipNoAsTipNo; } set { if (value != _useExternalTipNoAsTipNo) { SettingsHelper.SaveSetting("materialuseexternaltipnoastipno", value.ToString(), AppConfig.dc); _useExternalTipNoAsTipNo = value; } } }

            /// <summary>
            /// This flag and the job-count flag below are independent settings under separate keys.
            /// </summary>
            public bool MaterialCustOrderNoExpiredStopJobCreation { get { return _materialCustOrderNoExpiredStopJobCreation; } set { if (value != _materialCustOrderNoExpiredStopJobCreation) { SettingsHelper.SaveSetting("materialcustordernoexpiredstopjobcreation", value.ToString(), AppConfig.dc); _materialCustOrderNoExpiredStopJobCreation = value; } } }
            public bool MaterialCustOrderNoJobCountExceededStopJobCreation { get { return _materialCustOrderNoJobCountExceededStopJobCreation; } set { if (value != _materialCustOrderNoJobCountExceededStopJobCreation) { SettingsHelper.SaveSetting("materialcustordernojobcountexceededstopjobcreation", value.ToString(), AppConfig.dc); _materialCustOrderNoJobCountExceededStopJobCreation = value; } } }
            /// <summary>
            /// This key differs from the property name in spelling, and the value is saved under
            /// the key exactly as written.
            /// </summary>
            public bool ShowAccCodeOnVehicleSchedule { get { return _showAccCodeOnVehicleSchedule; } set { if (value != _showAccCodeOnVehicleSchedule) { SettingsHelper.SaveSetting("materialshowaccacodeonvehicleschedule", value.ToString(), AppConfig.dc); _showAccCodeOnVehicleSchedule = value; } } }

            /// <summary>
            /// Like the key for StopMaterialJobUpdateWhenTaredIn, this key has no material prefix.
            /// </summary>
            public bool CreateDispatchCustomFieldRequired { get { return _createDispatchCustomFieldRequired; } set { if (value != _createDispatchCustomFieldRequired) { SettingsHelper.SaveSetting("createdispatchcustomfieldrequired", value.ToString(), AppConfig.dc); _createDispatchCustomFieldRequired = value; } } }

            // Order Book - show the remaining Qty instead Ordered Qty in additional to the Order Qty.
            public bool OrderShowRemainingQty { get { return _orderShowRemainingQty; } set { if (value != _orderShowRemainingQty) { SettingsHelper.SaveSetting("materialordershowremainingqty", value.ToString(), AppConfig.dc); _orderShowRemainingQty = value; } } }

            // Weighbridge page - hide the N separate Cross Hire jobs icon next to to job no (It means that after a Save batch action the system will automatically link those jobs together into a "group")
            public bool HideCrossHireJobsIcon { get { return _hideCrossHireJobsIcon; } set { if (value != _hideCrossHireJobsIcon) { SettingsHelper.SaveSetting("hidecrosshirejobsicon", value.ToString(), AppConfig.dc); _hideCrossHireJobsIcon = value; } } }

            /// <summary>
            /// This is a single flag, saved only when the value changes.
            /// </summary>
            public bool MaterialShowReplicateJobQuestion { get { return _materialShowReplicateJobQuestion; } set { if (value != _materialShowReplicateJobQuestion) { SettingsHelper.SaveSetting("materialshowreplicatejobquestion", value.ToString(), AppConfig.dc); _materialShowReplicateJobQuestion = value; } } }

            /// <summary>
            /// This key also has no material prefix, so searches by prefix will miss it.
            /// </summary>
            public bool ShowTimeBookedOnFor { get { return _showTimeBookedOnFor; } set { if (value != _showTimeBookedOnFor) { SettingsHelper.SaveSetting("showtimebookedonfor", value.ToString(), AppConfig.dc); _showTimeBookedOnFor = value; } } }

            /// <summary>
            /// These two display flags are saved independently. Showing one column does not affect
            /// the other.
            /// </summary>
            public bool MaterialOrdersShowAccCode { get { return _materialOrdersShowAccCode; } set { if (value != _materialOrdersShowAccCode) { SettingsHelper.SaveSetting("materialordersshowacccode", value.ToString(), AppConfig.dc); _materialOrdersShowAccCode = value; } } }
            public bool MaterialOrdersShowCustOrderNo { get { return _materialOrdersShowCustOrderNo; } set { if (value != _materialOrdersShowCustOrderNo) { SettingsHelper.SaveSetting("materialordersshowcustordno", value.ToString(), AppConfig.dc); _materialOrdersShowCustOrderNo = value; } } }

            /// <summary>
            /// This flag and LateDespatchEmails are a switch and a free-text value saved
            /// separately. The text is not parsed or checked here.
            /// </summary>
            public bool EnableLateDespatchEmail { get { return _enableMaterialLateDespatchEmail; } set { if (value != _enableMaterialLateDespatchEmail) { SettingsHelper.SaveSetting("enablemateriallatedespatchemail", value.ToString(), AppConfig.dc); _enableMaterialLateDespatchEmail = value; } } }
            /// <summary>
            /// Unlike the other string setters, this one passes value straight to SaveSetting
            /// without calling ToString. The text that was assigned is what gets saved.
            /// </summary>
            public string LateDespatchEmails { get { return _lateMaterialDespatchEmails; } set { if (value != _lateMaterialDespatchEmails) { SettingsHelper.SaveSetting("materiallatedespatchemails", value, AppConfig.dc); _lateMaterialDespatchEmails = value; } } }

        }
    }
}
