using System;
using System.Linq;

using Zalronia.Core;
using Zalronia.DataBase;
using System.Configuration;

namespace FenbeNia
{
    /// <summary>
    /// AppConfig
    /// This class holds Configuration Settings that are stored in the database.
    /// Changing a setting saves the new value.
    /// </summary>
    public partial class AppConfig
    {
        #region objects

        /// <summary>
        /// OperationsObject
        /// This class provides configuration Settings for operations
        /// </summary>
        public partial class OperationsObject
        {                                 
            /// <summary>
            /// The colour defaults below mix hex values and named colours, so anything that renders
            /// them must accept both forms.
            /// </summary>
            private string _mobileReceived = "#e8e8e8";

            private string _onRouteStatusColor = "pink";
                
            // orange
            private string _onSiteStatusColor = "orange";

            private string _mobileCompleteStatusColor = "green";

            /// <summary>
            /// This differs from the mobile complete colour, which is the named "green" where this
            /// is a hex value. The two completion states therefore show in different shades.
            /// </summary>
            private string _weighbridgeCompleteStatusColor = "#00AF11";

            // red
            private string _cancelledStatusColor = "red;color:#ffffff;";

            // purple
            private string _pouringStatusColor = "#8171f7";

            /// <summary>
            /// Background and foreground work as a pair, white text on red by default. Changing one
            /// without the other can leave the text hard to read.
            /// </summary>
            private string _deAssignedBackgroundColor = "#FF0000";
            private string _deAssignedForegroundColor = "#FFFFFF";

            /// <summary>
            /// This shares its default "#FFAA00" with the warning colours below, so by default
            /// portal jobs and warning states show the same shade.
            /// </summary>
            private string _jobFromPortalColour = "#FFAA00";

            // Delivery job colours
            private string _opsDeliveryBackgroundColor = "", _opsDeliveryForegroundColor = "";

            // Collection job colours
            private string _opsCollectionBackgroundColor = "", _opsCollectionForegroundColor = "";

            // Exchange Job colours
            private string _opsExchangeBackgroundColor = "", _opsExchangeForegroundColor = "";

            // WL Job colours
            private string _opsWLBackgroundColor = "", _opsWLForegroundColor = "";

            // Rep Job colours
            private string _opsRepBackgroundColor = "", _opsRepForegroundColor = "";

            // Various service colours
            private string _opsServiceBackgroundColor = "", _opsServiceForegroundColor = "";

            private string _queueOutboundDataStatusCriticalColor = "#F00000", _queueOutboundDataStatusWarningColor = "#FFAA00", _queueOutboundDataStatusGoodColor = "#00E313";

            /// <summary>
            /// Each threshold goes with the colour of the same name on the line above. The defaults
            /// keep critical (30) above warning (15) above good (0) minutes.
            /// </summary>
            private int _queueOutboundDataStatusCriticalMinutes = 30, _queueOutboundDataStatusWarningMinutes = 15, _queueOutboundDataStatusGoodMinutes = 0;


            // various handheld contact rules

            private string _handheldLastContactedCriticalColour = "#F00000", _handheldLastContactedWarningColour = "#FFAA00", _handheldLastContactedGoodColour = "#00E313";

            /// <summary>
            /// These follow the same layout as the outbound queue thresholds: critical 30, warning
            /// 15 and good 0 minutes, each paired with the colour of the same name above.
            /// </summary>
            private int _handheldLastContactedCriticalMinutes = 30, _handheldLastContactedWarningMinutes = 15, _handheldLastContactedGoodMinutes = 0;

            private string _jobDateUpdatedColour = "#EA00FF";

            private string _roundSheetTemplateId = "";

            private bool _mixedOpsUseInternalVehicles = true;



            private bool _displayEtaBox = false;


            private bool _displayMobileTimeFlags = true;

            private bool _allowAssignToVehiclesInPast = false;

            private bool _reverseExchangeDisplayOrder = false;

            private bool _displayExtJobInfo = false;

            private bool _showVehicleAllJobs = false;

            private bool _dontDeleteImmediately = false;


            private bool _HideAssignAllPO = false;

            private bool _AllowDeAssignEnRoute = false;

            private bool _allowJobAssignVehicleType = false;

            private string _defaultSortBy = "Date";

            private string _defaultVehicleSchedSortBy = "Date";

            private bool _showScheduledWasteTypeRow = false;

            private bool _showScheduledAccRow = true;

            private bool _showScheduledAddRow = true;

            private bool _showScheduledFullAddRow = false;

            private bool _showScheduledShortNotesRow = true;

            private bool _showScheduledJobTimeRow = false;
            private bool _showScheduledOutletRow = false;

            private bool _switchJobDateToScheduled = true;
            private bool _scheduledSwapZoneForPostcode = false;

            private bool _stopAccountOnstopAssign = false;
            private bool _stopAddressOnstopAssign = false;
            private bool _stopPortalUnacceptedAssign = false;
            private bool _showWasteDescription = false;

