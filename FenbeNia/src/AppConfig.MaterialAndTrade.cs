/*
 * Holds material and trade configuration values in memory and writes each change through
 * SettingsHelper.SaveSetting, inside two nested partial classes of AppConfig. Every value sits in
 * a private field with a default initializer, and its property getter just returns that field.
 * Most setters compare the new value with the field. Only when they differ does the setter turn
 * the value into text with Convert.ToString and pass a fixed lowercase key, that text and the
 * shared dc to SaveSetting, and then update the field. The key string in each setter, not the
 * property name, decides the stored name: renaming a property leaves its key unchanged, while
 * editing a key string changes it.
 */
using System;
using System.Data.Linq;
using System.Web;
using System.Web.Mvc;
using FenbeNia.Models;
using System.Data.Entity;
using System.Security.Policy;
using FenbeNia.Settings.Objects.Trade;

namespace FenbeNia
{
    public partial class AppConfig
    {

        public partial class MaterialObject
        {

            /// <summary>
            /// Each property in this part pairs a private field with a setter that saves and then
            /// assigns. The initializers below are in-memory defaults only. Nothing here writes
            /// them, so a default reaches storage only after a different value is assigned and the
            /// setter runs. Assigning a property its current value writes nothing.
            /// </summary>
            private MaterialsSchedulerObject _scheduler = new MaterialsSchedulerObject();

            /// <summary>
            /// An explicit false initializer gives the same value a bool field gets by default, so
            /// these lines change no behaviour. Only the initializers set to true, such as
            /// _showToBeLabTested, differ from the type default.
            /// </summary>
            private bool _enableOrderSpend = false;
            private bool _orderRefUnique = false;
            /// <summary>
            /// The int template and count fields that start at 0 hold the default value of int, the
            /// same as they would with no initializer at all.
            /// </summary>
            private int _inputTemplate = 0;
            private bool _showScheduleOverLoadsizeMsg = false;
            /// <summary>
            /// The overview hours are held as text. Compare them only after parsing. As strings,
            /// "5" sorts after "19" in ordinal order, so a text comparison would put the start
            /// after the end.
            /// </summary>
            private string _dispatchOverviewStartHour = "5";

            /// <summary>
            /// With the defaults, parsing start and end gives 5 and 19, and the parsed end minus
            /// the parsed start is 19 - 5 = 14, with the end later than the start.
            /// </summary>
            private string _dispatchOverviewEndHour = "19";
            /// <summary>
            /// _showToBeLabTested and the three dispatch overview flags after it start as true, so
            /// each field reads true until a different value is assigned.
            /// </summary>
            private bool _showToBeLabTested = true;
            private bool _dispatchOverviewSplitLoadsOnExport = true;
            private bool _dispatchOverviewLoadTodaysDateOnLoad = false;
            private bool _dispatchOverviewPreSetUserLocation = true;

            /// <summary>
            /// _dispatchOverviewCSVIncludeDate also starts as true. It is a plain flag and holds no
            /// date value itself.
            /// </summary>
            private bool _dispatchOverviewCSVIncludeDate = true;
            /// <summary>
            /// The three external reference labels start as display text, "Ext Ref 1" to "Ext Ref
            /// 3", rather than as empty strings, so none of them is blank while it holds its
            /// default.
            /// </summary>
            private string _MaterialExtRef1Label = "Ext Ref 1";
            private string _MaterialExtRef2Label = "Ext Ref 2";
            private string _MaterialExtRef3Label = "Ext Ref 3";
            /// <summary>
            /// _preFillAccountAddressDetails and _showCashTickboc start true. The flags after them,
            /// down to _custOrderNoCheckDuplicate, all start false.
            /// </summary>
            private bool _preFillAccountAddressDetails = true;
            private bool _showCashTickboc = true;
            private bool _allowTicketNoChange = false;
            private bool _allowZeroValueCashJobGeneration = false;
            private bool _customerOrderNoNeedsValue = false;
            private bool _defaultSplitJobsInGrouping = false;
            private bool _allowPastOrderDates = false;
            private bool _custOrderNoCheckDuplicate = false;
            /// <summary>
            /// The threshold starts as an empty string. Parsing "" with int.Parse throws
            /// FormatException, so any numeric use needs a guard for the empty case.
            /// </summary>
            private string _waitingTimeWarningThreshold = "";
            /// <summary>
            /// This field has no initializer, so it starts as null, not 0. Readers must tell "no
            /// value" apart from a zero percent.
            /// </summary>
            private int? _weighbridgeWeightWarningPercent;
            /// <summary>
            /// The flags in this run, from _allowZeroPriceOrderItems to
            /// _applyPriceConversionForFabricated, all start false.
            /// </summary>
            private bool _allowZeroPriceOrderItems = false;
            private bool _jobCompletion_RequireWeights = false;
            private bool _showRMCLookups = false;
            private bool _applyPriceConversionForFabricated = false;
            /// <summary>
            /// _priceConversionForFabricatedDecimal starts at 3. It is a plain int, and this class
            /// applies no bounds to it.
            /// </summary>
            private int _priceConversionForFabricatedDecimal = 3;

