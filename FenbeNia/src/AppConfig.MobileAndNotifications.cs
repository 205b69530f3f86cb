/*
 * Holds configuration values as properties over private backing fields, spread across nested
 * partial classes of AppConfig: ticket review, batch, mobile, preferences, messenger,
 * notifications, lookups and suppliers. Each of their setters passes a fixed key, the new value's
 * ToString text and dc to SettingsHelper.SaveSetting, and only then stores the value in its field,
 * so a throw from the save leaves the old value in place. Most setters skip both steps when the
 * value equals the current one, but the lookups and suppliers setters save on every assignment.
 * The outer class also exposes the group objects as replaceable properties that save nothing
 * themselves, a static LoadingSettings flag and a static object.
 */
using System;
using Zalronia.Core;
using Zalronia.DataBase;
using System.Web;
using System.Data.SqlClient;

namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class TicketReviewObject
        {
            /// <summary>
            /// Starts true and is not saved when the object is built. On a fresh object, assigning
            /// true does nothing, while assigning false calls
            /// SaveSetting("ticketreviewshowmaterial", "False", dc) and then sets the field to
            /// false.
            /// </summary>
            private bool _showMaterial = true;
            public bool ShowMaterial
            {
                get { return _showMaterial; }
                set {
                    // Compares against the cached field, so assigning the same bool again never
                    // reaches SaveSetting; only a real change is saved.
                    if (value != _showMaterial)
                    {
                        // Saving comes before the field update: if SaveSetting throws, the getter
                        // still returns the previous value and the exception reaches the caller.
                        // bool.ToString produces "True" or "False".
                        SettingsHelper.SaveSetting("ticketreviewshowmaterial", value.ToString(), dc);
                        _showMaterial = value;
                    }
                }
            }

            /// <summary>
            /// Starts false, so the first call to SaveSetting happens only when true is assigned,
            /// writing "True" under "ticketreviewshowrmc".
            /// </summary>
            private bool _showRMC = false;
            public bool ShowRMC
            {
                get { return _showRMC; }
                set
                {
                    if (value != _showRMC)
                    {
                        SettingsHelper.SaveSetting("ticketreviewshowrmc", value.ToString(), dc);
                        _showRMC = value;
                    }
                }
            }

            /// <summary>
            /// The getter returns only the cached field and never calls SettingsHelper, so reads
            /// cost nothing and reflect the last successful assignment on this object.
            /// </summary>
            private bool _showSkips = false;
            public bool ShowSkips
            {
                get { return _showSkips; }
                set
                {
                    if (value != _showSkips)
                    {
                        SettingsHelper.SaveSetting("ticketreviewshowskips", value.ToString(), dc);
                        _showSkips = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "ticketreviewshowaddhoc". The key string is the only link to the saved
            /// entry, so renaming the property leaves the key unchanged.
            /// </summary>
            private bool _showAddHoc = false;
            public bool ShowAddHoc
            {
                get { return _showAddHoc; }
                set
                {
                    if (value != _showAddHoc)
                    {
                        SettingsHelper.SaveSetting("ticketreviewshowaddhoc", value.ToString(), dc);
                        _showAddHoc = value;
                    }
                }
            }

        }

        public partial class BatchObject
        {

            /// <summary>
            /// Starts false. Setting it to true writes "True" under "batchnopricethentaxalwaysinc",
            /// and setting it back to false writes "False".
            /// </summary>
            private bool _noPriceThenTaxAlwaysInc = false;
            public bool NoPriceThenTaxAlwaysInc
            {
                get { return _noPriceThenTaxAlwaysInc; }
                set
                {
                    if (value != _noPriceThenTaxAlwaysInc)
                    {
                        SettingsHelper.SaveSetting("batchnopricethentaxalwaysinc", value.ToString(), dc);
                        _noPriceThenTaxAlwaysInc = value;
                    }
                }
            }

            /// <summary>
            /// The field name carries a batch prefix that the property name lacks. The key is
            /// "batchallowpricerefreshifpricehasvalue", and the default false is only saved once a
            /// different value is assigned.
            /// </summary>
            private bool _batchAllowPriceRefreshIfPriceHasValue = false;
            public bool AllowPriceRefreshIfPriceHasValue
            {
                get { return _batchAllowPriceRefreshIfPriceHasValue; }
                set
                {
                    if (value != _batchAllowPriceRefreshIfPriceHasValue)
                    {
                        SettingsHelper.SaveSetting("batchallowpricerefreshifpricehasvalue", value.ToString(), dc);
                        _batchAllowPriceRefreshIfPriceHasValue = value;
                    }
                }
            }

        }

        public partial class MobileObject
        {
            /// <summary>
            /// Keys in this group are mostly written in the same PascalCase as the property, unlike
            /// the lowercase keys of the other groups. This one defaults to true.
            /// </summary>
            private bool _PinRestrictLogoutWithWorkInProgress = true;
            public bool PinRestrictLogoutWithWorkInProgress
            {
                get { return _PinRestrictLogoutWithWorkInProgress; }
                set
                {
                    if (value != _PinRestrictLogoutWithWorkInProgress)
                    {
                        SettingsHelper.SaveSetting("PinRestrictLogoutWithWorkInProgress", value.ToString(), dc);
                        _PinRestrictLogoutWithWorkInProgress = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to true. Assigning false writes "False" under "LogOutAtEndOfDay" and only
            /// then changes the field.
            /// </summary>
            private bool _LogOutAtEndOfDay = true;
            public bool LogOutAtEndOfDay
            {
                get { return _LogOutAtEndOfDay; }
                set
                {
                    if (value != _LogOutAtEndOfDay)
                    {
                        SettingsHelper.SaveSetting("LogOutAtEndOfDay", value.ToString(), dc);
                        _LogOutAtEndOfDay = value;
                    }
                }
            }

            /// <summary>
            /// Kept as text with no numeric parse or range check, so "2" or any other string is
            /// saved exactly as given. Strings compare by content here, so assigning a new "0" is a
            /// no-op. A null value differs from "0" and throws NullReferenceException at ToString
            /// before anything is saved or changed.
            /// </summary>
            private String _LogoutMidnightOffsetHours = "0";
            public String LogoutMidnightOffsetHours
            {
                get { return _LogoutMidnightOffsetHours; }
                set
                {
                    if (value != _LogoutMidnightOffsetHours)
                    {
                        SettingsHelper.SaveSetting("LogoutMidnightOffsetHours", value.ToString(), dc);
                        _LogoutMidnightOffsetHours = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It follows the same change-then-save pattern under the key
            /// "AllowDriverSignatureRetentionPerSession".
            /// </summary>
            private bool _AllowDriverSignatureRetentionPerSession = false;
            public bool AllowDriverSignatureRetentionPerSession
            {
                get { return _AllowDriverSignatureRetentionPerSession; }
                set
                {
                    if (value != _AllowDriverSignatureRetentionPerSession)
                    {
                        SettingsHelper.SaveSetting("AllowDriverSignatureRetentionPerSession", value.ToString(), dc);
                        _AllowDriverSignatureRetentionPerSession = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "AllowDisposalSiteChangeBeforeCompletion" only when the assigned bool
            /// differs from the cached one.
            /// </summary>
            private bool _AllowDisposalSiteChangeBeforeCompletion = false;
            public bool AllowDisposalSiteChangeBeforeCompletion
            {
                get { return _AllowDisposalSiteChangeBeforeCompletion; }
                set
                {
                    if (value != _AllowDisposalSiteChangeBeforeCompletion)
                    {
                        SettingsHelper.SaveSetting("AllowDisposalSiteChangeBeforeCompletion", value.ToString(), dc);
                        _AllowDisposalSiteChangeBeforeCompletion = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. The first save writes "True" under "CannotProceedIfTooMuchPaid".
            /// </summary>
            private bool _CannotProceedIfTooMuchPaid = false;
            public bool CannotProceedIfTooMuchPaid
            {
                get { return _CannotProceedIfTooMuchPaid; }
                set
                {
                    if (value != _CannotProceedIfTooMuchPaid)
                    {
                        SettingsHelper.SaveSetting("CannotProceedIfTooMuchPaid", value.ToString(), dc);
                        _CannotProceedIfTooMuchPaid = value;
                    }
                }
            }

            /// <summary>
            /// Only changes are saved, so toggling false, true, true writes once ("True") for the
            /// last two assignments together.
            /// </summary>
            private bool _IgnoreMandatedAnalysisOnSkipJob = false;
            public bool IgnoreMandatedAnalysisOnSkipJob
            {
                get { return _IgnoreMandatedAnalysisOnSkipJob; }
                set
                {
                    if (value != _IgnoreMandatedAnalysisOnSkipJob)
                    {
                        SettingsHelper.SaveSetting("IgnoreMandatedAnalysisOnSkipJob", value.ToString(), dc);
                        _IgnoreMandatedAnalysisOnSkipJob = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "RequireWasteAnalysisPicturesIfWasteTypeChange". This is separate from
            /// the multiple-components setting below, and each has its own key and field.
            /// </summary>
            private bool _RequireWasteAnalysisPicturesIfWasteTypeChange = false;
            public bool RequireWasteAnalysisPicturesIfWasteTypeChange
            {
                get { return _RequireWasteAnalysisPicturesIfWasteTypeChange; }
                set
                {
                    if (value != _RequireWasteAnalysisPicturesIfWasteTypeChange)
                    {
                        SettingsHelper.SaveSetting("RequireWasteAnalysisPicturesIfWasteTypeChange", value.ToString(), dc);
                        _RequireWasteAnalysisPicturesIfWasteTypeChange = value;
                    }
                }
            }

        /// <summary>
        /// Although indented like an outer member, this sits inside MobileObject's braces and is a
        /// MobileObject property with the same save-on-change rule.
        /// </summary>
        private bool _RequireWasteAnalysisPicturesIfMultipleComponents = false;
        public bool RequireWasteAnalysisPicturesIfMultipleComponents
        {
            get { return _RequireWasteAnalysisPicturesIfMultipleComponents; }
            set
            {
                if (value != _RequireWasteAnalysisPicturesIfMultipleComponents)
                {
                    SettingsHelper.SaveSetting("RequireWasteAnalysisPicturesIfMultipleComponents", value.ToString(), dc);
                    _RequireWasteAnalysisPicturesIfMultipleComponents = value;
                }
            }
        }

        /// <summary>
        /// Defaults to false. Its key "AutoFillDisposalOffSiteTime" matches the property name
        /// exactly.
        /// </summary>
        private bool _AutoFillDisposalOffSiteTime = false;
            public bool AutoFillDisposalOffSiteTime
            {
                get { return _AutoFillDisposalOffSiteTime; }
                set
                {
                    if (value != _AutoFillDisposalOffSiteTime)
                    {
                        SettingsHelper.SaveSetting("AutoFillDisposalOffSiteTime", value.ToString(), dc);
                        _AutoFillDisposalOffSiteTime = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. Assigning true calls
            /// SaveSetting("DisposalsCaptureOnAndOffSiteTime", "True", dc) before updating the
            /// field.
            /// </summary>
            private bool _DisposalsCaptureOnAndOffSiteTime = false;
            public bool DisposalsCaptureOnAndOffSiteTime
            {
                get { return _DisposalsCaptureOnAndOffSiteTime; }
                set
                {
                    if (value != _DisposalsCaptureOnAndOffSiteTime)
                    {
                        SettingsHelper.SaveSetting("DisposalsCaptureOnAndOffSiteTime", value.ToString(), dc);
                        _DisposalsCaptureOnAndOffSiteTime = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "RequireDisposalPictures". Because of the equality guard, a repeated
            /// assignment of the current value is not saved again.
            /// </summary>
            private bool _RequireDisposalPictures = false;
            public bool RequireDisposalPictures
            {
                get { return _RequireDisposalPictures; }
                set
                {
                    if (value != _RequireDisposalPictures)
                    {
                        SettingsHelper.SaveSetting("RequireDisposalPictures", value.ToString(), dc);
                        _RequireDisposalPictures = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "AllowMultipleSimultaneousDisposals" when
            /// changed.
            /// </summary>
            private bool _AllowMultipleSimultaneousDisposals = false;
            public bool AllowMultipleSimultaneousDisposals
            {
                get { return _AllowMultipleSimultaneousDisposals; }
                set
                {
                    if (value != _AllowMultipleSimultaneousDisposals)
                    {
                        SettingsHelper.SaveSetting("AllowMultipleSimultaneousDisposals", value.ToString(), dc);
                        _AllowMultipleSimultaneousDisposals = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to false. The property follows after a blank line and saves under
            /// "EnforceWeightsForPayByWeightCollections".
            /// </summary>
            private bool _EnforceWeightsForPayByWeightCollections = false;

            public bool EnforceWeightsForPayByWeightCollections
            {
                get { return _EnforceWeightsForPayByWeightCollections; }
                set
                {
                    if (value != _EnforceWeightsForPayByWeightCollections)
                    {
                        SettingsHelper.SaveSetting("EnforceWeightsForPayByWeightCollections", value.ToString(), dc);
                        _EnforceWeightsForPayByWeightCollections = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "TradeEnforcePhotosOnJobsWithExceptions"; the default false is not
            /// written until a different value is assigned.
            /// </summary>
            private bool _TradeEnforcePhotosOnJobsWithExceptions = false;
            public bool TradeEnforcePhotosOnJobsWithExceptions
            {
                get { return _TradeEnforcePhotosOnJobsWithExceptions; }
                set
                {
                    if (value != _TradeEnforcePhotosOnJobsWithExceptions)
                    {
                        SettingsHelper.SaveSetting("TradeEnforcePhotosOnJobsWithExceptions", value.ToString(), dc);
                        _TradeEnforcePhotosOnJobsWithExceptions = value;
                    }
                }
            }
            
            /// <summary>
            /// Defaults to false. Its key matches the property name
            /// "MobileTradeEnforceVehicleChecksOnEndOfRound".
            /// </summary>
            private bool _MobileTradeEnforceVehicleChecksOnEndOfRound = false;
            public bool MobileTradeEnforceVehicleChecksOnEndOfRound
            {
                get { return _MobileTradeEnforceVehicleChecksOnEndOfRound; }
                set
                {
                    if (value != _MobileTradeEnforceVehicleChecksOnEndOfRound)
                    {
                        SettingsHelper.SaveSetting("MobileTradeEnforceVehicleChecksOnEndOfRound", value.ToString(), dc);
                        _MobileTradeEnforceVehicleChecksOnEndOfRound = value;
                    }
                }
            }
            
            /// <summary>
            /// The field and key use "VehicleCheckEnforcePhotosForFailedChecks" without the
            /// "Mobile" prefix that the property name has. Code reading the saved entry by key must
            /// use the key text.
            /// </summary>
            private bool _VehicleCheckEnforcePhotosForFailedChecks = false;
            public bool MobileVehicleCheckEnforcePhotosForFailedChecks
            {
                get { return _VehicleCheckEnforcePhotosForFailedChecks; }
                set
                {
                    if (value != _VehicleCheckEnforcePhotosForFailedChecks)
                    {
                        SettingsHelper.SaveSetting("VehicleCheckEnforcePhotosForFailedChecks", value.ToString(), dc);
                        _VehicleCheckEnforcePhotosForFailedChecks = value;
                    }
                }
            }

            /// <summary>
            /// The key adds a "Mobile" prefix that the property and field names lack:
            /// "MobileTradePreventUnexplainedIncompleteCollections".
            /// </summary>
            private bool _TradePreventUnexplainedIncompleteCollections = false;
            public bool TradePreventUnexplainedIncompleteCollections
            {
                get { return _TradePreventUnexplainedIncompleteCollections; }
                set
                {
                    if (value != _TradePreventUnexplainedIncompleteCollections)
                    {
                        SettingsHelper.SaveSetting("MobileTradePreventUnexplainedIncompleteCollections", value.ToString(), dc);
                        _TradePreventUnexplainedIncompleteCollections = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "MobileShowTCSkip".
            /// </summary>
            private bool _MobileShowTCSkip = false;
            public bool MobileShowTCSkip
            {
                get { return _MobileShowTCSkip; }
                set
                {
                    if (value != _MobileShowTCSkip)
                    {
                        SettingsHelper.SaveSetting("MobileShowTCSkip", value.ToString(), dc);
                        _MobileShowTCSkip = value;
                    }
                }
            }

            /// <summary>
            /// Field, property and key are named differently: the field is _MobileTCSkipLabel,
            /// while the property and key are MobileSkipTCsLabel. The value defaults to an empty
            /// string, which is not saved until changed, and a null assignment throws at ToString.
            /// </summary>
            private String _MobileTCSkipLabel = "";
            public String MobileSkipTCsLabel
            {
                get { return _MobileTCSkipLabel; }
                set
                {
                    if (value != _MobileTCSkipLabel)
                    {
                        SettingsHelper.SaveSetting("MobileSkipTCsLabel", value.ToString(), dc);
                        _MobileTCSkipLabel = value;
                    }
                }
            }

            /// <summary>
            /// Holds free text defaulting to empty. Any non-null change is saved verbatim under
            /// "MobileSkipTCs", with no length or content check.
            /// </summary>
            private String _MobileSkipTCs = "";
            public String MobileSkipTCs
            {
                get { return _MobileSkipTCs; }
                set
                {
                    if (value != _MobileSkipTCs)
                    {
                        SettingsHelper.SaveSetting("MobileSkipTCs", value.ToString(), dc);
                        _MobileSkipTCs = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "MobileShowTCTrade".
            /// </summary>
            private bool _MobileShowTCTrade = false;
            public bool MobileShowTCTrade
            {
                get { return _MobileShowTCTrade; }
                set
                {
                    if (value != _MobileShowTCTrade)
                    {
                        SettingsHelper.SaveSetting("MobileShowTCTrade", value.ToString(), dc);
                        _MobileShowTCTrade = value;
                    }
                }
            }

            /// <summary>
            /// An empty-string default, compared by content, so assigning "" again does nothing.
            /// Saved under "MobileTradeTCsLabel".
            /// </summary>
            private String _MobileTradeTCsLabel = "";
            public String MobileTradeTCsLabel
            {
                get { return _MobileTradeTCsLabel; }
                set
                {
                    if (value != _MobileTradeTCsLabel)
                    {
                        SettingsHelper.SaveSetting("MobileTradeTCsLabel", value.ToString(), dc);
                        _MobileTradeTCsLabel = value;
                    }
                }
            }

            /// <summary>
            /// Text defaulting to empty, saved verbatim under "MobileTradeTCs" on change; a null
            /// assignment throws before the save.
            /// </summary>
            private String _MobileTradeTCs = "";
            public String MobileTradeTCs
            {
                get { return _MobileTradeTCs; }
                set
                {
                    if (value != _MobileTradeTCs)
                    {
                        SettingsHelper.SaveSetting("MobileTradeTCs", value.ToString(), dc);
                        _MobileTradeTCs = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "MobileShowTCMaterials".
            /// </summary>
            private bool _MobileShowTCMaterials = false;
            public bool MobileShowTCMaterials
            {
                get { return _MobileShowTCMaterials; }
                set
                {
                    if (value != _MobileShowTCMaterials)
                    {
                        SettingsHelper.SaveSetting("MobileShowTCMaterials", value.ToString(), dc);
                        _MobileShowTCMaterials = value;
                    }
                }
            }

            /// <summary>
            /// The property says "Materials" but the key is "MobileMaterialTCsLabel", in the
            /// singular. Any read by key uses the key text.
            /// </summary>
            private String _MobileMaterialsTCsLabel = "";
            public String MobileMaterialsTCsLabel
            {
                get { return _MobileMaterialsTCsLabel; }
                set
                {
                    if (value != _MobileMaterialsTCsLabel)
                    {
                        SettingsHelper.SaveSetting("MobileMaterialTCsLabel", value.ToString(), dc);
                        _MobileMaterialsTCsLabel = value;
                    }
                }
            }

            /// <summary>
            /// Text defaulting to empty, saved under "MobileMaterialTCs" when the content changes.
            /// </summary>
            private String _MobileMaterialTCs = "";
            public String MobileMaterialTCs
            {
                get { return _MobileMaterialTCs; }
                set
                {
                    if (value != _MobileMaterialTCs)
                    {
                        SettingsHelper.SaveSetting("MobileMaterialTCs", value.ToString(), dc);
                        _MobileMaterialTCs = value;
                    }
                }
            }
            /// <summary>
            /// An int defaulting to 0. int.ToString turns 7 into "7" for the save, and no range
            /// check is made, so negative values are saved as given.
            /// </summary>
            private int _BKsMnShowProcessedTicketsFromPrevDays = 0;
            public int BKsMnShowProcessedTicketsFromPrevDays
            {
                get { return _BKsMnShowProcessedTicketsFromPrevDays; }
                set
                {
                    if (value != _BKsMnShowProcessedTicketsFromPrevDays)
                    {
                        SettingsHelper.SaveSetting("BKsMnShowProcessedTicketsFromPrevDays", value.ToString(), dc);
                        _BKsMnShowProcessedTicketsFromPrevDays = value;
                    }
                }
            }

            /// <summary>
            /// Works like the processed-tickets count: 0 by default, saved as its decimal text only
            /// when the number changes.
            /// </summary>
            private int _BKsMnShowUnprocessedTicketsFromPrevDays = 0;
            public int BKsMnShowUnprocessedTicketsFromPrevDays
            {
                get { return _BKsMnShowUnprocessedTicketsFromPrevDays; }
                set
                {
                    if (value != _BKsMnShowUnprocessedTicketsFromPrevDays)
                    {
                        SettingsHelper.SaveSetting("BKsMnShowUnprocessedTicketsFromPrevDays", value.ToString(), dc);
                        _BKsMnShowUnprocessedTicketsFromPrevDays = value;
                    }
                }
            }


            /// <summary>
            /// Defaults to true, so the first save on a fresh object is "False" under
            /// "MobileBanksmanStockControlEnabled".
            /// </summary>
            private bool _MobileBanksmanStockControlEnabled = true;
            public bool MobileBanksmanStockControlEnabled
            {
                get { return _MobileBanksmanStockControlEnabled; }
                set
                {
                    if (value != _MobileBanksmanStockControlEnabled)
                    {
                        SettingsHelper.SaveSetting("MobileBanksmanStockControlEnabled", value.ToString(), dc);
                        _MobileBanksmanStockControlEnabled = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to true. It is saved under "MobileBanksmanWasteAnalyserEnabled" when
            /// changed.
            /// </summary>
            private bool _MobileBanksmanWasteAnalyserEnabled = true;
            public bool MobileBanksmanWasteAnalyserEnabled
            {
                get { return _MobileBanksmanWasteAnalyserEnabled; }
                set
                {
                    if (value != _MobileBanksmanWasteAnalyserEnabled)
                    {
                        SettingsHelper.SaveSetting("MobileBanksmanWasteAnalyserEnabled", value.ToString(), dc);
                        _MobileBanksmanWasteAnalyserEnabled = value;
                    }
                }
            }

            /// <summary>
            /// Unlike most keys in this group, this key is all lowercase:
            /// "mobileenableloadinglist".
            /// </summary>
            private bool _MobileEnableLoadingList = false;
            public bool MobileEnableLoadingList
            {
                get { return _MobileEnableLoadingList; }
                set
                {
                    if (value != _MobileEnableLoadingList)
                    {
                        SettingsHelper.SaveSetting("mobileenableloadinglist", value.ToString(), dc);
                        _MobileEnableLoadingList = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under the lowercase key "mobileenableloadanalysis".
            /// </summary>
            private bool _MobileEnableLoadAnalysis = false;
            public bool MobileEnableLoadAnalysis
            {
                get { return _MobileEnableLoadAnalysis; }
                set
                {
                    if (value != _MobileEnableLoadAnalysis)
                    {
                        SettingsHelper.SaveSetting("mobileenableloadanalysis", value.ToString(), dc);
                        _MobileEnableLoadAnalysis = value;
                    }
                }
            }

            /// <summary>
            /// An int defaulting to 0 with no range check. Setting 2 writes "2" under
            /// "mobile_defaultmessagingsystem".
            /// </summary>
            private int _defaultMessagingSystem = 0;
            public int DefaultMessagingSystem
            {
                get { return _defaultMessagingSystem; }
                set
                {
                    if (value != _defaultMessagingSystem)
                    {
                        SettingsHelper.SaveSetting("mobile_defaultmessagingsystem", value.ToString(), dc);
                        _defaultMessagingSystem = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "enableinboundhandheldmessagevalidation".
            /// </summary>
            private bool _EnableInboundHandheldMessageValidation = false;
            public bool EnableInboundHandheldMessageValidation
            {
                get { return _EnableInboundHandheldMessageValidation; }
                set
                {
                    if (value != _EnableInboundHandheldMessageValidation)
                    {
                        SettingsHelper.SaveSetting("enableinboundhandheldmessagevalidation", value.ToString(), dc);
                        _EnableInboundHandheldMessageValidation = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "enableinboundhandheldexceptionalerts".
            /// </summary>
            private bool _EnableInboundHandheldExceptionAlerts = false;
            public bool EnableInboundHandheldExceptionAlerts
            {
                get { return _EnableInboundHandheldExceptionAlerts; }
                set
                {
                    if (value != _EnableInboundHandheldExceptionAlerts)
                    {
                        SettingsHelper.SaveSetting("enableinboundhandheldexceptionalerts", value.ToString(), dc);
                        _EnableInboundHandheldExceptionAlerts = value;
                    }
                }
            }

            /// <summary>
            /// An enum setting. ToString saves the member name, so the default is written as
            /// "ManifestedWithNoConEntries"; a value cast from an int that matches no defined
            /// member is saved as its digits.
            /// </summary>
            private JobAssociatedTicketNosValueModes _AssociatedTicketNoStorageModeMaterials = JobAssociatedTicketNosValueModes.ManifestedWithNoConEntries;
            public JobAssociatedTicketNosValueModes AssociatedTicketNoStorageModeMaterials
            {
                get { return _AssociatedTicketNoStorageModeMaterials; }
                set
                {
                    if (value != _AssociatedTicketNoStorageModeMaterials)
                    {
                        SettingsHelper.SaveSetting("associatedticketnostoragemodematerials", value.ToString(), dc);
                        _AssociatedTicketNoStorageModeMaterials = value;
                    }
                }
            }

            /// <summary>
            /// Same enum type and default as the materials mode, but with its own field and key,
            /// "associatedticketnostoragemodemobilesite", so the two can differ.
            /// </summary>
            private JobAssociatedTicketNosValueModes _AssociatedTicketNoStorageModeMobileSite = JobAssociatedTicketNosValueModes.ManifestedWithNoConEntries;
            public JobAssociatedTicketNosValueModes AssociatedTicketNoStorageModeMobileSite
            {
                get { return _AssociatedTicketNoStorageModeMobileSite; }
                set
                {
                    if (value != _AssociatedTicketNoStorageModeMobileSite)
                    {
                        SettingsHelper.SaveSetting("associatedticketnostoragemodemobilesite", value.ToString(), dc);
                        _AssociatedTicketNoStorageModeMobileSite = value;
                    }
                }
            }
            
        }

        public partial class PreferencesObject
        {
            /// <summary>
            /// Defaults to "M" as plain text, with no check against a set of allowed units; any
            /// non-null string is saved as given.
            /// </summary>
            private string _generalDistanceUnit = "M";
            		public string GeneralDistanceUnit
            		{
            			get { return _generalDistanceUnit; }
                        set
                        {
                            if (value != _generalDistanceUnit)
                            {
                                SettingsHelper.SaveSetting("generaldistanceunit", value.ToString(), dc);
                                _generalDistanceUnit = value;
                            }
                        }
            		}

            /// <summary>
            /// Defaults to true. Assigning false writes "False" under
            /// "shownonlivesuppliersinpopsearch".
            /// </summary>
            private bool _showNonLiveSuppliersInPopSearch = true;
            public bool ShowNonLiveSuppliersInPopSearch
            {
                get { return _showNonLiveSuppliersInPopSearch; }
                set
                {
                    if (value != _showNonLiveSuppliersInPopSearch)
                    {
                        SettingsHelper.SaveSetting("shownonlivesuppliersinpopsearch", value.ToString(), dc);
                        _showNonLiveSuppliersInPopSearch = value;
                    }
                }
            }

            /// <summary>
            /// Saved under the key "shownonlivesuppluerstatusinpopsearch", which any read by key
            /// must match character for character. The value defaults to empty.
            /// </summary>
            private string _showNonLiveSupplierStatusInPopSearch = "";
            public string ShowNonLiveSupplierStatusInPopSearch
            {
                get { return _showNonLiveSupplierStatusInPopSearch; }
                set
                {
                    if (value != _showNonLiveSupplierStatusInPopSearch)
                    {
                        SettingsHelper.SaveSetting("shownonlivesuppluerstatusinpopsearch", value.ToString(), dc);
                        _showNonLiveSupplierStatusInPopSearch = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to 500 and has no bounds check, so 0 or negative limits are saved as given;
            /// setting 250 writes "250".
            /// </summary>
            private int _customerOrderNoCharLimit = 500;
            public int CustomerOrderNoCharLimit
            {
                get { return _customerOrderNoCharLimit; }
                set
                {
                    if (value != _customerOrderNoCharLimit)
                    {
                        SettingsHelper.SaveSetting("customerordernocharlimit", value.ToString(), dc);
                        _customerOrderNoCharLimit = value;
                    }
                }
            }
        }

        public partial class MessengerObject
        {
            /// <summary>
            /// Defaults to false. This is a separate field from NotificationsObject's _enabled and
            /// is saved under "messengerenabled".
            /// </summary>
            private bool _enabled = false;
            public bool Enabled
            {
                get { return _enabled; }
                set
                {
                    if (value != _enabled)
                    {
                        SettingsHelper.SaveSetting("messengerenabled", value.ToString(), dc);
                        _enabled = value;
                    }
                }
            }
        }

        public partial class NotificationsObject
        {

            /// <summary>
            /// Saved under the key "nottificationsenabled", which must be matched exactly by
            /// anything reading it. The value defaults to false.
            /// </summary>
            private bool _enabled = false;
            public bool Enabled
            {
                get { return _enabled; }
                set
                {
                    if (value != _enabled)
                    {
                        SettingsHelper.SaveSetting("nottificationsenabled", value.ToString(), dc);
                        _enabled = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "noticemobilevehicleassignmentchanged".
            /// </summary>
            private bool _mobileVehicleAssignmentChanged = false;
            public bool MobileVehicleAssignmentChanged
            {
                get { return _mobileVehicleAssignmentChanged; }
                set
                {
                    if (value != _mobileVehicleAssignmentChanged)
                    {
                        SettingsHelper.SaveSetting("noticemobilevehicleassignmentchanged", value.ToString(), dc);
                        _mobileVehicleAssignmentChanged = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "noticecreatemobilewastediffcase".
            /// </summary>
            private bool _createMobileWasteDiffCase = false;
            public bool CreateMobileWasteDiffCase
            {
                get { return _createMobileWasteDiffCase; }
                set
                {
                    if (value != _createMobileWasteDiffCase)
                    {
                        SettingsHelper.SaveSetting("noticecreatemobilewastediffcase", value.ToString(), dc);
                        _createMobileWasteDiffCase = value;
                    }
                }
            }

            /// <summary>
            /// A string defaulting to empty, with no format check; any non-null change is saved as
            /// given under "mobilefeedbackrating".
            /// </summary>
            private string _mobileFeedbackRating = "";
            public string MobileFeedbackRating
            {
                get { return _mobileFeedbackRating; }
                set
                {
                    if (value != _mobileFeedbackRating)
                    {
                        SettingsHelper.SaveSetting("mobilefeedbackrating", value.ToString(), dc);
                        _mobileFeedbackRating = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "noticecreatejobcancelledcase".
            /// </summary>
            private bool _createJobCancelledCase = false;
            public bool CreateJobCancelledCase
            {
                get { return _createJobCancelledCase; }
                set
                {
                    if (value != _createJobCancelledCase)
                    {
                        SettingsHelper.SaveSetting("noticecreatejobcancelledcase", value.ToString(), dc);
                        _createJobCancelledCase = value;
                    }
                }
            }


            /// <summary>
            /// An int defaulting to 15, which is not saved until changed; setting 30 writes "30".
            /// No range check is made.
            /// </summary>
            private int _weighbridgeTimeOnSiteNotificationTime = 15;
            public int WeighbridgeTimeOnSiteNotificationTime
            {
                get { return _weighbridgeTimeOnSiteNotificationTime; }
                set
                {
                    if (value != _weighbridgeTimeOnSiteNotificationTime)
                    {
                        SettingsHelper.SaveSetting("weighbridgetimeonsitenotificationtime", value.ToString(), dc);
                        _weighbridgeTimeOnSiteNotificationTime = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "weighbridgeshowtimeonsitealertonscreen".
            /// </summary>
            private bool _weighbridgeShowTimeOnSiteAlertOnscreen = false;
            public bool WeighbridgeShowTimeOnSiteAlertOnscreen
            {
                get { return _weighbridgeShowTimeOnSiteAlertOnscreen; }
                set
                {
                    if (value != _weighbridgeShowTimeOnSiteAlertOnscreen)
                    {
                        SettingsHelper.SaveSetting("weighbridgeshowtimeonsitealertonscreen", value.ToString(), dc);
                        _weighbridgeShowTimeOnSiteAlertOnscreen = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "noticecreatecollectionexceptioncase".
            /// </summary>
            private bool _createCollectionExceptionCase = false;
            public bool CreateCollectionExceptionCase
            {
                get { return _createCollectionExceptionCase; }
                set
                {
                    if (value != _createCollectionExceptionCase)
                    {
                        SettingsHelper.SaveSetting("noticecreatecollectionexceptioncase", value.ToString(), dc);
                        _createCollectionExceptionCase = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "noticecreatecontainerweightcase".
            /// </summary>
            private bool _createContainerWeightCase = false;
            public bool CreateContainerWeightCase
            {
                get { return _createContainerWeightCase; }
                set
                {
                    if (value != _createContainerWeightCase)
                    {
                        SettingsHelper.SaveSetting("noticecreatecontainerweightcase", value.ToString(), dc);
                        _createContainerWeightCase = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. It is saved under "noticecreateadditionalcollectioncase".
            /// </summary>
            private bool _createAdditionalCollectionCase = false;
            public bool CreateAdditionalCollectionCase
            {
                get { return _createAdditionalCollectionCase; }
                set
                {
                    if (value != _createAdditionalCollectionCase)
                    {
                        SettingsHelper.SaveSetting("noticecreateadditionalcollectioncase", value.ToString(), dc);
                        _createAdditionalCollectionCase = value;
                    }
                }
            }
        }

        public partial class LookupsObject
        {
            /// <summary>
            /// Defaults to "Extra Description 1", which is not saved until something is assigned.
            /// </summary>
            private string _groupingLevel1Sub_ExtraDesc1Name = "Extra Description 1";
            public string GroupingLevel1Sub_ExtraDesc1Name
            {
                get { return _groupingLevel1Sub_ExtraDesc1Name; }
                set
                {
                    // There is no equality guard here, so every assignment calls SaveSetting, even
                    // when it repeats the current text. A null value throws at ToString before the
                    // field changes.
                    SettingsHelper.SaveSetting("groupinglevel1subextradesc1name", value.ToString(), dc);
                    _groupingLevel1Sub_ExtraDesc1Name = value;
                }
            }

            /// <summary>
            /// Defaults to "Extra Description 2". Like the first name, every assignment saves, with
            /// no check for an unchanged value.
            /// </summary>
            private string _groupingLevel1Sub_ExtraDesc2Name = "Extra Description 2";
            public string GroupingLevel1Sub_ExtraDesc2Name
            {
                get { return _groupingLevel1Sub_ExtraDesc2Name; }
                set
                {
                    SettingsHelper.SaveSetting("groupinglevel1subextradesc2name", value.ToString(), dc);
                    _groupingLevel1Sub_ExtraDesc2Name = value;
                }
            }

            /// <summary>
            /// Defaults to "Extra Description 3", saved on each assignment under
            /// "groupinglevel1subextradesc3name".
            /// </summary>
            private string _groupingLevel1Sub_ExtraDesc3Name = "Extra Description 3";
            public string GroupingLevel1Sub_ExtraDesc3Name
            {
                get { return _groupingLevel1Sub_ExtraDesc3Name; }
                set
                {
                    SettingsHelper.SaveSetting("groupinglevel1subextradesc3name", value.ToString(), dc);
                    _groupingLevel1Sub_ExtraDesc3Name = value;
                }
            }
        }

        public partial class SuppliersObject
        {
            /// <summary>
            /// Unlike most setters in this code, the supplier setters have no equality check, so
            /// assigning the same name twice calls SaveSetting twice.
            /// </summary>
            public string Ref1Name
            {
                get { return _ref1Name; }
                set
                {
                    // Saves first and then stores the value, so a failed save leaves the old name.
                    // A null value throws at ToString.
                    SettingsHelper.SaveSetting("supplierref1name", value.ToString(), dc);
                    _ref1Name = value;
                }
            }

            /// <summary>
            /// Saved unconditionally under "supplierref2name".
            /// </summary>
            public string Ref2Name
            {
                get { return _ref2Name; }
                set
                {
                    SettingsHelper.SaveSetting("supplierref2name", value.ToString(), dc);
                    _ref2Name = value;
                }
            }

            /// <summary>
            /// Saved unconditionally under "supplierref3name".
            /// </summary>
            public string Ref3Name
            {
                get { return _ref3Name; }
                set
                {
                    SettingsHelper.SaveSetting("supplierref3name", value.ToString(), dc);
                    _ref3Name = value;
                }
            }

            /// <summary>
            /// Saved unconditionally under "supplierref4name".
            /// </summary>
            public string Ref4Name
            {
                get { return _ref4Name; }
                set
                {
                    SettingsHelper.SaveSetting("supplierref4name", value.ToString(), dc);
                    _ref4Name = value;
                }
            }

            /// <summary>
            /// Saved unconditionally under "supplierref5name".
            /// </summary>
            public string Ref5Name
            {
                get { return _ref5Name; }
                set
                {
                    SettingsHelper.SaveSetting("supplierref5name", value.ToString(), dc);
                    _ref5Name = value;
                }
            }

            /// <summary>
            /// Saved unconditionally under "supplierref6name".
            /// </summary>
            public string Ref6Name
            {
                get { return _ref6Name; }
                set
                {
                    SettingsHelper.SaveSetting("supplierref6name", value.ToString(), dc);
                    _ref6Name = value;
                }
            }

            /// <summary>
            /// A bool saved as "True" or "False" under "supplierenablegrouplookup" on every
            /// assignment, changed or not.
            /// </summary>
            public bool EnableGroupLookup
            {
                get { return _enablegrouplookup; }
                set
                {
                    SettingsHelper.SaveSetting("supplierenablegrouplookup", value.ToString(), dc);
                    _enablegrouplookup = value;
                }
            }

        }

        /// <summary>
        /// Static, so a single flag is shared by every AppConfig instance and thread, and it starts
        /// false. None of the setters here read it; they save whether it is set or not.
        /// </summary>
        public static bool LoadingSettings = false;
        /// <summary>
        /// A single Object instance created when the type is initialized and shared by all
        /// AppConfig instances.
        /// </summary>
        private static object _syncRoot = new Object();


        /// <summary>
        /// Replaces the whole group object without calling SaveSetting. Saving happens only through
        /// the group's own property setters, and references callers already hold keep pointing at
        /// the previous object.
        /// </summary>
        public AppConfig.MessengerObject Messenger
        {
            get
            {
                return _messenger;
            }
            set
            {
                // The guard only skips reassigning the same object; nothing else happens either
                // way.
                if (value != _messenger)
                {
                    _messenger = value;
                }
            }
        }

        
        /// <summary>
        /// Swaps the notifications group object in memory only, with no settings written by this
        /// setter.
        /// </summary>
        public AppConfig.NotificationsObject Notifications
        {
            get
            {
                return _notifications;
            }
            set
            {
                if (value != _notifications)
                {
                    _notifications = value;
                }
            }
        }

        
        /// <summary>
        /// Swaps the lookups group object in memory only, with no save.
        /// </summary>
        public AppConfig.LookupsObject Lookups
        {
            get
            {
                return _lookups;
            }
            set
            {
                if (value != _lookups)
                {
                    _lookups = value;
                }
            }
        }

        
        /// <summary>
        /// Swaps the suppliers group object in memory only, with no save.
        /// </summary>
        public AppConfig.SuppliersObject Suppliers
        {
            get
            {
                return _suppliers;
            }
            set
            {
                if (value != _suppliers)
                {
                    _suppliers = value;
                }
            }
        }

        
        /// <summary>
        /// Swaps the outlets group object in memory only, with no save.
        /// </summary>
        public AppConfig.OutletsObject Outlets
        {
            get
            {
                return _outlets;
            }
            set
            {
                if (value != _outlets)
                {
                    _outlets = value;
                }
            }
        }

        /// <summary>
        /// An outer-class string setting saved under "rmcautoticketsendcontactsmsAccType" only when
        /// its content changes. A null value throws at ToString before the field changes.
        /// </summary>
        public String AutoTickSendContactSmsAccountType
        {
            get { return _autoTickSendContactSmsAccountType; }
            set {
                if (value != _autoTickSendContactSmsAccountType)
                {
                    SettingsHelper.SaveSetting("rmcautoticketsendcontactsmsAccType", value.ToString(), dc);
                    _autoTickSendContactSmsAccountType =  value;
                }
            }
        }
        /// <summary>
        /// Private, so only AppConfig code can use it. It pairs a Key and a Value string, and both
        /// stay null until assigned.
        /// </summary>
        private class BasicSetting
        {
            public String Key { get; set; }
            public String Value { get; set; }

        }
    }
}