            private bool _showLastJobBinType = false;
            private bool _scheduledSwapZoneForShortNotes = false;
            private bool _scheduledSwapZoneForTown = false;
            private bool _scheduledSwapZoneForOutlet = false;
            private bool _hideAssignDateDiffQuestion = false;
            private bool _showCompletedOnVehicles = false;

            private bool _showPrintToRollPrinter = false;
            private bool _allowJobAssignOverLoadSize = false;

            private bool _blockAssignPaymentVerified = false;
            private bool _printSkipMaterialMode = false;
            private bool _printOnLocation = true;
            private bool _useNewSearchLayout = false;
            private bool _onDeassignPromptClearTipOutlet = false;
            private bool _onDeassignClearTipOutlet = true;
            private bool _allIncludeCompletedCount = false;
            private bool _allShowUnScheduledCount = false;
            private bool _hidePopNotes = false;
            private bool _hideRMCJobs = true;
            private bool _showOpsMultiVehicleScreen = false;
            private bool _useOpsMultiVehicleScreen = false;
            /// <summary>
            /// This setter pattern is used throughout. Nothing happens when the value equals the
            /// current one. Otherwise the new value is saved first and only then kept in the field,
            /// so if SaveSetting throws the object still holds the old value. Booleans are stored
            /// through bool.ToString(), which gives "True" or "False".
            /// </summary>
            public bool UseOpsMultiVehicleScreen { get { return _useOpsMultiVehicleScreen; } set { if (value != this._useOpsMultiVehicleScreen) { SettingsHelper.SaveSetting("opsusemultivehiclescreen", value.ToString(), AppConfig.dc); _useOpsMultiVehicleScreen = value; } } }
            private bool _stopLogoutFunction = true;
            public bool StopLogoutFunction { get { return _stopLogoutFunction; } set { if (value != this._stopLogoutFunction) { SettingsHelper.SaveSetting("opsstoplogoutfunction", value.ToString(), AppConfig.dc); _stopLogoutFunction = value; } } }
            private bool _useVehicleFleetNo = false;
            public bool UseVehicleFleetNo { get { return _useVehicleFleetNo; } set { if (value != this._useVehicleFleetNo) { SettingsHelper.SaveSetting("opsusevehiclefleetno", value.ToString(), AppConfig.dc); _useVehicleFleetNo = value; } } }

            private bool _materialUseStoredProc = true;
            public bool MaterialUseStoredProc { get { return _materialUseStoredProc; } set { if (value != this._materialUseStoredProc) { SettingsHelper.SaveSetting("opsmaterialusestoredproc", value.ToString(), AppConfig.dc); _materialUseStoredProc = value; } } }

            private int _vehicleListDelay = 1;
            /// <summary>
            /// The default is 1, and the key name gives the unit as seconds. The setter sets no
            /// lower bound.
            /// </summary>
            public int VehicleListDelay { get { return _vehicleListDelay; } set { if (value != this._vehicleListDelay) { SettingsHelper.SaveSetting("opsvehiclelistdelayseconds", value.ToString(), AppConfig.dc); _vehicleListDelay = value; } } }


            private int _statuscheckinterval = 10;
            /// <summary>
            /// The key name gives the unit as seconds, and the default is 10. Zero and negative
            /// values are accepted and saved unchanged.
            /// </summary>
            public int StatusCheckInterval { get { return _statuscheckinterval; } set { if (value != this._statuscheckinterval) { SettingsHelper.SaveSetting("opsstatuscheckintervalseconds", value.ToString(), AppConfig.dc); _statuscheckinterval = value; } } }
            private bool _timeViewUseTimeEstimateWidth = false;
            /// <summary>
            /// This key has no "ops" prefix, unlike its neighbours. The exact text is what links
            /// the property to its saved row.
            /// </summary>
            public bool TimeViewUseTimeEstimateWidth { get { return _timeViewUseTimeEstimateWidth; } set { if (value != this._timeViewUseTimeEstimateWidth) { SettingsHelper.SaveSetting("timeviewusetimeestimatewidth", value.ToString(), AppConfig.dc); _timeViewUseTimeEstimateWidth = value; } } }
            private string _jobsLimit = "";
                /// <summary>
                /// String setters call value.ToString(). Assign an empty string rather than null:
                /// null differs from a non-empty current value, reaches ToString() and throws
                /// NullReferenceException before anything is saved.
                /// </summary>
                public string JobsLimit { get { return _jobsLimit; } set { if (value != this._jobsLimit) { SettingsHelper.SaveSetting("opsjobslimit", value.ToString(), AppConfig.dc); _jobsLimit = value; } } }
            private int _autoScheduleDays = 15;
                /// <summary>
                /// This is stored as an integer with no range check, so zero or negative values are
                /// saved as given. The default is 15.
                /// </summary>
                public int AutoScheduleDays { get { return _autoScheduleDays; } set { if (value != this._autoScheduleDays) { SettingsHelper.SaveSetting("opsautoscheduledays", value.ToString(), AppConfig.dc); _autoScheduleDays = value; } } }
            private string _scheduleDaysInAdvance = "4";
                /// <summary>
                /// The number is kept as text, so the change check is a string comparison. "4" and
                /// "04" count as different and both trigger a save. Non-numeric text is stored
                /// exactly as given.
                /// </summary>
                public string ScheduleDaysInAdvance { get { return _scheduleDaysInAdvance; } set { if (value != this._scheduleDaysInAdvance) { SettingsHelper.SaveSetting("opsscheduledaysinadvance", value.ToString(), AppConfig.dc); _scheduleDaysInAdvance = value; } } }