            private bool _weighbridgeSplitLoadCharge = false;
            private bool _stopMaterialJobUpdateWhenTaredIn = false;
            /// <summary>
            /// The default sales rep, source, address type and haulage switch start as "" rather
            /// than null. While they hold these defaults, members such as Length or Trim can be
            /// called on them without a null check.
            /// </summary>
            private string _defaultSalesRep = "";
            private string _defaultSource = "";
            private string _defaultAddressType = "";
            private string _haulageOnlyProductSwitch = "";
            /// <summary>
            /// The three ticket template numbers start at 0, the same value an int takes with no
            /// initializer.
            /// </summary>
            private int _printTicketTemplate = 0;
            private int _printTransTicketTemplate = 0;
            private int _emailTicketTemplate = 0;
            private bool _ticketUsesReportService = false;
            /// <summary>
            /// Of the ordered-by and site-contact requirements, only the base flags
            /// _orderedByRequired and _siteContactRequired start true. The telephone and email
            /// variants start false, and so do the site name, area code, EWC code and access-time
            /// requirements below.
            /// </summary>
            private bool _orderedByRequired = true;
            private bool _orderedByTelRequired = false;
            private bool _orderedByEmailRequired = false;
            private bool _siteContactRequired = true;
            private bool _siteContactTelRequired = false;
            private bool _siteContactEmailRequired = false;
            private bool _siteNameRequired = false;
            private bool _areaCodeRequired = false;
            private bool _ewcCodeRequired = false;
            private bool _siteAccessTimesRequired = false;
            /// <summary>
            /// Row counts start at 40 for orders and 10 for order items. They are ints, and this
            /// class checks no range on them.
            /// </summary>
            private int _MaterialOrderDisplayNoRows = 40;
            private int _MaterialOrderItemDisplayNoRows = 10;
            /// <summary>
            /// _showVehicleTypeMandatory is a separate field from _showVehicleType. Nothing here
            /// ties the two together, so they can hold any combination, such as mandatory true with
            /// show false.
            /// </summary>
            private bool _showVehicleType = false;
            private bool _showVehicleTypeMandatory = false;
            /// <summary>
            /// _showEWCField starts true while _ewcCodeRequired above starts false. They are
            /// independent fields.
            /// </summary>
            private bool _showEWCField = true;
            private bool _fabricatedLoadCalculation = false;
            private string _autoUpdateItemPayCode = "";
            /// <summary>
            /// _autoSelectVehicleOwnerType starts as the lowercase text "internal". A string ==
            /// test against it is ordinal and case-sensitive, so "Internal" would not match.
            /// </summary>
            private string _autoSelectVehicleOwnerType = "internal";
            private bool _jobDispatchEmptyLoadSize = false;
            /// <summary>
            /// _outstandingTicketsShowScheduleOrder starts true. Most outstanding-ticket flags here
            /// start false, apart from this one and _outstandingTicketsShowAddress2.
            /// </summary>
            private bool _outstandingTicketsShowScheduleOrder = true;
            private bool _autoTickSendOrderedByEmail = false;
            /// <summary>
            /// The account-type defaults are the text "0", not an int. A comparison against them
            /// must be a string comparison.
            /// </summary>
            private string _autoTickSendOrderedByEmailAccountType = "0";
            /// <summary>
            /// Each auto-tick flag is followed by its own account-type text, and every one of those
            /// starts as "0". A flag and its account type are separate fields, and setting one does
            /// not change the other.
            /// </summary>
            private bool _autoTickSendContactEmail = false;
            private string _autoTickSendContactEmailAccountType = "0";
            private bool _autoTickSendOrderedBySms = false;
            private string _autoTickSendOrderedBySmsAccountType = "0";
            private bool _autoTickSendContactSms = false;
            private string _autoTickSendContactSmsAccountType = "0";
            private bool _limitJobsToUsersLocations = false;
            private bool _showLinkToExtraCharges = false;
            private bool _outstandingTicketsShowAddress2 = true;
            private bool _outstandingTicketsShowUnscheduledByDefault = false;
            private bool _outstandingTicketsShowProdDescInGrid = false;
            private bool _materialAllowTimeCompleteEdit = false;
            private bool _materialAllowTimeDeliveredEdit = false;
            private bool _materialUseBatchNumbers = false;
            /// <summary>
            /// The outstanding grid record cap starts at 250. It is an int, and no lower or upper
            /// bound is enforced here.
            /// </summary>
            private int _materialOutstandingGridMaxRecordCount = 250;
            private bool _outstandingIncludeWeighbridgeAsScheduled = false;
            /// <summary>
            /// _jobCancellation_DeleteWeighbridgeJob starts true, unlike most flags in this block.
            /// </summary>
            private bool _jobCancellation_DeleteWeighbridgeJob = true;
            private bool _productChangeRequiresOrderItem = false;
            private bool _portExternalReferenceToTicketNo = false;
            private bool _preventQtyOverVehLoadSize = false;
            private bool _ticketPrint_CumulativeTotals = false;
            private bool _jobAssignAutoBalanceQty = false;
            private bool _enableEditPPU = false;
            private bool _allowCutOffTime = false;
            private bool _enableLimeSpreading = false;
            /// <summary>
            /// _taxDecimalRounding is text and starts empty. int.TryParse on "" returns false and
            /// yields 0, whereas int.Parse on "" throws.
            /// </summary>
            private string _taxDecimalRounding = "";
            private bool _haulierPO = false;
            private bool _linkSupplierOnAssignVehicle = false;
            private bool _linkSupplierIdFieldOnAssignVehicle = false;
            private bool _autoCreateComponentsForComponentProducts = false;
            private bool _transactionAlwaysUseJobItemPrice = false;
            private bool _onStopStopJobCreation = false;
            private bool _materialOrderExpiredStopJobCreation = false;
            /// <summary>
            /// _materialPrintOrderIncompleteOnly starts true, while the job-creation stop flags on
            /// either side of it start false.
            /// </summary>
            private bool _materialPrintOrderIncompleteOnly = true;
            private bool _useExternalTipNoAsTipNo = false;
            private bool _materialCustOrderNoExpiredStopJobCreation = false;
            private bool _materialCustOrderNoJobCountExceededStopJobCreation = false;
            private bool _showAccCodeOnVehicleSchedule = false;
            private bool _createDispatchCustomFieldRequired = false;
            private bool _orderShowRemainingQty = false;
            private bool _hideCrossHireJobsIcon = false;
            private bool _materialShowReplicateJobQuestion = false;
            private bool _showTimeBookedOnFor = false;
            /// <summary>
            /// _materialOrdersShowAccCode starts true while _materialOrdersShowCustOrderNo just
            /// below starts false.
            /// </summary>
            private bool _materialOrdersShowAccCode = true;
            private bool _materialOrdersShowCustOrderNo = false;
            private bool _enableMaterialLateDespatchEmail = false;
            /// <summary>
            /// _lateMaterialDespatchEmails is a single string that starts empty. This class never
            /// splits or checks any list of addresses it holds.
            /// </summary>
            private string _lateMaterialDespatchEmails = "";
            /// <summary>
            /// _mobileWaitingTimeEnabled, _mobileWaitingTimeEmailTo and
            /// _mobileWaitingTimeAlertThreshold back the three mobile waiting time properties
            /// below. They start as false, "" and "" respectively.
            /// </summary>
            private bool _mobileWaitingTimeEnabled = false;
            private string _mobileWaitingTimeEmailTo = "";
            /// <summary>
            /// The alert threshold is text, so it needs parsing before any numeric use.
            /// int.TryParse on the default "" returns false, so a reader can detect the unset case
            /// without an exception.
            /// </summary>
            private string _mobileWaitingTimeAlertThreshold = "";
            /// <summary>
            /// The fields from here down to _createDispatchLoadPositionRequired back the
            /// create-dispatch properties below, and every bool among them starts false.
            /// </summary>
            private bool _createDispatchEmptyQtyOnLoad = false;
            /// <summary>
            /// _createDispatchCustomFieldName starts as "", so its getter returns "" rather than
            /// null until a value is assigned.
            /// </summary>
            private string _createDispatchCustomFieldName = "";
            private bool _DispatchLoadSizeUseOrder = false;
            private bool _useUnitDescInsteadOfCode = false;
            private bool _createDispatchClearPen = false;
            private bool _createDispatchClearDate = false;
            private bool _createDispatchClearTimeFirstLoad = false;
            private bool _createDispatchZeroQty = false;
            private bool _createDispatchLoadPositionRequired = false;
            /// <summary>
            /// The starting cap is 200. The setter of CreateDispatchMaxQty applies no bounds, so 0
            /// or a negative number is stored exactly as given.
            /// </summary>
            private int _createDispatchMaxQty = 200;
            /// <summary>
            /// _appendItemNotesToNotes starts false and backs AppendItemNotesToNotes.
            /// </summary>
            private bool _appendItemNotesToNotes = false;
            /// <summary>
            /// _weightDiffWarningPercent has no initializer, so it starts null. It backs
            /// WeightDiffWarningPercent, whose getter returns null until a percent is assigned.
            /// </summary>
            private int? _weightDiffWarningPercent;


