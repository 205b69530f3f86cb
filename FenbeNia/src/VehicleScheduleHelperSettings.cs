/*
 * Gathers scheduling, assignment and colour options for the vehicle board into one object, taken
 * either fresh from AppConfig or once from the Settings table. GetSettingsInstance picks the
 * source from its flag. The AppConfig path copies each value into a new object on every call. The
 * table path fills defaults, overwrites them from rows whose keys it asks for, and keeps the
 * result in a static field that every later table-path caller shares. A lock around the
 * check-and-load lets only one thread query at a time, and a failed load resets the cache so the
 * next call tries again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// Scheduling and display options for the vehicle board. They come either from AppConfig or
    /// from rows in the Settings table.
    /// </summary>
    public class VehicleScheduleHelperSettings
    {
        /// <summary>
        /// Cache used only by the Settings-table path of GetSettingsInstance. Once fully loaded, it
        /// lives for the rest of the process and is never cleared here.
        /// </summary>
        private static VehicleScheduleHelperSettings Instance { get; set; }

        /// <summary>
        /// Held across the null check, the defaults, the query and the switch. A second thread
        /// calling with GetFromAppConfig false during a load waits here, then finds Instance set
        /// and skips the query. Without it, two threads could both see null and both query. Because
        /// Instance is assigned before it is filled, a thread could also read a half-filled object.
        /// </summary>
        private static readonly object InstanceLock = new object();

        /// <summary>
        /// On the AppConfig path this comes from Operation.BlockAssignPaymentVerified. On the table
        /// path it comes from key "opsblockassignpaymentverified" and is false when that row is
        /// missing.
        /// </summary>
        public bool BlockAssignPaymentVerified { get; set; }

        /// <summary>
        /// Table key "showcompletedonvehicles". This is the one case that hands the stored Value to
        /// ParseBool without calling ToString first.
        /// </summary>
        public bool ShowCompletedOnVehicles { get; set; }

        /// <summary>
        /// The table key is "scheduledswapzoneforshorttown", not a name built from this property.
        /// The AppConfig source is Operation.ScheduledSwapZoneForTown.
        /// </summary>
        public bool ScheduledSwapZoneForTown { get; set; }

        public bool ScheduledSwapZoneForShortNotes { get; set; }

        public bool ScheduledSwapZoneForPostcode { get; set; }

        public bool ScheduledSwapZoneForOutlet { get; set; }

        public bool MultiSetupShowOtherJobs { get; set; }

        public bool ReverseExchangeDisplayOrder { get; set; }

        public bool DisplayExtJobInfo { get; set; }

        public bool ShowVehicleAllJobs {  get; set; }

        /// <summary>
        /// The AppConfig source is Operation.ShowScheduledFullAddRow and the table key is
        /// "opsshowscheduledfulladdrow". Neither matches this property's name, so search by those
        /// names when tracing it.
        /// </summary>
        public bool ScheduledShowFullAddressRow {  get; set; }

        /// <summary>
        /// This and the next two flags come from AppConfig's Finance.MultiCompany section rather
        /// than Operation. On the table path they start as true.
        /// </summary>
        public bool RetrieveCompanyViaOutletForSkip { get; set; }

        public bool RetrieveCompanyViaOutletForMaterial { get; set; }

        public bool RetrieveCompanyViaOutletForRMC { get; set; }

        /// <summary>
        /// The table key "appservicemobconnectivitystatusupdater" has no "enabled" in it. It still
        /// sets this flag.
        /// </summary>
        public bool AppServiceMobConnectivityStatusUpdaterEnabled { get; set; }

        /// <summary>
        /// The Settings-table path starts this at 30. The same 30 is passed as the parse fallback
        /// for the stored value.
        /// </summary>
        public int MobileConnectivityStatsUpdateRateInSeconds { get; set; }

        /// <summary>
        /// The table key is "opsallowassigntovehicleinpast", with "vehicle" singular.
        /// </summary>
        public bool AllowAssignToVehiclesInPast { get; set; }

        /// <summary>
        /// The table key is "opsaccountstoponstopassign", with the words in a different order from
        /// the property name. The next flag follows the same pattern with
        /// "opsaddressstoponstopassign".
        /// </summary>
        public bool StopAccountOnstopAssign { get; set; }

        public bool StopAddressOnstopAssign { get; set; }

        public bool StopPortalUnacceptedAssign { get; set; }

        public bool AllowJobAssignOverLoadSize { get; set; }

        /// <summary>
        /// The table key is "opsallowjobassigndiffvehicletype", which carries "diff" where the
        /// property name does not.
        /// </summary>
        public bool AllowJobAssignVehicleType { get; set; }

        public bool HideAssignDateDiffQuestion { get; set; }

        /// <summary>
        /// The table key is "opswitchjobdatetoscheduled", spelled with a single "s" after "op".
        /// </summary>
        public bool SwitchJobDateToScheduled { get; set; }

        /// <summary>
        /// On the AppConfig path this comes from the Texting section. On the table path it comes
        /// from key "textingservicesendonjobassigned".
        /// </summary>
        public bool Texting_SendOnJobAssigned { get; set; }

        public bool Material_JobAssignAutoBalanceQty { get; set; }

        /// <summary>
        /// The AppConfig source sits directly on AppConfig.Value, not under a section as the other
        /// flags do.
        /// </summary>
        public bool WebPortalEnabled { get; set; }

        public bool ShowMobileSiteJobsOnMaterialHandhelds { get; set; }

        /// <summary>
        /// On the AppConfig path this comes from the MobileSite section. The table key
        /// "reverttooriginalmobile_sitedisplay" holds an underscore inside "mobile_site".
        /// </summary>
        public bool RevertToOriginalMobileSiteDisplay { get; set; }

        /// <summary>
        /// The AppConfig source is Finance.MultiCompany.OperationsAllowAllUserCompanies. The table
        /// key "multicompany_operationsallowallusercompanies" keeps the same underscore as this
        /// property.
        /// </summary>
        public bool MultiCompany_OperationsAllowAllUserCompanies { get; set; }

        /// <summary>
        /// The twelve colour strings are stored as text on both paths and never converted here. Any
        /// code that reads them has to cope with an empty string, which is what the table path
        /// leaves when no row exists.
        /// </summary>
        public string OpsDeliveryBackgroundColor { get; set; }

        public string OpsCollectionBackgroundColor { get; set; }

        public string OpsExchangeBackgroundColor { get; set; }

        public string OpsWLBackgroundColor { get; set; }

        public string OpsRepBackgroundColor { get; set; }

        public string OpsDeliveryForegroundColor { get; set; }

        public string OpsCollectionForegroundColor { get; set; }

        public string OpsExchangeForegroundColor { get; set; }

        /// <summary>
        /// The table key that feeds this property is "opswloregroundcolor". A stored row must use
        /// exactly that spelling, or the property keeps its empty default.
        /// </summary>
        public string OpsWLForegroundColor { get; set; }

        public string OpsRepForegroundColor { get; set; }

        /// <summary>
        /// The service colours are the last two keys in the list and the last two switch cases.
        /// They follow the same copy rules as the other colours.
        /// </summary>
        public string OpsServiceBackgroundColor { get; set; }

        public string OpsServiceForegroundColor { get; set; }

        /// <summary>
        /// With GetFromAppConfig true, every call builds a new object from AppConfig; it neither
        /// reads dc nor touches Instance. With it false, the first call loads from dc and caches
        /// the result. Every later call returns that same cached object, whatever dc is passed.
        /// </summary>
        public static VehicleScheduleHelperSettings GetSettingsInstance(bool GetFromAppConfig, ZalroniaDataContext dc)
        {
            // Each value is read from AppConfig.Value while the object is built. An object already
            // returned keeps the values it was built with, whatever AppConfig holds afterwards.
            if (GetFromAppConfig)
            {
                // A caller on this path gets its own copy, so changing it affects no one else. On
                // the other path the returned object is shared, so any change a caller makes is
                // seen by every later caller.
                return new VehicleScheduleHelperSettings()
                {
                    ShowCompletedOnVehicles = AppConfig.Value.Operation.ShowCompletedOnVehicles,
                    ScheduledSwapZoneForTown = AppConfig.Value.Operation.ScheduledSwapZoneForTown,
                    ScheduledSwapZoneForShortNotes = AppConfig.Value.Operation.ScheduledSwapZoneForShortNotes,
                    ScheduledSwapZoneForPostcode = AppConfig.Value.Operation.ScheduledSwapZoneForPostcode,
                    ScheduledSwapZoneForOutlet = AppConfig.Value.Operation.ScheduledSwapZoneForOutlet,
                    MultiSetupShowOtherJobs = AppConfig.Value.Operation.MultiSetupShowOtherJobs,
                    ShowVehicleAllJobs = AppConfig.Value.Operation.ShowVehicleAllJobs,
                    ScheduledShowFullAddressRow = AppConfig.Value.Operation.ShowScheduledFullAddRow,
                    DisplayExtJobInfo = AppConfig.Value.Operation.DisplayExtJobInfo,
                    ReverseExchangeDisplayOrder = AppConfig.Value.Operation.ReverseExchangeDisplayOrder,
                    RetrieveCompanyViaOutletForSkip = AppConfig.Value.Finance.MultiCompany.RetrieveCompanyViaOutletForSkip,
                    RetrieveCompanyViaOutletForMaterial = AppConfig.Value.Finance.MultiCompany.RetrieveCompanyViaOutletForMaterial,
                    RetrieveCompanyViaOutletForRMC = AppConfig.Value.Finance.MultiCompany.RetrieveCompanyViaOutletForRMC,
                    AppServiceMobConnectivityStatusUpdaterEnabled = AppConfig.Value.Operation.AppServiceMobConnectivityStatusUpdaterEnabled,
                    MobileConnectivityStatsUpdateRateInSeconds = AppConfig.Value.Operation.MobileConnectivityStatsUpdateRateInSeconds,
                    AllowAssignToVehiclesInPast = AppConfig.Value.Operation.AllowAssignToVehiclesInPast,
                    StopAccountOnstopAssign = AppConfig.Value.Operation.StopAccountOnstopAssign,
                    StopAddressOnstopAssign = AppConfig.Value.Operation.StopAddressOnstopAssign,
                    StopPortalUnacceptedAssign = AppConfig.Value.Operation.StopPortalUnacceptedAssign,
                    AllowJobAssignOverLoadSize = AppConfig.Value.Operation.AllowJobAssignOverLoadSize,
                    AllowJobAssignVehicleType = AppConfig.Value.Operation.AllowJobAssignVehicleType,
                    HideAssignDateDiffQuestion = AppConfig.Value.Operation.HideAssignDateDiffQuestion,
                    SwitchJobDateToScheduled = AppConfig.Value.Operation.SwitchJobDateToScheduled,
                    Texting_SendOnJobAssigned = AppConfig.Value.Texting.SendOnJobAssigned,
                    Material_JobAssignAutoBalanceQty = AppConfig.Value.Material.JobAssignAutoBalanceQty,
                    WebPortalEnabled = AppConfig.Value.WebPortalEnabled,
                    ShowMobileSiteJobsOnMaterialHandhelds = AppConfig.Value.MobileSite.ShowMobileSiteJobsOnMaterialHandhelds,
                    RevertToOriginalMobileSiteDisplay = AppConfig.Value.MobileSite.RevertToOriginalMobileSiteDisplay,
                    MultiCompany_OperationsAllowAllUserCompanies = AppConfig.Value.Finance.MultiCompany.OperationsAllowAllUserCompanies,
                    BlockAssignPaymentVerified = AppConfig.Value.Operation.BlockAssignPaymentVerified,
                    OpsDeliveryBackgroundColor = AppConfig.Value.Operation.OpsDeliveryBackgroundColor,
                    OpsCollectionBackgroundColor = AppConfig.Value.Operation.OpsCollectionBackgroundColor,
                    OpsExchangeBackgroundColor = AppConfig.Value.Operation.OpsExchangeBackgroundColor,
                    OpsWLBackgroundColor = AppConfig.Value.Operation.OpsWLBackgroundColor,
                    OpsRepBackgroundColor = AppConfig.Value.Operation.OpsRepBackgroundColor,
                    OpsDeliveryForegroundColor = AppConfig.Value.Operation.OpsDeliveryForegroundColor,
                    OpsCollectionForegroundColor = AppConfig.Value.Operation.OpsCollectionForegroundColor,
                    OpsExchangeForegroundColor = AppConfig.Value.Operation.OpsExchangeForegroundColor,
                    OpsWLForegroundColor = AppConfig.Value.Operation.OpsWLForegroundColor,
                    OpsRepForegroundColor = AppConfig.Value.Operation.OpsRepForegroundColor,
                    OpsServiceBackgroundColor = AppConfig.Value.Operation.OpsServiceBackgroundColor,
                    OpsServiceForegroundColor = AppConfig.Value.Operation.OpsServiceForegroundColor
                };
            }
            else
            {
                // The Settings table is read only once per process. Later edits to the stored
                // settings are not picked up until restart.
                lock (InstanceLock)
                {
                // Once a load has succeeded this is skipped, so dc is never touched again. A null
                // or disposed dc is then harmless on later calls. On the very first table-path
                // call, a null dc makes dc.Settings throw inside the try below.
                if (Instance == null)
                {
                // The try covers the defaults, the query and every ParseHelper call. An exception
                // from any of them leaves no partly filled object in the cache.
                try
                {
                    // Instance is assigned before the query runs. If reading the Settings table
                    // throws, Instance is cleared again so a later call queries once more.
                    Instance = new VehicleScheduleHelperSettings();
                    // A new object already holds false for every bool. These explicit assignments
                    // only make the defaults visible, so removing them changes nothing for the
                    // flags.
                    Instance.ShowCompletedOnVehicles = false;
                    Instance.ScheduledSwapZoneForTown = false;
                    Instance.ScheduledSwapZoneForShortNotes = false;
                    Instance.ScheduledSwapZoneForPostcode = false;
                    Instance.ScheduledSwapZoneForOutlet = false;
                    Instance.MultiSetupShowOtherJobs = false;
                    Instance.ShowVehicleAllJobs = false;
                    Instance.ScheduledShowFullAddressRow = false;
                    Instance.DisplayExtJobInfo = false;
                    Instance.ReverseExchangeDisplayOrder = false;
                    // These are the only flags that default to true. With no stored row, company
                    // retrieval via outlet stays on for skip, material and RMC.
                    Instance.RetrieveCompanyViaOutletForSkip = true;
                    Instance.RetrieveCompanyViaOutletForMaterial = true;
                    Instance.RetrieveCompanyViaOutletForRMC = true;
                    Instance.AppServiceMobConnectivityStatusUpdaterEnabled = false;
                    // Without this line the rate would be 0 whenever the Settings table has no
                    // "appservicemobconnectivitystatsupdaterateseconds" row, because that is the
                    // default for an int.
                    Instance.MobileConnectivityStatsUpdateRateInSeconds = 30;
                    Instance.AllowAssignToVehiclesInPast = false;
                    Instance.StopAccountOnstopAssign = false;
                    Instance.StopAddressOnstopAssign = false;
                    Instance.StopPortalUnacceptedAssign = false;
                    Instance.AllowJobAssignOverLoadSize = false;
                    Instance.AllowJobAssignVehicleType = false;
                    Instance.HideAssignDateDiffQuestion = false;
                    Instance.SwitchJobDateToScheduled = false;
                    Instance.Texting_SendOnJobAssigned = false;
                    Instance.Material_JobAssignAutoBalanceQty = false;
                    Instance.WebPortalEnabled = false;
                    Instance.ShowMobileSiteJobsOnMaterialHandhelds = false;
                    Instance.RevertToOriginalMobileSiteDisplay = false;
                    Instance.MultiCompany_OperationsAllowAllUserCompanies = false;
                    // The assignments from here down to the colours matter more than the false
                    // lines above them. A new string property starts as null, so leaving out any
                    // of the empty-string lines would hand null to readers when the key has no
                    // row.
                    Instance.BlockAssignPaymentVerified = false;
                    // The colours stay empty strings when no row exists. A stored value is copied
                    // as-is, with no parsing or checks.
                    Instance.OpsDeliveryBackgroundColor = "";
                    Instance.OpsCollectionBackgroundColor = "";
                    Instance.OpsExchangeBackgroundColor = "";
                    Instance.OpsWLBackgroundColor = "";
                    Instance.OpsRepBackgroundColor = "";
                    Instance.OpsDeliveryForegroundColor = "";
                    Instance.OpsCollectionForegroundColor = "";
                    Instance.OpsExchangeForegroundColor = "";
                    Instance.OpsWLForegroundColor = "";
                    Instance.OpsRepForegroundColor = "";
                    Instance.OpsServiceBackgroundColor = "";
                    Instance.OpsServiceForegroundColor = "";

                    // Each entry here must match a case label below exactly. An entry without a
                    // case label is fetched but ignored, and a case label without an entry is
                    // never reached. Keys are the stored setting names and do not always mirror
                    // the property names. For example, "scheduledswapzoneforshorttown" feeds
                    // ScheduledSwapZoneForTown and "opsshowscheduledfulladdrow" feeds
                    // ScheduledShowFullAddressRow, so edit by the case label.
                    List<string> keyName = new string[]
                    {
                        "showcompletedonvehicles",
                        "scheduledswapzoneforshorttown",
                        "scheduledswapzoneforshortnotes",
                        "scheduledswapzoneforpostcode",
                        "scheduledswapzoneforoutlet",
                        "multisetupshowotherjobs",
                        "showvehiclealljobs",
                        "opsshowscheduledfulladdrow",
                        "displayextjobinfo",
                        "reverseexchangedisplayorder",
                        "retrievecompanyviaoutletforskip",
                        "retrievecompanyviaoutletformaterial",
                        "retrievecompanyviaoutletforrmc",
                        "appservicemobconnectivitystatusupdater",
                        "appservicemobconnectivitystatsupdaterateseconds",
                        "opsallowassigntovehicleinpast",
                        "opsaccountstoponstopassign",
                        "opsaddressstoponstopassign",
                        "opsstopportalunacceptedassign",
                        "opsallowjobassignoverloadsize",
                        "opsallowjobassigndiffvehicletype",
                        "opshideassigndatediffquestion",
                        "opswitchjobdatetoscheduled",
                        "textingservicesendonjobassigned",
                        "materialjobassignautobalanceqty",
                        "webportalenabled",
                        "showmobilesitejobsonmaterialhandhelds",
                        "reverttooriginalmobile_sitedisplay",
                        "multicompany_operationsallowallusercompanies",
                        "opsblockassignpaymentverified",
                        "opsdeliverybackgroundcolor",
                        "opscollectionbackgroundcolor",
                        "opsexchangebackgroundcolor",
                        "opswlbackgroundcolor",
                        "opsrepbackgroundcolor",
                        "opsdeliveryforegroundcolor",
                        "opscollectionforegroundcolor",
                        "opsexchangeforegroundcolor",
                        "opswloregroundcolor",
                        "opsrepforegroundcolor",
                        "opsservicebackgroundcolor",
                        "opsserviceforegroundcolor"
                    }.ToList();

                    // The Contains on a local list becomes an SQL IN filter, so only the listed
                    // rows are returned. The projection fetches just Key and Value. A setting with
                    // no row keeps its default. There is no ordering, so if two rows share a key,
                    // whichever is enumerated last wins.
                    foreach (var kvp in dc.Settings.Where(s => keyName.Contains(s.Key)).Select(s => new { Key = s.Key, Value = s.Value }))
                    {
                        // String switch labels compare case-sensitively. A row whose key differs
                        // from its label only by letter case matches no label and leaves the
                        // default in place.
                        switch (kvp.Key)
                        {
                            case "showcompletedonvehicles":
                                // Value goes to ParseBool directly here. A null Value therefore
                                // reaches ParseBool itself, while in the other flag cases the
                                // ToString call runs first.
                                Instance.ShowCompletedOnVehicles = ParseHelper.ParseBool(kvp.Value);
                                break;
                            case "scheduledswapzoneforshorttown":
                                // In this case and the other flag cases below, a null Value makes
                                // the ToString call throw. That exception reaches the catch, which
                                // clears Instance and rethrows, so one empty row stops the whole
                                // load.
                                Instance.ScheduledSwapZoneForTown = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "scheduledswapzoneforshortnotes":
                                Instance.ScheduledSwapZoneForShortNotes = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "scheduledswapzoneforpostcode":
                                Instance.ScheduledSwapZoneForPostcode = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "scheduledswapzoneforoutlet":
                                Instance.ScheduledSwapZoneForOutlet = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "multisetupshowotherjobs":
                                Instance.MultiSetupShowOtherJobs = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "showvehiclealljobs":
                                Instance.ShowVehicleAllJobs = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "opsshowscheduledfulladdrow":
                                Instance.ScheduledShowFullAddressRow = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "displayextjobinfo":
                                Instance.DisplayExtJobInfo = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "reverseexchangedisplayorder":
                                Instance.ReverseExchangeDisplayOrder = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            // These three flags start as true above. On this path, a stored value
                            // that ParseBool reads as false is the only thing that turns them off.
                            case "retrievecompanyviaoutletforskip":
                                Instance.RetrieveCompanyViaOutletForSkip = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "retrievecompanyviaoutletformaterial":
                                Instance.RetrieveCompanyViaOutletForMaterial = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "retrievecompanyviaoutletforrmc":
                                Instance.RetrieveCompanyViaOutletForRMC = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "appservicemobconnectivitystatusupdater":
                                Instance.AppServiceMobConnectivityStatusUpdaterEnabled = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "appservicemobconnectivitystatsupdaterateseconds":
                                // 30 is given as the fallback here, the same value set above when
                                // no row exists.
                                Instance.MobileConnectivityStatsUpdateRateInSeconds = ParseHelper.TryParseInt32(kvp.Value.ToString(), 30);
                                break;
                            case "opsallowassigntovehicleinpast":
                                Instance.AllowAssignToVehiclesInPast = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "opsaccountstoponstopassign":
                                Instance.StopAccountOnstopAssign = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "opsaddressstoponstopassign":
                                Instance.StopAddressOnstopAssign = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "opsstopportalunacceptedassign":
                                Instance.StopPortalUnacceptedAssign = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "opsallowjobassignoverloadsize":
                                Instance.AllowJobAssignOverLoadSize = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "opsallowjobassigndiffvehicletype":
                                Instance.AllowJobAssignVehicleType = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "opshideassigndatediffquestion":
                                Instance.HideAssignDateDiffQuestion = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "opswitchjobdatetoscheduled":
                                Instance.SwitchJobDateToScheduled = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "textingservicesendonjobassigned":
                                Instance.Texting_SendOnJobAssigned = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "materialjobassignautobalanceqty":
                                Instance.Material_JobAssignAutoBalanceQty = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "webportalenabled":
                                Instance.WebPortalEnabled = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "showmobilesitejobsonmaterialhandhelds":
                                Instance.ShowMobileSiteJobsOnMaterialHandhelds = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "reverttooriginalmobile_sitedisplay":
                                Instance.RevertToOriginalMobileSiteDisplay = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "multicompany_operationsallowallusercompanies":
                                Instance.MultiCompany_OperationsAllowAllUserCompanies = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "opsblockassignpaymentverified":
                                Instance.BlockAssignPaymentVerified = ParseHelper.ParseBool(kvp.Value.ToString());
                                break;
                            case "opsdeliverybackgroundcolor":
                                // Value is assigned without ToString. A row whose Value is null
                                // therefore sets the colour to null, replacing the empty-string
                                // default instead of throwing.
                                Instance.OpsDeliveryBackgroundColor = kvp.Value;
                                break;
                            case "opscollectionbackgroundcolor":
                                Instance.OpsCollectionBackgroundColor = kvp.Value;
                                break;
                            case "opsexchangebackgroundcolor":
                                Instance.OpsExchangeBackgroundColor = kvp.Value;
                                break;
                            case "opswlbackgroundcolor":
                                Instance.OpsWLBackgroundColor = kvp.Value;
                                break;
                            case "opsrepbackgroundcolor":
                                Instance.OpsRepBackgroundColor = kvp.Value;
                                break;
                            case "opsdeliveryforegroundcolor":
                                Instance.OpsDeliveryForegroundColor = kvp.Value;
                                break;
                            case "opscollectionforegroundcolor":
                                Instance.OpsCollectionForegroundColor = kvp.Value;
                                break;
                            case "opsexchangeforegroundcolor":
                                Instance.OpsExchangeForegroundColor = kvp.Value;
                                break;
                            // This label and its list entry share the spelling
                            // "opswloregroundcolor". If one is changed, the other must be changed
                            // with it, or the WL foreground colour stops being loaded.
                            case "opswloregroundcolor":
                                Instance.OpsWLForegroundColor = kvp.Value;
                                break;
                            case "opsrepforegroundcolor":
                                Instance.OpsRepForegroundColor = kvp.Value;
                                break;
                            case "opsservicebackgroundcolor":
                                Instance.OpsServiceBackgroundColor = kvp.Value;
                                break;
                            case "opsserviceforegroundcolor":
                                Instance.OpsServiceForegroundColor = kvp.Value;
                                break;
                        }
                    }
                }
                catch
                {
                    Instance = null;
                    // A bare throw rethrows the same exception with its original stack trace. The
                    // caller sees the failure instead of getting an object that is only partly
                    // filled.
                    throw;
                }
                }
                }

                // This is read after the lock is released. It cannot be null here, because a
                // failed load has already left by the rethrow, and Instance is only set back to
                // null inside the lock.
                return Instance;
            }
        }
    }
}