            private bool _multiSetupShowOtherJobs = false;
                public bool MultiSetupShowOtherJobs { get { return _multiSetupShowOtherJobs; } set { if (value != this._multiSetupShowOtherJobs) { SettingsHelper.SaveSetting("opsmultisetupshowotherjobs", value.ToString(), AppConfig.dc); _multiSetupShowOtherJobs = value; } } }



            private bool _showTradeWeek = false;
                public bool ShowTradeWeek { get { return _showTradeWeek; } set { if (value != this._showTradeWeek) { SettingsHelper.SaveSetting("opsshowtradeweek", value.ToString(), AppConfig.dc); _showTradeWeek = value; } } }


            // ============ Outstanding Jobs Alert =========
            private bool _outstandingJobsAlertEnable = false;
                /// <summary>
                /// The alert keys have no "ops" prefix. Each of the five alert settings is saved
                /// independently, so enabling the alert does not require the address or time to be
                /// set first.
                /// </summary>
                public bool OutstandingJobsAlertEnable { get { return _outstandingJobsAlertEnable; } set { if (value != this._outstandingJobsAlertEnable) { SettingsHelper.SaveSetting("outstandingjobsalertenable", value.ToString(), AppConfig.dc); _outstandingJobsAlertEnable = value; } } }
            private string _outstandingJobsAlertEmailTo = "";
                /// <summary>
                /// The value is saved exactly as entered. The setter does not split, trim or check
                /// the addresses.
                /// </summary>
                public string OutstandingJobsAlertEmailTo { get { return _outstandingJobsAlertEmailTo; } set { if (value != this._outstandingJobsAlertEmailTo) { SettingsHelper.SaveSetting("outstandingjobsalertemailto", value.ToString(), AppConfig.dc); _outstandingJobsAlertEmailTo = value; } } }
            private string _outstandingJobsAlertTime = "";
                /// <summary>
                /// The default is an empty string. The value is stored as text with no time-format
                /// check.
                /// </summary>
                public string OutstandingJobsAlertTime { get { return _outstandingJobsAlertTime; } set { if (value != this._outstandingJobsAlertTime) { SettingsHelper.SaveSetting("outstandingjobsalerttime", value.ToString(), AppConfig.dc); _outstandingJobsAlertTime = value; } } }
            private string _outstandingJobsAlertDaysFrom = "0";
                /// <summary>
                /// The from/to pair is stored as two separate strings, "0" and "1" by default.
                /// Neither setter checks that "from" is not greater than "to". Both compare their
                /// values as text, not as numbers.
                /// </summary>
                public string OutstandingJobsAlertDaysFrom { get { return _outstandingJobsAlertDaysFrom; } set { if (value != this._outstandingJobsAlertDaysFrom) { SettingsHelper.SaveSetting("outstandingjobsalertdaysfrom", value.ToString(), AppConfig.dc); _outstandingJobsAlertDaysFrom = value; } } }
            private string _outstandingJobsAlertDaysTo = "1";
                public string OutstandingJobsAlertDaysTo { get { return _outstandingJobsAlertDaysTo; } set { if (value != this._outstandingJobsAlertDaysTo) { SettingsHelper.SaveSetting("outstandingjobsalertdaysto", value.ToString(), AppConfig.dc); _outstandingJobsAlertDaysTo = value; } } }
            // ======= End of outstanding job alert==============


            internal bool _AppServiceMobConnectivityStatusUpdaterEnabled = false;
                /// <summary>
                /// The backing field is internal, so a direct assignment from elsewhere in the
                /// assembly bypasses this setter and saves nothing. The key
                /// "appservicemobconnectivitystatusupdater" must stay exactly as written for the
                /// saved row to match.
                /// </summary>
                public bool AppServiceMobConnectivityStatusUpdaterEnabled {
                    get { return _AppServiceMobConnectivityStatusUpdaterEnabled; }
                    set { if (value != this._AppServiceMobConnectivityStatusUpdaterEnabled) { SettingsHelper.SaveSetting("appservicemobconnectivitystatusupdater", value.ToString(), AppConfig.dc);

                        
                        // The field changes only after SaveSetting returns, so a save that throws
                        // leaves the old value in place.
                        _AppServiceMobConnectivityStatusUpdaterEnabled = value;
                    } } }