            /// <summary>
            /// The enable flag, the alert email and the threshold are saved under separate keys by
            /// separate setters. Setting all three is up to three writes. If a later write fails,
            /// the earlier ones are still stored.
            /// </summary>
            public bool MobileWaitingTimeEnabled
            {
                // The getter only returns the field and does no storage read. It reports false
                // until a different value is assigned to the field.
                get
                {
                    return _mobileWaitingTimeEnabled;
                }
                set
                {
                    // Every setter here writes through SettingsHelper.SaveSetting first and
                    // updates the field second. If the save throws, the field keeps its old value,
                    // so the in-memory setting never runs ahead of what was written. Keep this
                    // order when adding or changing a setter.
                    if (value != _mobileWaitingTimeEnabled)
                    {
                        // Convert.ToString on a bool yields "True" or "False". That is the text
                        // stored under each flag key in this class.
                        SettingsHelper.SaveSetting("materialmobilewaitingtimeenabled", Convert.ToString(value), dc);
                        _mobileWaitingTimeEnabled = value;
                    }
                }

            }
            /// <summary>
            /// Holds the alert address text for waiting time exactly as assigned. The setter checks
            /// neither format nor emptiness, so "" or null is passed to SaveSetting like any other
            /// value.
            /// </summary>
            public string MobileWaitingTimeEmailTo
            {
                get
                {
                    return _mobileWaitingTimeEmailTo;
                }
                set
                {
                    // String != is an ordinal, case-sensitive comparison. Null and "" count as
                    // different, and so do values that differ only in case or in leading or
                    // trailing spaces. Each such change causes a write.
                    if (value != _mobileWaitingTimeEmailTo)
                    {
                        // The value is passed straight through. For a string this matches what
                        // Convert.ToString returns in the neighbouring setters, so the stored text
                        // is identical either way.
                        SettingsHelper.SaveSetting("materialmobilewaitingtimealertemailto", value, dc);
                        // If null is assigned and the save returns, the field becomes null. The
                        // getter can then return null even though the default was "".
                        _mobileWaitingTimeEmailTo = value;
                    }
                }

            }
            /// <summary>
            /// The threshold stays a string from end to end. Assigning "30" stores "30", and
            /// assigning "abc" stores "abc" in exactly the same way.
            /// </summary>
            public string MobileWaitingTimeAlertThreshold
            {
                get
                {
                    // The getter returns the raw text, so each caller parses it itself and must
                    // handle "" and non-numeric text.
                    return _mobileWaitingTimeAlertThreshold;
                }
                set
                {
                    if (value != _mobileWaitingTimeAlertThreshold)
                    {
                        // The threshold is stored as text. The setter accepts any string,
                        // including one that does not parse as a number.
                        SettingsHelper.SaveSetting("materialmobilewaitingtimealertthreshold", value, dc);
                        _mobileWaitingTimeAlertThreshold = value;
                    }
                }

            }
            /// <summary>
            /// Most create-dispatch flags from here down have their own key beginning
            /// "materialcreatedispatch". Each one is stored and changed independently of the
            /// others.
            /// </summary>
            public bool CreateDispatchEmptyQtyOnLoad
            {
                get
                {
                    return _createDispatchEmptyQtyOnLoad;
                }
                set
                {
                    // Assigning the same flag value twice in a row writes only once, because the
                    // second assignment finds no change.
                    if (value != _createDispatchEmptyQtyOnLoad)
                    {
                        SettingsHelper.SaveSetting("materialcreatedispatchemptyqtyonload", Convert.ToString(value), dc);
                        _createDispatchEmptyQtyOnLoad = value;
                    }
                }

            }
            /// <summary>
            /// Stores a field name as free text. Nothing here checks that a field with this name
            /// exists.
            /// </summary>
            public string CreateDispatchCustomFieldName
            {
                get
                {
                    return _createDispatchCustomFieldName;
                }
                set
                {
                    // There is no change check before this call, so it runs on every assignment,
                    // including one that repeats the current value. Unlike the neighbouring
                    // create-dispatch keys, this key has no "material" prefix.
                    SettingsHelper.SaveSetting("createdispatchcustomfieldname", Convert.ToString(value), dc);
                    // The field is set even when it already held the same text, which in effect
                    // leaves it as it was.
                    _createDispatchCustomFieldName = value;
                }

            }
            /// <summary>
            /// The stored key is "materialdispatchloadsizeuseorder", without the create-dispatch
            /// part used by the keys around it.
            /// </summary>
            public bool DispatchLoadSizeUseOrder
            {
                get
                {
                    return _DispatchLoadSizeUseOrder;
                }
                set
                {
                    if (value != _DispatchLoadSizeUseOrder)
                    {
                        SettingsHelper.SaveSetting("materialdispatchloadsizeuseorder", Convert.ToString(value), dc);
                        _DispatchLoadSizeUseOrder = value;
                    }
                }

            }
            /// <summary>
            /// Stored on its own key. Switching it changes no unit field or other setting through
            /// this setter.
            /// </summary>
            public bool UseUnitDescInsteadOfCode
            {
                get
                {
                    return _useUnitDescInsteadOfCode;
                }
                set
                {
                    if (value != _useUnitDescInsteadOfCode)
                    {
                        SettingsHelper.SaveSetting("materialuseunitdescinsteadofcode", Convert.ToString(value), dc);
                        _useUnitDescInsteadOfCode = value;
                    }
                }

            }
            /// <summary>
            /// The clear-pen, clear-date and clear-time-of-first-load flags are three independent
            /// settings. Each is written only when its own value changes.
            /// </summary>
            public bool CreateDispatchClearPen
            {
                get
                {
                    return _createDispatchClearPen;
                }
                set
                {
                    if (value != _createDispatchClearPen)
                    {
                        SettingsHelper.SaveSetting("materialcreatedispatchclearpen", Convert.ToString(value), dc);
                        _createDispatchClearPen = value;
                    }
                }

            }
            /// <summary>
            /// Setting this flag to true changes neither CreateDispatchClearPen nor
            /// CreateDispatchClearTimeFirstLoad.
            /// </summary>
            public bool CreateDispatchClearDate
            {
                get
                {
                    return _createDispatchClearDate;
                }
                set
                {
                    if (value != _createDispatchClearDate)
                    {
                        SettingsHelper.SaveSetting("materialcreatedispatchcleardate", Convert.ToString(value), dc);
                        _createDispatchClearDate = value;
                    }
                }

            }
            public bool CreateDispatchClearTimeFirstLoad
            {
                get
                {
                    return _createDispatchClearTimeFirstLoad;
                }
                set
                {
                    if (value != _createDispatchClearTimeFirstLoad)
                    {
                        SettingsHelper.SaveSetting("materialcreatedispatchcleartimefirstload", Convert.ToString(value), dc);
                        _createDispatchClearTimeFirstLoad = value;
                    }
                }

            }
            /// <summary>
            /// CreateDispatchZeroQty is separate from CreateDispatchEmptyQtyOnLoad. Each has its
            /// own field and key, and neither setter reads the other.
            /// </summary>
            public bool CreateDispatchZeroQty
            {
                get
                {
                    return _createDispatchZeroQty;
                }
                set
                {
                    if (value != _createDispatchZeroQty)
                    {
                        SettingsHelper.SaveSetting("materialcreatedispatchzeroqty", Convert.ToString(value), dc);
                        _createDispatchZeroQty = value;
                    }
                }

            }
            /// <summary>
            /// Saved under "materialcreatedispatchloadpositionrequired". Changing false to true and
            /// back again gives two writes, one for each change.
            /// </summary>
            public bool CreateDispatchLoadPositionRequired
            {
                get
                {
                    return _createDispatchLoadPositionRequired;
                }
                set
                {
                    if (value != _createDispatchLoadPositionRequired)
                    {
                        SettingsHelper.SaveSetting("materialcreatedispatchloadpositionrequired", Convert.ToString(value), dc);
                        _createDispatchLoadPositionRequired = value;
                    }
                }

            }
            /// <summary>
            /// The getter returns 200 until a different cap is assigned. Assigning 200 while the
            /// field holds 200 writes nothing.
            /// </summary>
            public int CreateDispatchMaxQty
            {
                get
                {
                    return _createDispatchMaxQty;
                }
                set
                {
                    if (value != _createDispatchMaxQty)
                    {
                        // Convert.ToString on an int gives plain digits, with a leading "-" for
                        // negatives. For example, 200 is stored as "200".
                        SettingsHelper.SaveSetting("materialcreatedispatchmaxqty", Convert.ToString(value), dc);
                        _createDispatchMaxQty = value;
                    }
                }

            }
            /// <summary>
            /// The setter only records the flag. No notes are copied or joined here.
            /// </summary>
            public bool AppendItemNotesToNotes
            {
                get
                {
                    return _appendItemNotesToNotes;
                }
                set
                {
                    if (value != _appendItemNotesToNotes)
                    {
                        SettingsHelper.SaveSetting("materialappenditemnotestonotes", Convert.ToString(value), dc);
                        _appendItemNotesToNotes = value;
                    }
                }

            }
            /// <summary>
            /// A nullable percent, where null means no percent is set. Assigning 0 is a real value,
            /// distinct from null, and it is saved as "0".
            /// </summary>
            public int? WeightDiffWarningPercent
            {
                get
                {
                    // Callers must check HasValue before reading Value, because Value on a null
                    // int? throws InvalidOperationException.
                    return _weightDiffWarningPercent;
                }
                set
                {
                    // This is a lifted comparison on int?. Going from null to 5, or from 5 to
                    // null, counts as a change and is saved. Null to null does not.
                    if (value != _weightDiffWarningPercent)
                    {
                        // A null value goes through Convert.ToString(object), which returns an
                        // empty string, so clearing this setting saves "" rather than leaving the
                        // key absent. A value of 15 is saved as "15". Whatever reads the key back
                        // has to treat "" as no value.
                        SettingsHelper.SaveSetting("materialweightdiffwarningpercent", Convert.ToString(value), dc);
                        _weightDiffWarningPercent = value;
                    }
                }

            }


        }
        public partial class TradeObject
        {
            /// <summary>
            /// This setter calls no SaveSetting. It only swaps the field, so a newly assigned
            /// DisposalsObject is held in memory and nothing is written from here.
            /// </summary>
            public DisposalsObject Disposals
            {
                get
                {
                    return _disposals;
                }
                set
                {
                    if (value != _disposals)
                    {
                        _disposals = value;
                    }
                }
            }


