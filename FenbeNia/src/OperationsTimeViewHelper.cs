/*
 * Holds the view models for an operations time view and the static MoveJob that applies a job
 * dropped onto a vehicle schedule at a new time. Filters and FilterDataItem carry filter choices,
 * TimeViewOut holds OpsVehicle rows, and each OpsVehicle holds OpsVehicleJob cards whose computed
 * properties parse the Time strings into hour and quarter-hour slots. MoveJob loads the target
 * schedule from the shared ZalroniaDataContext, then branches by job type: skip, material or RMC.
 * In each branch it reassigns the job when the vehicle differs, and rewrites, logs and saves the
 * time when it changed. Only after saving does it notify the web portal and mobile vehicles.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Zalronia.Core;
using Zalronia.DataBase;
using System.Web.Mvc;
using PagedList;
using FenbeNia.Messaging;

namespace FenbeNia
{
    public partial class OperationsTimeViewHelper
    {
        /// <summary>
        /// Filter settings for the time view; Date and SearchText stay as raw strings, so any
        /// parsing is left to whoever reads them.
        /// </summary>
        public class Filters
        {
            public string Date { get; set; }
            public string SearchText { get; set; }
            public bool ShowSkips { get; set; }
            public bool ShowMaterials { get; set; }
            public bool ShowRMC { get; set;}
            public bool UseMobileCompleteTime { get; set; }
            public bool IncludeEmptySchedules { get; set; }
            public bool SearchUserCompany { get; set; }
            /// <summary>
            /// Nullable, so an absent company can be told apart from an id of zero.
            /// </summary>
            public int? UserCompanyId { get; set; }
            public bool RetrieveCompanyViaOutletForSkip { get; set; }
            public bool RetrieveCompanyViaOutletForMaterial { get; set; }
            /// <summary>
            /// Neither list is created by a constructor, so both are null until assigned.
            /// </summary>
            public List<FilterDataItem> Vehicles { get; set; }
            public List<FilterDataItem> VehicleTypes { get; set; }
        }

        /// <summary>
        /// One selectable entry in a filter list: Checked holds the selection and Id, Code and
        /// Description identify the entry.
        /// </summary>
        public class FilterDataItem
        {
            public bool Checked { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
            public int Id { get; set; }
        }

        /// <summary>
        /// One vehicle row in the view together with the jobs placed on it.
        /// </summary>
        public class OpsVehicle
        {
            public OpsVehicle()
            {
                // Jobs is created here so JobCount works on a new instance; assigning null to Jobs
                // later makes JobCount throw.
                Jobs = new List<OpsVehicleJob>();
            }
            public int Id { get; set; }
            public string Registration { get; set; }
            public string VehicleType { get; set; }
            public string Driver { get; set; }
            public long VSId { get; set; }
            public string Type { get; set; }
            /// <summary>
            /// Counted from Jobs on each read rather than stored, so it cannot drift from the list.
            /// </summary>
            public int JobCount
            {
                get
                {
                    return Jobs.Count;
                }
            }
            public List<OpsVehicleJob> Jobs { get; set; }
        }

        /// <summary>
        /// Result wrapper whose constructor guarantees Data is a non-null, empty list.
        /// </summary>
        public class TimeViewOut
        {
            public TimeViewOut()
            {
                Data = new List<OpsVehicle>();
            }
            public List<OpsVehicle> Data { get; set; }
        }

        /// <summary>
        /// One job card on a vehicle row; most values are kept as strings, and the time-slot
        /// properties below parse Time and TimeEstimate on every read.
        /// </summary>
        public class OpsVehicleJob
        {
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public string OrderNo { get; set; }
            public string OrderId { get; set; }
            public string Product { get; set; }
            public string Unit { get; set; }
            public string Qty { get; set; }
            public string WasteType { get; set; }
            public string AccountId { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressId { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string AddressLine3 { get; set; }
            public string AddressPostcode { get; set; }
            /// <summary>
            /// StatusColorIn, MobileReceived, StatusMobileIn and IsConcreate are the four inputs to
            /// StatusColor below.
            /// </summary>
            public int Status { get; set; }
            public int StatusColorIn { get; set; }
            public bool MobileReceived { get; set; }
            public int? StatusMobileIn { get; set; }
            public string StatusOut { get; set; }
            public string OutletCode { get; set; }
            public string ActivityCode { get; set; }
            /// <summary>
            /// TimeOnSite returns either this value or TimeOnDeliverSite, depending on
            /// ActivityCode.
            /// </summary>
            public string TimeOnCollectSite { get; set; }
            public string TimeOnDeliverSite { get; set; }
            public int? CompanyId { get; set; }
            public string Time { get; set; }
            public string TimeFull { get; set; }
            public string TimeComplete { get; set; }
            /// <summary>
            /// The collect-site time is used only when the trimmed ActivityCode is exactly "I" or
            /// "W", so " W " also counts. Any other code, an empty string or null falls back to the
            /// deliver-site time.
            /// </summary>
            public string TimeOnSite
            {
                get
                {
                    if (!string.IsNullOrEmpty(ActivityCode))
                    {
                        if (ActivityCode.Trim() == "I" || ActivityCode.Trim() == "W")
                        {
                            return TimeOnCollectSite;
                        }
                        else
                        {
                            return TimeOnDeliverSite;
                        }
                    }
                    else
                    {
                        return TimeOnDeliverSite;
                    }
                }
            }//computed
            public string TimeType { get; set; }
            /// <summary>
            /// Hour part of Time. For example, "14:20" gives 14; text TimeSpan.TryParse cannot read
            /// leaves the value at zero, so it gives 0, the same as midnight.
            /// </summary>
            public int TimeHours
            {
                get
                {
                    TimeSpan time;
                    TimeSpan.TryParse(Time, out time);

                    return time.Hours;
                }
            }//readonly calc
            /// <summary>
            /// Buckets the minutes of Time into quarters: 0 gives 0, 1–15 gives 1, 16–30 gives 2,
            /// 31–45 gives 3 and 46–59 gives 4. For example, "09:40" gives 3. Unparseable text
            /// gives 0.
            /// </summary>
            public int TimeQuarterHrs
            {
                get
                {
                    TimeSpan time;
                    TimeSpan.TryParse(Time, out time);

                    if (time.Minutes == 0)
                    {
                        return 0;
                    }
                    else if (time.Minutes <= 15)
                    {
                        return 1;
                    }
                    else if (time.Minutes <= 30)
                    {
                        return 2;
                    }
                    else if (time.Minutes <= 45)
                    {
                        return 3;
                    }
                    else
                    {
                        return 4;
                    }
                }
            }//readonly calc
            public string ContactName { get; set; }
            public string ContactEmail { get; set; }
            public string ContactTel { get; set; }
            public string TimeEstimate { get; set; }
            /// <summary>
            /// Hour part of Time minus TimeEstimate. For example, 10:30 minus 08:45 is 1:45, giving
            /// 1. When the estimate is later the result is negative: 08:00 minus 09:30 gives -1.
            /// Either unparseable string counts as zero.
            /// </summary>
            public int TimeEstHours
            {
                get
                {
                    TimeSpan time;
                    TimeSpan.TryParse(Time, out time);

                    TimeSpan time2;
                    TimeSpan.TryParse(TimeEstimate, out time2);

                    int timeDif = (time - time2).Hours;

                    return timeDif;
                }
            }//readonly calc
            /// <summary>
            /// Buckets the minutes of the same difference. For example, 10:30 minus 08:45 leaves 45
            /// minutes, giving 3. Unlike TimeQuarterHrs, zero minutes gives 1, and negative minutes
            /// (when the estimate is later) also fall into the first bucket.
            /// </summary>
            public int TimeEstQuarterHrs
            {
                get
                {
                    TimeSpan time;
                    TimeSpan.TryParse(Time, out time);

                    TimeSpan time2;
                    TimeSpan.TryParse(TimeEstimate, out time2);

                    int timeDif = (time - time2).Minutes;

                    if (timeDif <= 15)
                    {
                        return 1;
                    }
                    else if (timeDif <= 30)
                    {
                        return 2;
                    }
                    else if (timeDif <= 45)
                    {
                        return 3;
                    }
                    else
                    {
                        return 4;
                    }
                }
            }//readonly calc
            /// <summary>
            /// Recomputed on every read by JobHelper from the status, mobile flags and IsConcreate;
            /// nothing is cached.
            /// </summary>
            public string StatusColor
            {
                get
                {
                    return JobHelper.SetJobStatusColour(StatusColorIn, MobileReceived, StatusMobileIn, IsConcreate);
                }
            }
            public bool IsConcreate { get; set; }
            public string Vehicle { get; set; }
            /// <summary>
            /// Nullable so a job without a position can be told apart from one at zero latitude or
            /// longitude.
            /// </summary>
            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }
            public bool CanTrackingMap { get; set; }
        }

        /// <summary>
        /// Nothing happens unless both dropVehicleScheduleId and time are non-empty. For skip,
        /// material and RMC jobs it may reassign the vehicle and then set a custom time. The only
        /// value it returns is an empty string.
        /// </summary>
        public static string MoveJob(int jobId, OperationJobType jobType, string dropVehicleScheduleId, string time, bool linkSupplierOnAssignVehicle, bool linkSupplierFieldIdOnAssignVehicle, bool useTimeEstimate, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc) 
        {
            if (!string.IsNullOrEmpty(dropVehicleScheduleId) && !string.IsNullOrEmpty(time))
            {
                // The dropped schedule is found by its id parsed as a long; an unknown id gives
                // null and the call ends with no change.
                VehicleSchedule dvs = dc.VehicleSchedules.FirstOrDefault(a => a.Id == Convert.ToInt64(dropVehicleScheduleId));

                if (dvs != null)
                {
                    // A schedule with no vehicle attached is ignored, so neither vehicle nor time
                    // is touched.
                    if (dvs.Vehicle != null)
                    {
                        // Passed as true to every reassign call below.
                        bool updateZalroniaTask = true;
                        // DateHelper's conversion of the dropped time; when it is null, only the
                        // vehicle reassignment below can run.
                        DateTime? timeConverted = DateHelper.ConvertToDateTimeNearest15(time);
                        string reason = "Reassign to new vehicle.";

                        // Only the three job types below are handled; any other value of jobType
                        // leaves the job as it is.
                        switch (jobType)
                        {
                            case OperationJobType.SKIP:
                                // Skip branch; a job id that finds no skip job does nothing.
                                SkipJob skipJob = SkipJobHelper.GetSkipJobById(jobId, dc);

                                if (skipJob != null)
                                {
                                    if (skipJob.VehicleSchedule != null)
                                    {
                                        // Reassignment happens only when the job already has a
                                        // schedule on a different vehicle, so a job with no
                                        // schedule is never moved onto the dropped vehicle here.
                                        if (skipJob.VehicleSchedule.VehicleId != dvs.VehicleId) //vehicle has changed
                                        {
                                            var resJobEdit = SkipJobHelper.ReassignJobToNewVehicle(jobId, reason, dvs.Id, updateZalroniaTask, user, dc, mc);
                                        }
                                    }

                                    if (timeConverted != null)
                                    {
                                        // Times are compared as short time strings; when they
                                        // match, nothing is logged, saved or sent.
                                        if (skipJob.Time != timeConverted.Value.ToShortTimeString())
                                        {
                                            // The old time is kept before it is overwritten,
                                            // because the log message below needs it.
                                            string oldSkipTime = skipJob.Time;
                                            skipJob.Time = timeConverted.Value.ToShortTimeString();
                                            // The job's existing date part is joined with the new
                                            // time and parsed back with the current culture; Date
                                            // must already have a value, or .Value throws.
                                            skipJob.Date = Convert.ToDateTime(string.Format("{0} {1}", skipJob.Date.Value.ToShortDateString(), skipJob.Time));

                                            // A job on a time slot logs the slot code as the old
                                            // time and then clears the slot, so that the new
                                            // custom time applies.
                                            if (skipJob.TimeSlot != null)
                                            {
                                                LoggedDataHelper.Log(LogAction.EDIT, string.Format("Time changed from {0} to {1}", skipJob.TimeSlot.SlotCode, timeConverted), skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, skipJob.Id.ToString(), LogType.SKIP, dc, true);
                                                skipJob.TimeSlot = null;
                                            }
                                            else
                                            {
                                                // AM and PM jobs log "AM" or "PM" as the old value
                                                // instead of a clock time.
                                                if (skipJob.TimeType == (int)TimeType.AM || skipJob.TimeType == (int)TimeType.PM)
                                                {
                                                    LoggedDataHelper.Log(LogAction.EDIT, string.Format("Time changed from {0} to {1}", skipJob.TimeType == (int)TimeType.AM ? "AM" : "PM", timeConverted), skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, skipJob.Id.ToString(), LogType.SKIP, dc, true);
                                                }
                                                else
                                                {
                                                    LoggedDataHelper.Log(LogAction.EDIT, string.Format("Time changed from {0} to {1}", oldSkipTime, timeConverted), skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, skipJob.Id.ToString(), LogType.SKIP, dc, true);
                                                }
                                            }
                                            // Set only after logging, because the checks above
                                            // read the old TimeType.
                                            skipJob.TimeType = (int)TimeType.Custom;
                                            // Only the skip branch rebuilds TimeCollated, from the
                                            // new custom type, TimeOnSite and Time.
                                            skipJob.TimeCollated = Modules.UpdateJobsForOrderHelper.WorkOutTime(skipJob.TimeType.Value, skipJob.TimeOnSite, skipJob.Time, dc);

                                            // Saved before the portal and mobile sends below,
                                            // which are given the job id.
                                            dc.SubmitChanges();

                                            // Sent to the portal only when the order and its
                                            // account exist, the account is web-enabled and the
                                            // application-wide portal flag is on.
                                            if (skipJob.SkipOrder != null && skipJob.SkipOrder.Account != null && skipJob.SkipOrder.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                                            {
                                                External.WebPortal.WebPortalHelper.SendSkipJob(skipJob.Id, user, false, dc, null);
                                            }

                                            // A mobile update goes out only when the job's
                                            // schedule has a vehicle marked IsMobile.
                                            if (skipJob.VehicleSchedule != null)
                                            {
                                                if (skipJob.VehicleSchedule.Vehicle != null)
                                                {
                                                    if (skipJob.VehicleSchedule.Vehicle.IsMobile)
                                                    {
                                                        External.ExternalSkipHelper.SendOpsScreenUpdates(skipJob.Id, user, dc, mc, null);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // Material branch: it follows the skip flow, but the reassignment also
                            // takes both supplier-link flags, there is no time-slot case, and
                            // TimeCollated is not set.
                            case OperationJobType.MATERIAL:
                                MaterialJob materialJob = MaterialJobHelper.GetMaterialJobById(jobId, dc);

                                if (materialJob != null)
                                {
                                    if (materialJob.VehicleSchedule != null)
                                    {
                                        if (materialJob.VehicleSchedule.VehicleId != dvs.VehicleId) //vehicle has changed
                                        {
                                            var resJobEdit = MaterialJobHelper.ReassignJobToNewVehicle(jobId, reason, dvs.Id, linkSupplierOnAssignVehicle, linkSupplierFieldIdOnAssignVehicle, updateZalroniaTask, user, dc, mc);
                                        }
                                    }

                                    // As with skips, a null conversion leaves the time alone after
                                    // any reassignment.
                                    if (timeConverted != null)
                                    {
                                        if (materialJob.Time != timeConverted.Value.ToShortTimeString())
                                        {
                                            string oldMaterialTime = materialJob.Time;
                                            materialJob.Time = timeConverted.Value.ToShortTimeString();
                                            // Same date-and-time rebuild as the skip branch; a job
                                            // with no Date throws here.
                                            materialJob.Date = Convert.ToDateTime(string.Format("{0} {1}", materialJob.Date.Value.ToShortDateString(), materialJob.Time));

                                            if (materialJob.TimeType == (int)TimeType.AM || materialJob.TimeType == (int)TimeType.PM)
                                            {
                                                // AM and PM jobs log the period name as the old
                                                // value; others log the previous clock time.
                                                LoggedDataHelper.Log(LogAction.EDIT, string.Format("Time changed from {0} to {1}", materialJob.TimeType == (int)TimeType.AM ? "AM" : "PM", timeConverted), materialJob.MaterialOrder.AccountId, materialJob.MaterialOrder.AddressId, materialJob.Id.ToString(), LogType.MATERIAL, dc, true);
                                            }
                                            else
                                            {
                                                LoggedDataHelper.Log(LogAction.EDIT, string.Format("Time changed from {0} to {1}", oldMaterialTime, timeConverted), materialJob.MaterialOrder.AccountId, materialJob.MaterialOrder.AddressId, materialJob.Id.ToString(), LogType.MATERIAL, dc, true);
                                            }

                                            // Set after logging so the AM/PM check above sees the
                                            // original type.
                                            materialJob.TimeType = (int)TimeType.Custom;

                                            // This first save stores the new time before the
                                            // estimate step below.
                                            dc.SubmitChanges();

                                            // With estimates turned on and a TimeEstZoneRate
                                            // present, the estimate fields are recalculated when
                                            // that value differs from the new short time. The
                                            // helper returns the job, which replaces the local
                                            // reference and is saved again.
                                            if (useTimeEstimate && !string.IsNullOrEmpty(materialJob.TimeEstZoneRate))
                                            {
                                                if (materialJob.TimeEstZoneRate != timeConverted.Value.ToShortTimeString())
                                                {
                                                    materialJob = MaterialJobHelper.CalculateTimeEstimateFields(materialJob, "", "", dc);
                                                    dc.SubmitChanges();
                                                }
                                            }
                                            else
                                            {
                                                if (materialJob.Time != timeConverted.Value.ToShortTimeString())
                                                {
                                                    materialJob.Time = timeConverted.Value.ToShortTimeString();
                                                    dc.SubmitChanges();
                                                }
                                            }

                                            // Same portal conditions as for skips, but the loaded
                                            // job object is passed along with its id.
                                            if (materialJob.MaterialOrder != null && materialJob.MaterialOrder.Account != null && materialJob.MaterialOrder.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                                            {
                                                External.WebPortal.WebPortalHelper.SendMaterialJob(materialJob.Id, user, true, true, dc, materialJob);
                                            }

                                            // A mobile update goes out only when the job's current
                                            // schedule has a vehicle marked IsMobile.
                                            if (materialJob.VehicleSchedule != null)
                                            {
                                                if (materialJob.VehicleSchedule.Vehicle != null)
                                                {
                                                    if (materialJob.VehicleSchedule.Vehicle.IsMobile)
                                                    {
                                                        External.ExternalMaterialJobHelper.SendOpsScreenUpdates(materialJob, user, dc, mc);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // RMC branch: it follows the material flow, but the reassignment takes
                            // only linkSupplierOnAssignVehicle and not the field-id flag.
                            case OperationJobType.RMC:
                                RMCJob rmcJob = Modules.RMC.RMCJobHelper.GetRMCJob(jobId, dc);

                                if (rmcJob != null)
                                {
                                    if (rmcJob.VehicleSchedule != null)
                                    {
                                        if (rmcJob.VehicleSchedule.VehicleId != dvs.VehicleId) //vehicle has changed
                                        {
                                            var resJobEdit = Modules.RMC.RMCJobHelper.ReassignJobToNewVehicle(jobId, reason, dvs.Id, linkSupplierOnAssignVehicle, updateZalroniaTask, user, dc, mc);
                                        }
                                    }

                                    if (timeConverted != null)
                                    {
                                        // An unchanged short time skips the logging, saving and
                                        // sending below.
                                        if (rmcJob.Time != timeConverted.Value.ToShortTimeString())
                                        {
                                            string oldRmcTime = rmcJob.Time;
                                            rmcJob.Time = timeConverted.Value.ToShortTimeString();
                                            // Rebuilt from the existing date part and the new
                                            // time; a job with no Date throws.
                                            rmcJob.Date = Convert.ToDateTime(string.Format("{0} {1}", rmcJob.Date.Value.ToShortDateString(), rmcJob.Time));

                                            if (rmcJob.TimeType == (int)TimeType.AM || rmcJob.TimeType == (int)TimeType.PM)
                                            {
                                                LoggedDataHelper.Log(LogAction.EDIT, string.Format("Time changed from {0} to {1}", rmcJob.TimeType == (int)TimeType.AM ? "AM" : "PM", timeConverted), rmcJob.RMCOrder.AccountId, rmcJob.RMCOrder.AddressId, rmcJob.Id.ToString(), LogType.RMC, dc, true);
                                            }
                                            else
                                            {
                                                LoggedDataHelper.Log(LogAction.EDIT, string.Format("Time changed from {0} to {1}", oldRmcTime, timeConverted), rmcJob.RMCOrder.AccountId, rmcJob.RMCOrder.AddressId, rmcJob.Id.ToString(), LogType.RMC, dc, true);
                                            }

                                            // Set after logging so the AM/PM check above sees the
                                            // original type.
                                            rmcJob.TimeType = (int)TimeType.Custom;

                                            dc.SubmitChanges();

                                            // Same estimate recalculation as the material branch:
                                            // it runs only when estimates are on and
                                            // TimeEstZoneRate is set and differs from the new
                                            // time.
                                            if (useTimeEstimate && !string.IsNullOrEmpty(rmcJob.TimeEstZoneRate))
                                            {
                                                if (rmcJob.TimeEstZoneRate != timeConverted.Value.ToShortTimeString())
                                                {
                                                    rmcJob = Modules.RMC.RMCJobHelper.CalculateTimeEstimateFields(rmcJob, "", "", dc);
                                                    dc.SubmitChanges();
                                                }
                                            }
                                            else
                                            {
                                                if (rmcJob.Time != timeConverted.Value.ToShortTimeString())
                                                {
                                                    rmcJob.Time = timeConverted.Value.ToShortTimeString();
                                                    dc.SubmitChanges();
                                                }
                                            }

                                            // Sent to the portal only when the order and account
                                            // exist, the account is web-enabled and the portal is
                                            // enabled.
                                            if (rmcJob.RMCOrder != null && rmcJob.RMCOrder.Account != null && rmcJob.RMCOrder.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                                            {
                                                External.WebPortal.WebPortalHelper.SendRMCJob(rmcJob.Id, user, true, true, dc, rmcJob);
                                            }

                                            if (rmcJob.VehicleSchedule != null)
                                            {
                                                if (rmcJob.VehicleSchedule.Vehicle != null)
                                                {
                                                    if (rmcJob.VehicleSchedule.Vehicle.IsMobile)
                                                    {
                                                        // RMC jobs on mobile vehicles send their screen
                                                        // update through the concrete helper instead of the
                                                        // skip or material one.
                                                        External.ExternalMQConcreteHelper.SendOpsScreenUpdates(rmcJob, user, dc, mc);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                break;
                        }
                    }
                }
            }

            // Reached both after a completed move and after any early check fails, so callers
            // cannot tell the two apart from the result.
            return "";
        }
    }
}