            private bool _materialsAlwaysPopForOutletOnAssign = false;
                public bool MaterialsAlwaysPopForOutletOnAssign {
                get { return _materialsAlwaysPopForOutletOnAssign; }
                // This key uses the "operations_materials_" form rather than the "ops" prefix of
                // the surrounding settings. Saved rows depend on the exact key text.
                set { if (value != this._materialsAlwaysPopForOutletOnAssign) { SettingsHelper.SaveSetting("operations_materials_alwayspopforoutletonassign", value.ToString(), AppConfig.dc);


                        _materialsAlwaysPopForOutletOnAssign = value;
                } }
            }


            /// <summary>
            /// The field is internal, so code in the same assembly can assign it directly. That
            /// changes the in-memory rate without writing anything to the settings store. The
            /// default is 30, and the key name gives the unit as seconds.
            /// </summary>
            internal int _MobileConnectivityStatsUpdateRateInSeconds = 30;
            /// <summary>
            /// Unlike the other setters, this one saves on every assignment, even when the value is
            /// unchanged. It calls the SaveSetting overload that takes an extra true argument, so
            /// repeated assignment of the same rate still writes to the store each time.
            /// </summary>
            public int MobileConnectivityStatsUpdateRateInSeconds { get { return _MobileConnectivityStatsUpdateRateInSeconds; } set {
                    // save before updating

                    SettingsHelper.SaveSetting("appservicemobconnectivitystatsupdaterateseconds", value.ToString(), true, AppConfig.dc);

                    _MobileConnectivityStatsUpdateRateInSeconds = value;

                    
                } }


        }

        /// <summary>
        /// Settings for the vehicle-tracking service. Each setter saves straight away under a key
        /// starting "tracking", using the same compare, then save, then assign rule as the
        /// operations settings.
        /// </summary>
        public partial class TrackingObject
        {

            public string GetTrackingUrl()
            {
                // Null, empty, or values of 8 characters or fewer give an empty string, so callers
                // get "" rather than an exception.
                string returnValue = "";

                if (!string.IsNullOrEmpty(this.WebserviceUrl) && this.WebserviceUrl.Length > 8)
                {                    
                    // Any slash before index 8 is ignored. For a value with no scheme such as
                    // "abc/defgh/ij", the slash at 3 is skipped and the cut happens at the slash
                    // at 9, giving "abc/defgh".
                    int i = this.WebserviceUrl.IndexOf('/',8);

                    // A result of -1 means nothing follows the host, so the stored value is
                    // returned as it stands.
                    returnValue = i >= 0 ? this.WebserviceUrl.Substring(0, i) : this.WebserviceUrl;
                }

                return returnValue;
            }


            // services URL
            private string _dataExchangeUrl = "";
            /// <summary>
            /// This is separate from WebserviceUrl under its own key, so changing one never updates
            /// the other.
            /// </summary>
            public string DataExchangeUrl { get { return _dataExchangeUrl; } set { if (value != this._dataExchangeUrl) { SettingsHelper.SaveSetting("trackingdataexchangeurl", value.ToString(), AppConfig.dc); _dataExchangeUrl = value; } } }

            private string _url = "";
            /// <summary>
            /// GetTrackingUrl derives its result from this value only; DataExchangeUrl plays no
            /// part in it. The backing field _url does not follow the property name, but the key
            /// "trackingserviceurl" is what is stored.
            /// </summary>
            public string WebserviceUrl { get { return _url; } set { if (value != this._url) { SettingsHelper.SaveSetting("trackingserviceurl", value.ToString(), AppConfig.dc); _url = value; } } }

            // services username
            private string _webserviceUsername = "";
            public string WebserviceUsername { get { return _webserviceUsername; } set { if (value != this._webserviceUsername) { SettingsHelper.SaveSetting("trackingserviceusername", value.ToString(), AppConfig.dc); _webserviceUsername = value; } } }

            private string _webservicePassword = "";
            public string WebservicePassword { get { return _webservicePassword; } set { if (value != this._webservicePassword) { SettingsHelper.SaveSetting("trackingservicepassword", value.ToString(), AppConfig.dc); _webservicePassword = value; } } }
        }

        /// <summary>
        /// Credit Control settings
        /// </summary>
        public partial class CreditControlObject
        {
            /// <summary>
            /// Is extern ledger service enabled
            /// </summary>
            public bool EnableExternalIntegration { get { return _enableExternalIntegration; } set { if (value != this._enableExternalIntegration) { SettingsHelper.SaveSetting("ccenableexternalintegration", value.ToString(), AppConfig.dc); _enableExternalIntegration = value; } } }

            /// <summary>
            /// Selected extern ledger system
            /// </summary>
            public Zalronia.Core.LedgerSystem ExternalSystem { get { return _externalSystem; } set { if (value != this._externalSystem) { SettingsHelper.SaveSetting("ccexternalsystem", Convert.ToInt32(value).ToString(), AppConfig.dc); _externalSystem = value; } } }

            /// <summary>
            /// Selected Sage version number. There are options that differ in each version
            /// </summary>
            public string Version { get { return _version; } set { if (value != this._version) { SettingsHelper.SaveSetting("ccversionno", value, AppConfig.dc); _version = value; } } }
            