            /// <summary>
            /// Trade settings follow the same save-then-assign order. Billing frequency keys use
            /// the shortened prefix "tradefreshow" rather than the property name. The key string
            /// alone decides the name a value is saved under.
            /// </summary>
            public bool ShowContractDuration
            {
                get
                {
                    return _showContractDuration;
                }
                set
                {
                    if (value != _showContractDuration)
                    {
                        // Saved under "tradeshowcontractduration", which is "trade" followed by
                        // the lowercased property name.
                        SettingsHelper.SaveSetting("tradeshowcontractduration", Convert.ToString(value), dc);
                        _showContractDuration = value;
                    }
                }
            }
            /// <summary>
            /// The DD in this name also appears in the key: "tradefreshowmonthlyadvancedd" here,
            /// against "tradefreshowmonthlyadvance" for FrequencyShowMonthlyAdvance. The DD option
            /// and the plain option are therefore stored apart.
            /// </summary>
            public bool FrequencyShowMonthlyAdvanceDD
            {
                get
                {
                    return _frequencyShowMonthlyAdvanceDD;
                }
                set
                {
                    // Each billing frequency option is its own flag under its own key. A setter
                    // touches only its own field. Nothing here keeps at least one frequency
                    // enabled, and turning one off leaves the others unchanged.
                    if (value != _frequencyShowMonthlyAdvanceDD)
                    {
                        SettingsHelper.SaveSetting("tradefreshowmonthlyadvancedd", Convert.ToString(value), dc);
                        _frequencyShowMonthlyAdvanceDD = value;
                    }
                }
            }
            /// <summary>
            /// The scheduled advance and scheduled arrears options have separate properties and
            /// keys. Turning one on does not turn the other off.
            /// </summary>
            public bool FrequencyShowMonthlyScheduledAdvance
            {
                get
                {
                    return _frequencyShowMonthlyScheduledAdvance;
                }
                set
                {
                    if (value != _frequencyShowMonthlyScheduledAdvance)
                    {
                        SettingsHelper.SaveSetting("tradefreshowmonthlyscheduledadvance", Convert.ToString(value), dc);
                        _frequencyShowMonthlyScheduledAdvance = value;
                    }
                }
            }
            /// <summary>
            /// This key differs from the FrequencyShowMonthlyScheduledAdvance key only by "arrears"
            /// in place of "advance".
            /// </summary>
            public bool FrequencyShowMonthlyScheduledArrears
            {
                get
                {
                    return _frequencyShowMonthlyScheduledArrears;
                }
                set
                {
                    if (value != _frequencyShowMonthlyScheduledArrears)
                    {
                        SettingsHelper.SaveSetting("tradefreshowmonthlyscheduledarrears", Convert.ToString(value), dc);
                        _frequencyShowMonthlyScheduledArrears = value;
                    }
                }
            }
            /// <summary>
            /// Quarterly scheduled advance is stored on its own key. That key starts
            /// "tradefreshowquarterly", like the other quarterly options.
            /// </summary>
            public bool FrequencyShowQuarterlyScheduledAdvance
            {
                get
                {
                    return _frequencyShowQuarterlyScheduledAdvance;
                }
                set
                {
                    if (value != _frequencyShowQuarterlyScheduledAdvance)
                    {
                        SettingsHelper.SaveSetting("tradefreshowquarterlyscheduledadvance", Convert.ToString(value), dc);
                        _frequencyShowQuarterlyScheduledAdvance = value;
                    }
                }
            }
            public bool FrequencyShowQuarterlyScheduledArrears
            {
                get
                {
                    return _frequencyShowQuarterlyScheduledArrears;
                }
                set
                {
                    if (value != _frequencyShowQuarterlyScheduledArrears)
                    {
                        SettingsHelper.SaveSetting("tradefreshowquarterlyscheduledarrears", Convert.ToString(value), dc);
                        _frequencyShowQuarterlyScheduledArrears = value;
                    }
                }
            }
            /// <summary>
            /// The six-month options use "sixmonth" in their keys, matching their property names.
            /// </summary>
            public bool FrequencyShowSixMonthScheduledAdvance
            {
                get
                {
                    return _frequencyShowSixMonthScheduledAdvance;
                }
                set
                {
                    if (value != _frequencyShowSixMonthScheduledAdvance)
                    {
                        SettingsHelper.SaveSetting("tradefreshowsixmonthscheduledadvance", Convert.ToString(value), dc);
                        _frequencyShowSixMonthScheduledAdvance = value;
                    }
                }
            }
            public bool FrequencyShowSixMonthScheduledArrears
            {
                get
                {
                    return _frequencyShowSixMonthScheduledArrears;
                }
                set
                {
                    if (value != _frequencyShowSixMonthScheduledArrears)
                    {
                        SettingsHelper.SaveSetting("tradefreshowsixmonthscheduledarrears", Convert.ToString(value), dc);
                        _frequencyShowSixMonthScheduledArrears = value;
                    }
                }
            }
            public bool FrequencyShowAnnualScheduledAdvance
            {
                get
                {
                    return _frequencyShowAnnualScheduledAdvance;
                }
                set
                {
                    if (value != _frequencyShowAnnualScheduledAdvance)
                    {
                        SettingsHelper.SaveSetting("tradefreshowannualscheduledadvance", Convert.ToString(value), dc);
                        _frequencyShowAnnualScheduledAdvance = value;
                    }
                }
            }