            /// <summary>
            /// Username for Sage account
            /// </summary>
            public string Username { get { return _username; } set { if (value != this._username) { SettingsHelper.SaveSetting("ccusername", value.ToString(), AppConfig.dc); _username = value; } } }
            
            /// <summary>
            /// Password to Sage Account
            /// </summary>
            public string Password { get { return _password; } set { if (value != this._password) { SettingsHelper.SaveSetting("ccpassword", value.ToString(), AppConfig.dc); _password = value; } } }
            
            /// <summary>
            /// Include space between sales analysis nominal codes
            /// </summary>
            public bool Includespacebetweensalesanalysisnominalcodes { get { return _includeSpaceBetweenSalesAnalysisNominalCodes; } 
                set { if (value != this._includeSpaceBetweenSalesAnalysisNominalCodes) { SettingsHelper.SaveSetting("ccincludespacebetweensalesanalysisnominalcodes", value.ToString(), AppConfig.dc); _includeSpaceBetweenSalesAnalysisNominalCodes = value; }

                } }

            /// <summary>
            /// Xero random code
            /// </summary>
            public string XeroConsumerKey { get { return _xeroConsumerKey; } set { if (value != this._xeroConsumerKey) { SettingsHelper.SaveSetting("xeroconsumerkey", value.ToString(), AppConfig.dc); _xeroConsumerKey = value; } } }
            /// <summary>
            /// Xero random code
            /// </summary>
            public string XeroConsumerSecret { get { return _xeroConsumerSecret; } set { if (value != this._xeroConsumerSecret) { SettingsHelper.SaveSetting("xeroconsumersecret", value.ToString(), AppConfig.dc); _xeroConsumerSecret = value; } } }

            /// <summary>
            /// Opera region
            /// </summary>
            public Zalronia.Core.Invoice.Opera.Region RegionOpera { get { return _regionOpera; } set { if (value != this._regionOpera) { SettingsHelper.SaveSetting("ccregionopera", value.ToString(), AppConfig.dc); _regionOpera = value; } } }
            
            /// <summary>
            /// Opera analysis territory zone or manager
            /// </summary>
            public string AnalysisTerritoryOpera { get { return string.IsNullOrEmpty(this._analysisTerritoryOpera)?"zone":this._analysisTerritoryOpera; } set { if (value != this._analysisTerritoryOpera) { SettingsHelper.SaveSetting("ccanalysisterritoryopera", value.ToString(), AppConfig.dc); _analysisTerritoryOpera = value; } } }

            /// <summary>
            /// Should a DBF file be created to import into Opera, in addition to the Department no and nominal code if it is available.
            /// </summary>
            public bool ExportOperaDBFFiles { get { return _exportOperaDBFFiles; } set { if (value != this._exportOperaDBFFiles) { SettingsHelper.SaveSetting("ccexportoperadbffiles", value.ToString(), AppConfig.dc); _exportOperaDBFFiles = value; } } }

            /// <summary>
            /// Which status code should an invoice be marked with in a Xero posting
            /// </summary>
            public string XeroInvoiceStatusCode { get { return string.IsNullOrEmpty(this._xeroInvoiceStatusCode)?"authorised":this._xeroInvoiceStatusCode; } set { if (value != this._xeroInvoiceStatusCode) { SettingsHelper.SaveSetting("xeroinvoicestatuscode", value.ToString(), AppConfig.dc); _xeroInvoiceStatusCode = value; } } }
            
            /// <summary>
            /// Use the Xero test environment
            /// </summary>
            public bool XeroUseTest { get { return _xeroUseTest; } set { if (value != this._xeroUseTest) { SettingsHelper.SaveSetting("xerousetest", value.ToString(), AppConfig.dc); _xeroUseTest = value; } } }

            /// <summary>
            /// Should exports only import thoose that have account numbers.
            /// </summary>
            public bool XeroOnlyImportWithAccountNumber { get { return _xeroOnlyImportWithAccountNumber; } set { if (value != this._xeroOnlyImportWithAccountNumber) { SettingsHelper.SaveSetting("xeroonlyimportwithaccountnumber", value.ToString(), AppConfig.dc); _xeroOnlyImportWithAccountNumber = value; } } }

            /// <summary>
            /// Are haulage items posted to in a seperate nominal. This is separte from the Haulage vat code and haulage deparment number as these may be the same as the product line
            /// </summary>
            public bool SplitHaulageNominalOpera { get { return _splitHaulageNominalOpera; } set { if (value != this._splitHaulageNominalOpera) { SettingsHelper.SaveSetting("ccsplithaulagenominalopera", value.ToString(), AppConfig.dc); _splitHaulageNominalOpera = value; } } }
            
            /// <summary>
            /// VAT if split is to seperate lines
            /// </summary>
            public bool SplitTaxNominal { get { return _splitTaxNominal; } set { if (value != this._splitTaxNominal) { SettingsHelper.SaveSetting("ccsplittaxnominal", value.ToString(), AppConfig.dc); _splitTaxNominal = value; } } }

            /// <summary>
            /// The stored key keeps the spelling "seperated". Changing that spelling in the key
            /// string would make the setter write to a different key from the one already holding
            /// the saved value.
            /// </summary>
            public bool UseSeperatedNominalOpera { get { return _useSeperatedNominalOpera; } set { if (value != this._useSeperatedNominalOpera) { SettingsHelper.SaveSetting("ccuseseperatednominalopera", value.ToString(), AppConfig.dc); _useSeperatedNominalOpera = value; } } }

            /// <summary>
            /// Sage variableShould the Department number be added to the posted detail item lines
            /// </summary>
            public bool IncludeDeptNoSage { get { return _includeDeptNoSage; } set { if (value != this._includeDeptNoSage) { SettingsHelper.SaveSetting("ccincludedeptnosage", value.ToString(), AppConfig.dc); _includeDeptNoSage = value; } } }

            /// <summary>
            /// Sage variable - Should haulage be posted on a seperate line
            /// </summary>
            public bool HaulageOnSeperateLineSage { get { return _haulageOnSeperateLineSage; } set { if (value != this._haulageOnSeperateLineSage) { SettingsHelper.SaveSetting("cchaulageonseperatelinesage", value.ToString(), AppConfig.dc); _haulageOnSeperateLineSage = value; } } }

            /// <summary>
            /// Should only sales invoices be posted to Sage. This does not impact the download, just the posting.
            /// </summary>
            public bool PostSIOnlySage { get { return _postSIOnlySage; } set { if (value != this._postSIOnlySage) { SettingsHelper.SaveSetting("ccpostsionlysage", value.ToString(), AppConfig.dc); _postSIOnlySage = value; } } }

            /// <summary>
            /// Wether or not zero value invoices should be posted to Sage.
            /// </summary>
            public bool PostZeroValInvoicesSage { get { return _postZeroValInvoicesSage; } set { if (value != this._postZeroValInvoicesSage) { SettingsHelper.SaveSetting("ccpostzerovalinvoicessage", value.ToString(), AppConfig.dc); _postZeroValInvoicesSage = value; } } }

            /// <summary>
            /// Can images be posted to an external receiveing provider
            /// </summary>
            public bool PostImagesToExternalProvider { get { return _postImagesToExternalProvider; } set { if (value != this._postImagesToExternalProvider) { SettingsHelper.SaveSetting("ccpostimagestoexternalprovider", value.ToString(), AppConfig.dc); _postImagesToExternalProvider = value; } } }

            /// <summary>
            /// Sage200 variable - Should the Terms table be updated
            /// </summary>
            public bool Sage200UseTermsQty { get { return _sage200UseTermsQty; } set { if (value != this._sage200UseTermsQty) { SettingsHelper.SaveSetting("ccpostingsage200usetermsqty", value.ToString(), AppConfig.dc); _sage200UseTermsQty = value; } } }

            /// <summary>
            /// Sage200 variable - Should the Haulage not be posted with the nominals.
            /// </summary>
            public bool Sage200PostHaulageNominals { get { return _sage200PostHaulageNominals; } set { if (value != this._sage200PostHaulageNominals) { SettingsHelper.SaveSetting("ccpostingsage200posthaulagenominals", value.ToString(), AppConfig.dc); _sage200PostHaulageNominals = value; } } }

            /// <summary>
            /// Sage200 variable - Should the Same product details be grouped onto one order line with the quantity, identified by the nominal code. 
            /// Note this will lose any required Cost Centre Values, as these are not required to be idetnical
            /// </summary>
            public bool Sage200GroupPostingByProductDepCostCentres { get { return _sage200GroupPostingByProductDepCostCentres; } set { if (value != this._sage200GroupPostingByProductDepCostCentres) { SettingsHelper.SaveSetting("ccpostingsage200grouppostingbyproductdepcostcentres", value.ToString(), AppConfig.dc); _sage200GroupPostingByProductDepCostCentres = value; } } }

            /// <summary>
            /// Sage200 variable - Should taxed values be subtracted from total values before posting. Needed to correct posted values when importing gross tax included totals
            /// </summary>
            public bool Sage200SubtractTaxFromNet { get { return _sage200SubtractTaxFromNet; } set { if (value != this._sage200SubtractTaxFromNet) { SettingsHelper.SaveSetting("ccpostingsage200subtracttaxfromnet", value.ToString(), AppConfig.dc); _sage200SubtractTaxFromNet = value; } } }

            /// <summary>
            /// Where are the Local Paths that downloads are to go into
            /// </summary>
            public string LocalPath { get { return _localPath; } set { if (value != this._localPath) { SettingsHelper.SaveSetting("cclocalpath", value.ToString(), AppConfig.dc); _localPath = value; } } }

            /// <summary>
            /// Where are the Local Paths that downloads are to go into
            /// </summary>
            public string LocalPath1 { get { return _localPath1; } set { if (value != this._localPath1) { SettingsHelper.SaveSetting("cclocalpath1", value.ToString(), AppConfig.dc); _localPath1 = value; } } }
            