            /// <summary>
            /// From here on, each DD variant of the scheduled options keeps its own field and key,
            /// separate from the plain scheduled options above.
            /// </summary>
            public bool FrequencyShowMonthlyScheduledAdvanceDD
            {
                get
                {
                    return _frequencyShowMonthlyScheduledAdvanceDD;
                }
                set
                {
                    if (value != _frequencyShowMonthlyScheduledAdvanceDD)
                    {
                        SettingsHelper.SaveSetting("tradefreshowmonthlyscheduledadvancedd", Convert.ToString(value), dc);
                        _frequencyShowMonthlyScheduledAdvanceDD = value;
                    }
                }
            }
            public bool FrequencyShowMonthlyScheduledArrearsDD
            {
                get
                {
                    return _frequencyShowMonthlyScheduledArrearsDD;
                }
                set
                {
                    if (value != _frequencyShowMonthlyScheduledArrearsDD)
                    {
                        SettingsHelper.SaveSetting("tradefreshowmonthlyscheduledarrearsdd", Convert.ToString(value), dc);
                        _frequencyShowMonthlyScheduledArrearsDD = value;
                    }
                }
            }
            /// <summary>
            /// Changing this flag saves under the quarterly scheduled advance DD key alone.
            /// </summary>
            public bool FrequencyShowQuarterlyScheduledAdvanceDD
            {
                get
                {
                    return _frequencyShowQuarterlyScheduledAdvanceDD;
                }
                set
                {
                    if (value != _frequencyShowQuarterlyScheduledAdvanceDD)
                    {
                        SettingsHelper.SaveSetting("tradefreshowquarterlyscheduledadvancedd", Convert.ToString(value), dc);
                        _frequencyShowQuarterlyScheduledAdvanceDD = value;
                    }
                }
            }
            public bool FrequencyShowQuarterlyScheduledArrearsDD
            {
                get
                {
                    return _frequencyShowQuarterlyScheduledArrearsDD;
                }
                set
                {
                    if (value != _frequencyShowQuarterlyScheduledArrearsDD)
                    {
                        SettingsHelper.SaveSetting("tradefreshowquarterlyscheduledarrearsdd", Convert.ToString(value), dc);
                        _frequencyShowQuarterlyScheduledArrearsDD = value;
                    }
                }
            }
            public bool FrequencyShowSixMonthScheduledAdvanceDD
            {
                get
                {
                    return _frequencyShowSixMonthScheduledAdvanceDD;
                }
                set
                {
                    if (value != _frequencyShowSixMonthScheduledAdvanceDD)
                    {
                        SettingsHelper.SaveSetting("tradefreshowsixmonthscheduledadvancedd", Convert.ToString(value), dc);
                        _frequencyShowSixMonthScheduledAdvanceDD = value;
                    }
                }
            }
            public bool FrequencyShowSixMonthScheduledArrearsDD
            {
                get
                {
                    return _frequencyShowSixMonthScheduledArrearsDD;
                }
                set
                {
                    if (value != _frequencyShowSixMonthScheduledArrearsDD)
                    {
                        SettingsHelper.SaveSetting("tradefreshowsixmonthscheduledarrearsdd", Convert.ToString(value), dc);
                        _frequencyShowSixMonthScheduledArrearsDD = value;
                    }
                }
            }
            public bool FrequencyShowAnnualScheduledAdvanceDD
            {
                get
                {
                    return _frequencyShowAnnualScheduledAdvanceDD;
                }
                set
                {
                    if (value != _frequencyShowAnnualScheduledAdvanceDD)
                    {
                        SettingsHelper.SaveSetting("tradefreshowannualscheduledarrearsdd", Convert.ToString(value), dc);
                        _frequencyShowAnnualScheduledAdvanceDD = value;
                    }
                }
            }