            /// <summary>
            /// Where are the Local Paths that downloads are to go into
            /// </summary>
            public string LocalPath2 { get { return _localPath2; } set { if (value != this._localPath2) { SettingsHelper.SaveSetting("cclocalpath2", value.ToString(), AppConfig.dc); _localPath2 = value; } } }

            /// <summary>
            /// Where are the Local Paths that downloads are to go into
            /// </summary>
            public string LocalPath3 { get { return _localPath3; } set { if (value != this._localPath3) { SettingsHelper.SaveSetting("cclocalpath3", value.ToString(), AppConfig.dc); _localPath3 = value; } } }
            
            /// <summary>
            /// Where are the Local Paths that downloads are to go into
            /// </summary>
            public string LocalPath4 { get { return _localPath4; } set { if (value != this._localPath4) { SettingsHelper.SaveSetting("cclocalpath4", value.ToString(), AppConfig.dc); _localPath4 = value; } } }

            /// <summary>
            /// These three flags are stored under separate keys and set independently. None of
            /// these setters checks EnableExternalIntegration, so any of them can be true while
            /// that flag is false.
            /// </summary>
            public bool CreditLimitExternal { get { return _creditLimitExternal; } set { if (value != this._creditLimitExternal) { SettingsHelper.SaveSetting("cccreditlimitexternal", value.ToString(), AppConfig.dc); _creditLimitExternal = value; } } }
            public bool AccountStatusExternal { get { return _accountStatusExternal; } set { if (value != this._accountStatusExternal) { SettingsHelper.SaveSetting("ccaccountstatusexternal", value.ToString(), AppConfig.dc); _accountStatusExternal = value; } } }
            public bool AccountOnStopExternal { get { return _accountOnStopExternal; } set { if (value != this._accountOnStopExternal) { SettingsHelper.SaveSetting("ccaccountonstopexternal", value.ToString(), AppConfig.dc); _accountOnStopExternal = value; } } }
            
            /// <summary>
            /// If customer is commited (ie has already got debt) but its not above the limit, is a warning to be shown. 
            /// If commited amount is below customer credit limit but even on creation then the commited amount is above 
            /// the credit limit this check is performed.
            /// Currently this only shows a warning to the user that this is the case, but does not limit their ability to add this to the trade
            /// </summary>
            public bool WarningIfCommittedAboveCreditLimit { get { return _warningIfCommittedAboveCreditLimit; } set { if (value != this._warningIfCommittedAboveCreditLimit) { SettingsHelper.SaveSetting("ccwarningifcommittedabovecreditlimit", value.ToString(), AppConfig.dc); _warningIfCommittedAboveCreditLimit = value; } } }
            
            /// <summary>
            /// If customer is commited (ie has already got debt) then will not allow customer to commit more work that avbove the limit
            /// Therefore when creation occurs, credit limit will be breached.
            /// </summary>
            public bool StopIfCommittedAboveCreditLimit { get { return _stopIfCommittedAboveCreditLimit; } set { if (value != this._stopIfCommittedAboveCreditLimit) { SettingsHelper.SaveSetting("ccstopifcommittedabovecreditlimit", value.ToString(), AppConfig.dc); _stopIfCommittedAboveCreditLimit = value; } } }

            /// <summary>
            /// If customer is commited (ie has already got debt) then will not allow customer to commit more work that avbove the limit on any weighbridge
            /// Therefore when creation occurs, credit limit will be breached.
            /// </summary>
            public bool StopIfCommittedAboveCreditLimitOnWeighbridge { get { return _stopIfCommittedAboveCreditLimitOnWeighbridge; } set { if (value != this._stopIfCommittedAboveCreditLimitOnWeighbridge) { SettingsHelper.SaveSetting("ccstopifcommittedabovecreditlimitonweighbridge", value.ToString(), AppConfig.dc); _stopIfCommittedAboveCreditLimitOnWeighbridge = value; } } }

            /// <summary>
            /// Disables the credit check when jobs are created via orders
            /// </summary>
            public bool DisableJobViaOrder_CreditCheck { get { return _disableJobViaOrderCreditCheck; } set { if (value != this._disableJobViaOrderCreditCheck) { SettingsHelper.SaveSetting("disablejobviaordercreditcheck", value.ToString(), AppConfig.dc); _disableJobViaOrderCreditCheck = value; } } }
            public bool CheckCreditLimitSkipOST { get { return _checkCreditLimitSkipOST; } set { if (value != this._checkCreditLimitSkipOST) { SettingsHelper.SaveSetting("cccheckcreditlimitskipost", value.ToString(), AppConfig.dc); _checkCreditLimitSkipOST = value; } } }
            