            /// <summary>
            /// FrequencyShowMonthlyAdvance has no "scheduled" in its name or its key, so it is a
            /// different setting from FrequencyShowMonthlyScheduledAdvance.
            /// </summary>
            public bool FrequencyShowMonthlyAdvance
            {
                get
                {
                    return _frequencyShowMonthlyAdvance;
                }
                set
                {
                    if (value != _frequencyShowMonthlyAdvance)
                    {
                        SettingsHelper.SaveSetting("tradefreshowmonthlyadvance", Convert.ToString(value), dc);
                        _frequencyShowMonthlyAdvance = value;
                    }
                }
            }
            public bool FrequencyShowQuarterlyAdvance
            {
                get
                {
                    return _frequencyShowQuarterlyAdvance;
                }
                set
                {
                    if (value != _frequencyShowQuarterlyAdvance)
                    {
                        SettingsHelper.SaveSetting("tradefreshowquarterlyadvance", Convert.ToString(value), dc);
                        _frequencyShowQuarterlyAdvance = value;
                    }
                }
            }
            /// <summary>
            /// The DD and plain quarterly advance flags are separate, so both can be true at once.
            /// </summary>
            public bool FrequencyShowQuarterlyAdvanceDD
            {
                get
                {
                    return _frequencyShowQuarterlyAdvanceDD;
                }
                set
                {
                    if (value != _frequencyShowQuarterlyAdvanceDD)
                    {
                        SettingsHelper.SaveSetting("tradefreshowquarterlyadvancedd", Convert.ToString(value), dc);
                        _frequencyShowQuarterlyAdvanceDD = value;
                    }
                }
            }
            public bool FrequencyShowSixMonthAdvance
            {
                get
                {
                    return _frequencyShowSixMonthAdvance;
                }
                set
                {
                    if (value != _frequencyShowSixMonthAdvance)
                    {
                        SettingsHelper.SaveSetting("tradefreshowsixmonthadvance", Convert.ToString(value), dc);
                        _frequencyShowSixMonthAdvance = value;
                    }
                }
            }
            /// <summary>
            /// Six-month advance and six-month arrears are separate flags, and this code allows
            /// both to be false at the same time.
            /// </summary>
            public bool FrequencyShowSixMonthArrears
            {
                get
                {
                    return _frequencyShowSixMonthArrears;
                }
                set
                {
                    if (value != _frequencyShowSixMonthArrears)
                    {
                        SettingsHelper.SaveSetting("tradefreshowsixmontharrears", Convert.ToString(value), dc);
                        _frequencyShowSixMonthArrears = value;
                    }
                }
            }
            /// <summary>
            /// Monthly arrears DD has its own key. The plain monthly arrears flag follows below.
            /// </summary>
            public bool FrequencyShowMonthlyArrearsDD
            {
                get
                {
                    return _frequencyShowMonthlyArrearsDD;
                }
                set
                {
                    if (value != _frequencyShowMonthlyArrearsDD)
                    {
                        SettingsHelper.SaveSetting("tradefreshowmonthlyarrearsdd", Convert.ToString(value), dc);
                        _frequencyShowMonthlyArrearsDD = value;
                    }
                }
            }
            public bool FrequencyShowMonthlyArrears
            {
                get
                {
                    return _frequencyShowMonthlyArrears;
                }
                set
                {
                    if (value != _frequencyShowMonthlyArrears)
                    {
                        SettingsHelper.SaveSetting("tradefreshowmonthlyarrears", Convert.ToString(value), dc);
                        _frequencyShowMonthlyArrears = value;
                    }
                }
            }
            public bool FrequencyShowQuarterlyArrears
            {
                get
                {
                    return _frequencyShowQuarterlyArrears;
                }
                set
                {
                    if (value != _frequencyShowQuarterlyArrears)
                    {
                        SettingsHelper.SaveSetting("tradefreshowquarterlyarrears", Convert.ToString(value), dc);
                        _frequencyShowQuarterlyArrears = value;
                    }
                }
            }
            /// <summary>
            /// This name says twelve month, while its advance counterpart below says annual. Each
            /// key follows its own property name, here "tradefreshowtwelvemontharrears".
            /// </summary>
            public bool FrequencyShowTwelveMonthArrears
            {
                get
                {
                    return _frequencyShowTwelveMonthArrears;
                }
                set
                {
                    if (value != _frequencyShowTwelveMonthArrears)
                    {
                        SettingsHelper.SaveSetting("tradefreshowtwelvemontharrears", Convert.ToString(value), dc);
                        _frequencyShowTwelveMonthArrears = value;
                    }
                }
            }
            public bool FrequencyShowAnnualAdvance
            {
                get
                {
                    return _frequencyShowAnnualAdvance;
                }
                set
                {
                    if (value != _frequencyShowAnnualAdvance)
                    {
                        SettingsHelper.SaveSetting("tradefreshowannualadvance", Convert.ToString(value), dc);
                        _frequencyShowAnnualAdvance = value;
                    }
                }
            }
            /// <summary>
            /// Daily, weekly, monthly and individual are four more independent flags. Each is
            /// written under "tradefreshow" plus its lowercased name.
            /// </summary>
            public bool FrequencyShowDaily
            {
                get
                {
                    return _frequencyShowDaily;
                }
                set
                {
                    if (value != _frequencyShowDaily)
                    {
                        SettingsHelper.SaveSetting("tradefreshowdaily", Convert.ToString(value), dc);
                        _frequencyShowDaily = value;
                    }
                }
            }
            public bool FrequencyShowWeekly
            {
                get
                {
                    return _frequencyShowWeekly;
                }
                set
                {
                    if (value != _frequencyShowWeekly)
                    {
                        SettingsHelper.SaveSetting("tradefreshowweekly", Convert.ToString(value), dc);
                        _frequencyShowWeekly = value;
                    }
                }
            }
            public bool FrequencyShowMonthly
            {
                get
                {
                    return _frequencyShowMonthly;
                }
                set
                {
                    if (value != _frequencyShowMonthly)
                    {
                        SettingsHelper.SaveSetting("tradefreshowmonthly", Convert.ToString(value), dc);
                        _frequencyShowMonthly = value;
                    }
                }
            }
            /// <summary>
            /// Saved under "tradefreshowindividual". As with the other flags, a false value is
            /// passed to SaveSetting as the text "False".
            /// </summary>
            public bool FrequencyShowIndividual
            {
                get
                {
                    return _frequencyShowIndividual;
                }
                set
                {
                    if (value != _frequencyShowIndividual)
                    {
                        SettingsHelper.SaveSetting("tradefreshowindividual", Convert.ToString(value), dc);
                        _frequencyShowIndividual = value;
                    }
                }
            }