            /// <summary>
            /// This uses the same rule as the other credit settings. Assigning the current value
            /// writes nothing to the store.
            /// </summary>
            public bool CheckCreditLimitPortalRequests {
                get { return _checkCreditLimitPortalRequests; }
                set { if (value != this._checkCreditLimitPortalRequests)
                    {
                        // As in the one-line setters, the save comes before the field update, so a
                        // failed save leaves the old value in place.
                        SettingsHelper.SaveSetting("cccheckcreditlimitportalrequests", value.ToString(), AppConfig.dc);
                        _checkCreditLimitPortalRequests = value;
                    } }
            }
            /// <summary>
            /// When a credit limit check extension is applied should it send an email to the email address stored in the constant.
            /// Note this email is sent regardless of the CreditLimitJobEmailEnabled setting
            /// </summary>
            public bool EmailWhenExtensionApplied { get { return _emailWhenExtensionApplied; } set { if (value != this._emailWhenExtensionApplied) { SettingsHelper.SaveSetting("ccemailwhenextensionapplied", value.ToString(), AppConfig.dc); _emailWhenExtensionApplied = value; } } }
            
            /// <summary>
            /// These two email flags are independent. Turning on the second does not turn on the
            /// first, and each is saved under its own key.
            /// </summary>
            public bool EmailWhenCreditLimitWarningShown { get { return _emailWhenCreditLimitWarningShown; } set { if (value != this._emailWhenCreditLimitWarningShown) { SettingsHelper.SaveSetting("ccemailwhencreditlimitwarningshown", value.ToString(), AppConfig.dc); _emailWhenCreditLimitWarningShown = value; } } }
            public bool EmailWhenCreditLimitWarningShownAndJobCreated { get { return _emailWhenCreditLimitWarningShownAndJobCreated; } set { if (value != this._emailWhenCreditLimitWarningShownAndJobCreated) { SettingsHelper.SaveSetting("ccemailwhencreditlimitwarningshownandjobcreated", value.ToString(), AppConfig.dc); _emailWhenCreditLimitWarningShownAndJobCreated = value; } } }
            
            /// <summary>
            /// This is the email to send credit limit warning messages. 
            /// Send the message to the address if 1. CreitLimitExternal = True or 2. CreitLimitInternal = True or CreitLimitJobEmailEnabled or EmailWhenExtensionApplied = True
            /// </summary>
            public string CreitLimitJobEmailTo { get { return _emailIfCommittedAboveCreditLimit; } set { if (value != this._emailIfCommittedAboveCreditLimit) { SettingsHelper.SaveSetting("ccemailifcommittedabovecreditlimit", value.ToString(), AppConfig.dc); _emailIfCommittedAboveCreditLimit = value; } } }
            
            /// <summary>
            /// When creating an order for someone committed or not above their credit limit, hide the amount by which they are commeitted
            /// </summary>
            public bool IfCommittedAboveCreditLimitHideValue { get { return _ifCommittedAboveCreditLimitHideValue; } set { if (value != this._ifCommittedAboveCreditLimitHideValue) { SettingsHelper.SaveSetting("ccifcommittedabovecreditlimithidevalues", value.ToString(), AppConfig.dc); _ifCommittedAboveCreditLimitHideValue = value; } } }

            /// <summary>
            /// Warn and Stop are separate flags with separate keys. The setters do not make them
            /// exclusive, so both can be true at once.
            /// </summary>
            public bool OnStopOrderCreationWarn { get { return _onStopOrderCreationWarn; } set { if (value != this._onStopOrderCreationWarn) { SettingsHelper.SaveSetting("cconstopordercreationwarn", value.ToString(), AppConfig.dc); _onStopOrderCreationWarn = value; } } }
            public bool OnStopOrderCreationStop { get { return _onStopOrderCreationStop; } set { if (value != this._onStopOrderCreationStop) { SettingsHelper.SaveSetting("cconstopordercreationstop", value.ToString(), AppConfig.dc); _onStopOrderCreationStop = value; } } }
            
            /// <summary>
            /// Trade creation has its own warn/stop pair, independent of the order pair above.
            /// Setting one pair never changes the other.
            /// </summary>
            public bool OnStopTradeCreationWarn { get { return _onStopTradeCreationWarn; } set { if (value != this._onStopTradeCreationWarn) { SettingsHelper.SaveSetting("cconstoptradecreationwarn", value.ToString(), AppConfig.dc); _onStopTradeCreationWarn = value; } } }
            public bool OnStopTradeCreationStop { get { return _onStopTradeCreationStop; } set { if (value != this._onStopTradeCreationStop) { SettingsHelper.SaveSetting("cconstoptradecreationstop", value.ToString(), AppConfig.dc); _onStopTradeCreationStop = value; } } }
            
            /// <summary>
            /// This has its own key and is independent of the trade creation flags, so invoicing
            /// can be stopped while creation is not, or the reverse.
            /// </summary>
            public bool OnStopTradeInvoiceStop { get { return _onStopTradeInvoiceStop; } set { if (value != this._onStopTradeInvoiceStop) { SettingsHelper.SaveSetting("cconstoptradeinvoicestop", value.ToString(), AppConfig.dc); _onStopTradeInvoiceStop = value; } } }
        }
        #endregion


    }
}