            /// <summary>
            /// A default flag stored like any other. This setter touches only its own field and
            /// this one key.
            /// </summary>
            public bool ReimburseUncollectedDefault
            {
                get
                {
                    return _reimburseUncollectedDefault;
                }
                set
                {
                    if (value != _reimburseUncollectedDefault)
                    {
                        SettingsHelper.SaveSetting("tradereimburseuncollecteddefault", Convert.ToString(value), dc);
                        _reimburseUncollectedDefault = value;
                    }
                }
            }
            /// <summary>
            /// No date parsing happens here, so text that is not a valid date is saved just as
            /// readily as a valid one.
            /// </summary>
            public string CollectionCycleStartDate
            {
                get
                {
                    return _collectionCycleStartDate;
                }
                set
                {
                    if (value != _collectionCycleStartDate)
                    {
                        // The start date is held as text and compared by exact characters. Two
                        // spellings of the same date count as a change and are written.
                        // Convert.ToString on a string returns it unchanged.
                        SettingsHelper.SaveSetting("tradecollectioncyclestartdate", Convert.ToString(value), dc);
                        _collectionCycleStartDate = value;
                    }
                }
            }
            /// <summary>
            /// Free text stored as given. This setter checks no list of allowed behaviours, so any
            /// string, including "" or null, is passed to SaveSetting.
            /// </summary>
            public string MaxCollectionsBehaviour
            {
                get
                {
                    return _maxCollectionsBehaviour;
                }
                set
                {
                    if (value != _maxCollectionsBehaviour)
                    {
                        SettingsHelper.SaveSetting("trademaxcollectionsbehaviour", Convert.ToString(value), dc);
                        _maxCollectionsBehaviour = value;
                    }
                }
            }

            /// <summary>
            /// The cycle length in weeks, held as an int. The getter returns whatever was last
            /// assigned, with no defaulting here.
            /// </summary>
            public int WeeksInCollectionCycle
            {
                get
                {
                    return _weeksInCollectionCycle;
                }
                set
                {
                    // The setter accepts any int, including 0 and negative numbers, and saves it
                    // as given.
                    if (value != _weeksInCollectionCycle)
                    {
                        // A week count of 4, for example, is stored as the text "4".
                        SettingsHelper.SaveSetting("tradeweeksincollectioncycle", Convert.ToString(value), dc);
                        _weeksInCollectionCycle = value;
                    }
                }
            }
            public bool AllowRoundDeleteViaTemplateMove
            {
                get
                {
                    return _allowRoundDeleteViaTemplateMove;
                }
                set
                {
                    if (value != _allowRoundDeleteViaTemplateMove)
                    {
                        SettingsHelper.SaveSetting("tradeallowrounddeleteviatemplatemove", Convert.ToString(value), dc);
                        _allowRoundDeleteViaTemplateMove = value;
                    }
                }
            }
            public bool TemplateOrderAdvanced
            {
                get
                {
                    return _templateOrderAdvanced;
                }
                set
                {
                    if (value != _templateOrderAdvanced)
                    {
                        SettingsHelper.SaveSetting("tradetemplateorderadvanced", Convert.ToString(value), dc);
                        _templateOrderAdvanced = value;
                    }
                }
            }
            /// <summary>
            /// Days to create rounds is text, while days to send rounds (below) is an int. Here "7"
            /// and "07" count as different and trigger a write. The text is not checked to be
            /// numeric.
            /// </summary>
            public string DaysInAdvanceToCreateRounds
            {
                // The getter hands back the text as stored. A caller that needs a day count must
                // parse it and handle non-numeric text.
                get
                {
                    return _daysInAdvanceToCreateRounds;
                }
                set
                {
                    if (value != _daysInAdvanceToCreateRounds)
                    {
                        SettingsHelper.SaveSetting("tradedaysinadvancetocreaterounds", Convert.ToString(value), dc);
                        _daysInAdvanceToCreateRounds = value;
                    }
                }
            }

            /// <summary>
            /// Unlike DaysInAdvanceToCreateRounds, this value is numeric, so comparisons and
            /// arithmetic need no parsing. 0 and negative numbers pass through the setter
            /// unchanged.
            /// </summary>
            public int DaysInAdvanceToSendRounds
            {
                get
                {
                    return _daysInAdvanceToSendRounds;
                }
                set
                {
                    if (value != _daysInAdvanceToSendRounds)
                    {
                        // This one is an int, so "07" cannot arise. A value of 7 is saved as "7".
                        SettingsHelper.SaveSetting("tradedaysinadvancetosendrounds", Convert.ToString(value), dc);
                        _daysInAdvanceToSendRounds = value;
                    }
                }
            }

            /// <summary>
            /// An int saved as its digits, for example 30 as "30". No unit conversion happens in
            /// this setter.
            /// </summary>
            public int AlertFirstCollTimeSpan
            {
                get
                {
                    return _alertFirstCollTimeSpan;
                }
                set
                {
                    if (value != _alertFirstCollTimeSpan)
                    {
                        // This key has an underscore after "trade", unlike its neighbours.
                        // Changing the string changes the name the value is saved under.
                        SettingsHelper.SaveSetting("trade_alertfirstcolltimespan", Convert.ToString(value), dc);
                        _alertFirstCollTimeSpan = value;
                    }
                }
            }
            /// <summary>
            /// Saved under "tradedocusenewpage". The key lowercases the DOC prefix of the property
            /// name.
            /// </summary>
            public bool DOCUseNewPage
            {
                get
                {
                    return _docUseNewPage;
                }
                set
                {
                    if (value != _docUseNewPage)
                    {
                        SettingsHelper.SaveSetting("tradedocusenewpage", Convert.ToString(value), dc);
                        // This flag and DutyOfCareNewEnabled are separate settings. Neither setter
                        // changes the other.
                        _docUseNewPage = value;
                    }
                }
            }
            public bool DutyOfCareNewEnabled
            {
                get
                {
                    return _dutyOfCareNewEnabled;
                }
                set
                {
                    if (value != _dutyOfCareNewEnabled)
                    {
                        // "True" or "False" is stored, the same as for the other flags.
                        SettingsHelper.SaveSetting("tradedutyofcarenewenabled", Convert.ToString(value), dc);
                        _dutyOfCareNewEnabled = value;
                    }
                }
            }

            /// <summary>
            /// The date text is never parsed here, so "" or any other string is accepted and saved.
            /// </summary>
            public string DutyOfCareDate
            {
                get
                {
                    return _dutyOfCareDate;
                }
                set
                {
                    if (value != _dutyOfCareDate)
                    {
                        // The date is held as text and compared by exact characters, in the same
                        // way as CollectionCycleStartDate.
                        SettingsHelper.SaveSetting("tradedutyofcaredate", Convert.ToString(value), dc);
                        _dutyOfCareDate = value;
                    }
                }
            }
            /// <summary>
            /// The setter accepts zero and negative prices and saves them. No bounds apply.
            /// </summary>
            public decimal DutyOfCarePrice
            {
                get
                {
                    // If the field holds 12.5 and 12.50 is assigned, nothing changes, so the
                    // getter still returns 12.5 with its original scale.
                    return _dutyOfCarePrice;
                }
                set
                {
                    // Decimal equality compares numeric value and ignores scale. Changing 12.5 to
                    // 12.50 counts as no change, so nothing is written and the stored text keeps
                    // its earlier form.
                    if (value != _dutyOfCarePrice)
                    {
                        // Convert.ToString on a decimal formats with the current thread culture,
                        // so 12.5 is saved as "12.5" under one culture and "12,5" under another. A
                        // reader parsing the stored text needs the same culture, or it may fail or
                        // misread the price.
                        SettingsHelper.SaveSetting("tradedutyofcareprice", Convert.ToString(value), dc);
                        _dutyOfCarePrice = value;
                    }
                }
            }
            /// <summary>
            /// Independent of DutyOfCarePrice. Each price has its own key, and changing one leaves
            /// the other as it was.
            /// </summary>
            public decimal DutyOfCareDailyPrice
            {
                get
                {
                    return _dutyOfCareDailyPrice;
                }
                set
                {
                    if (value != _dutyOfCareDailyPrice)
                    {
                        // The text is culture-formatted in the same way as DutyOfCarePrice, and
                        // the same scale rule applies. Changing 3.0 to 3.00 is no change.
                        SettingsHelper.SaveSetting("tradedutyofcaredailyprice", Convert.ToString(value), dc);
                        _dutyOfCareDailyPrice = value;
                    }
                }
            }
            /// <summary>
            /// A template number held as an int and saved as its digits.
            /// </summary>
            public int DutyOfCareTemplate
            {
                get
                {
                    return _dutyOfCareTemplate;
                }
                set
                {
                    if (value != _dutyOfCareTemplate)
                    {
                        // Convert.ToString on an int stores plain digits. The setter checks no
                        // range.
                        SettingsHelper.SaveSetting("tradedutyofcaretemplate", Convert.ToString(value), dc);
                        _dutyOfCareTemplate = value;
                    }
                }
            }
            /// <summary>
            /// The selected template is text compared ordinally. "A" and "a" count as different, so
            /// changing between them is written.
            /// </summary>
            public string SelectedDutyOfCare
            {
                get
                {
                    return _selectedDutyOfCare;
                }
                set
                {
                    if (value != _selectedDutyOfCare)
                    {
                        // The key is "selecteddoctemplate". It has no "trade" prefix and does not
                        // follow the property name. Editing it changes the name this value is
                        // saved under.
                        SettingsHelper.SaveSetting("selecteddoctemplate", Convert.ToString(value), dc);
                        _selectedDutyOfCare = value;
                    }
                }
            }
            /// <summary>
            /// Holds the product group names as a single string. The setter never splits the text,
            /// so any separator inside it is kept as typed.
            /// </summary>
            public string DocRunProductGroups
            {
                get
                {
                    return _docRunProductGroups;
                }
                set
                {
                    if (value != _docRunProductGroups)
                    {
                        // The key is "docrunproductgroupnames", not the property name. The whole
                        // string is saved as one value exactly as given.
                        SettingsHelper.SaveSetting("docrunproductgroupnames", Convert.ToString(value), dc);
                        _docRunProductGroups = value;
                    }
                }
            }
            /// <summary>
            /// Compared and saved as one whole string, so reordering the same values inside it
            /// counts as a change and is written.
            /// </summary>
            public string DoCGroupingValues
            {
                get
                {
                    return _doCGroupingValues;
                }
                set
                {
                    if (value != _doCGroupingValues)
                    {
                        // This key also has no "trade" prefix. The value is saved as one string
                        // exactly as assigned.
                        SettingsHelper.SaveSetting("docgroupingvalues", Convert.ToString(value), dc);
                        _doCGroupingValues = value;
                    }
                }
            }

            /// <summary>
            /// A plain flag stored under "tradeenabledutyofcareemails". Turning it on sends no
            /// email from this setter.
            /// </summary>
            public bool EnableDutyOfCareEmails
            {
                get
                {
                    return _enableDutyOfCareEmails;
                }
                set
                {
                    if (value != _enableDutyOfCareEmails)
                    {
                        // This flag is saved on its own key. Enabling it does not change any other
                        // duty-of-care setting through this setter.
                        SettingsHelper.SaveSetting("tradeenabledutyofcareemails", Convert.ToString(value), dc);
                        _enableDutyOfCareEmails = value;
                    }
                }
            }
        }
    }
}
