using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class VehicleScheduleHelper
    {
        /// <summary>
        /// The last bin the vehicle carried by the date, as "ticket - product waste type"; empty
        /// when the details are not shown or there is none.
        /// </summary>
        public static string GetLastBinDetails(DateTime? date, long? vehicleId, bool showLastKnownJobDetails, ZalroniaDataContext dc)
        {
            if (!showLastKnownJobDetails || !date.HasValue || !vehicleId.HasValue)
            {
                return "";
            }

            var lastBinType = SkipJobHelper.GetLastBinType((int)vehicleId.Value, date.Value, dc);
            return lastBinType != null ? string.Format("{0} - {1} {2}", lastBinType.TicketNo, lastBinType.ProductCode, lastBinType.WasteTypeCode) : "";
        }

        /// <summary>
        /// Puts the driver on the schedule; with log set the change is written to the log.
        /// </summary>
        public static void SwitchScheduleDriver(int driverId, long vehicleScheduleId, bool log, string user, ZalroniaDataContext dc)
        {
            var schedule = dc.VehicleSchedules.FirstOrDefault(a => a.Id == vehicleScheduleId);
            if (schedule == null)
            {
                return;
            }

            schedule.DriverId = driverId;
            schedule.LastModified = DateTime.Now;
            schedule.LastModifiedBy = user;
            dc.SubmitChanges();

            if (log)
            {
                LoggedDataHelper.Log(LogAction.Assigned, string.Format("Driver {0} assigned to vehicle schedule {1}", driverId, vehicleScheduleId), null, null,
                    vehicleScheduleId.ToString(), LogType.DriverVehicleAssignments, user, dc, true);
            }
        }

        /// <summary>
        /// The skip jobs on the vehicle schedules, in schedule order, with company ids limiting
        /// them as GetScheduledItems does. With excludeComplete, completed jobs are left out;
        /// ticketNo, when given, keeps only the jobs whose ticket number holds it.
        /// </summary>
        public static List<ScheduleItem> GetSkipScheduledJobs(List<long> vehicleScheduleIds, bool excludeComplete, string ticketNo, int? userCompanyId, List<int> allUserCompanyIds, ZalroniaDataContext dc, bool GetFromAppConfig)
        {
            List<ScheduleItem> items = GetScheduledItems(vehicleScheduleIds, new List<OperationJobType> { OperationJobType.Skip }, GetCompanyIds(userCompanyId, allUserCompanyIds), dc);
            if (excludeComplete)
            {
                List<long> ids = items.Select(a => a.Id).ToList();
                List<long> complete = dc.SkipJobs.Where(a => ids.Contains(a.Id) && (a.Status == (int)JobStatusType.Complete || a.Status == (int)JobStatusType.MobileComplete)).Select(a => a.Id).ToList();
                items = items.Where(a => !complete.Contains(a.Id)).ToList();
            }
            if (!string.IsNullOrEmpty(ticketNo))
            {
                items = items.Where(a => a.TicketNo != null && a.TicketNo.Contains(ticketNo)).ToList();
            }

            return items;
        }

        /// <summary>
        /// Whether the job may be moved to another vehicle: "" when it may, else the reason. A
        /// completed job stays where it is; taking a job off the vehicle it is on needs
        /// canDeassign.
        /// </summary>
        public static string PreCheckAssignJobToDifferentVehicle(long jobId, OperationJobType opsType, bool canDeassign, System.Resources.ResourceManager rManager, string username, ZalroniaDataContext dc)
        {
            int? status = null;
            long? vehicleScheduleId = null;
            bool found = false;
            switch (opsType)
            {
                case OperationJobType.Skip:
                    var skipJob = dc.SkipJobs.Where(a => a.Id == jobId && a.Deleted == false).Select(a => new { a.Status, a.VehicleScheduleId }).FirstOrDefault();
                    if (skipJob != null)
                    {
                        found = true;
                        status = skipJob.Status;
                        vehicleScheduleId = skipJob.VehicleScheduleId;
                    }
                    break;
                case OperationJobType.Material:
                    var materialJob = dc.MaterialJobs.Where(a => a.Id == jobId && a.Deleted == false).Select(a => new { a.Status, a.VehicleScheduleId }).FirstOrDefault();
                    if (materialJob != null)
                    {
                        found = true;
                        status = materialJob.Status;
                        vehicleScheduleId = materialJob.VehicleScheduleId;
                    }
                    break;
                case OperationJobType.RMC:
                    var rmcJob = dc.RMCJobs.Where(a => a.Id == jobId && a.Deleted == false).Select(a => new { a.Status, a.VehicleScheduleId }).FirstOrDefault();
                    if (rmcJob != null)
                    {
                        found = true;
                        status = rmcJob.Status;
                        vehicleScheduleId = rmcJob.VehicleScheduleId;
                    }
                    break;
            }

            if (!found)
            {
                return "The job could not be found";
            }
            if (status == (int)JobStatusType.Complete || status == (int)JobStatusType.MobileComplete)
            {
                return "The job has been completed and cannot be moved";
            }
            if (vehicleScheduleId.HasValue && !canDeassign)
            {
                return "You do not have permission to de-assign jobs";
            }

            return "";
        }

        /// <summary>
        /// Moves the job onto the vehicle schedule: off the vehicle it is on, onto the new one,
        /// and, with updateTask, sent to the new vehicle's handheld. Nothing is moved when the
        /// pre-check gives a reason; the result carries it as its message.
        /// </summary>
        public static OperationsHelper.JobScheduleOut AssignJobToDifferentVehicle(long jobId, long newVehicleScheduleId, bool updateTask, bool linkSupplierOnAssignVehicle, bool linkSupplierFieldIdOnAssignVehicle, OperationJobType opsType, bool canDeassign, System.Resources.ResourceManager rManager, string username, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            string check = PreCheckAssignJobToDifferentVehicle(jobId, opsType, canDeassign, rManager, username, dc);
            if (!string.IsNullOrEmpty(check))
            {
                return new OperationsHelper.JobScheduleOut { JobType = opsType.ToString(), Assigned = false, Message = check };
            }

            string reason = "Moved to another vehicle";
            switch (opsType)
            {
                case OperationJobType.Skip:
                    return SkipJobHelper.ReassignJobToNewVehicle(jobId, reason, newVehicleScheduleId, updateTask, username, dc, mc);
                case OperationJobType.Material:
                    return MaterialJobHelper.ReassignJobToNewVehicle(jobId, reason, newVehicleScheduleId, linkSupplierOnAssignVehicle, linkSupplierFieldIdOnAssignVehicle, updateTask, username, dc, mc);
                case OperationJobType.RMC:
                    return FenbeNia.Modules.RMC.RMCJobHelper.ReassignJobToNewVehicle(jobId, reason, newVehicleScheduleId, linkSupplierOnAssignVehicle, updateTask, username, dc, mc);
            }

            return new OperationsHelper.JobScheduleOut { JobType = opsType.ToString(), Assigned = false, Message = "Unknown job type" };
        }

        /// <summary>
        /// Checks every job on the schedule before they all move to another vehicle: the ids of
        /// the jobs that may move, and in the message, one line for each that may not, with its
        /// reason.
        /// </summary>
        public static OperationsHelper.ReassignAllData PreCheckAssignAllJobsToADifferentVehicle(long fromVehicleScheduleId, OperationJobType opsType, bool canDeassign, System.Resources.ResourceManager rManager, string username, ZalroniaDataContext dc)
        {
            var data = new OperationsHelper.ReassignAllData();
            var messages = new List<string>();
            foreach (ScheduleItem item in GetScheduledItems(new List<long> { fromVehicleScheduleId }, new List<OperationJobType> { opsType }, new List<int>(), dc))
            {
                string check = PreCheckAssignJobToDifferentVehicle(item.Id, opsType, canDeassign, rManager, username, dc);
                if (string.IsNullOrEmpty(check))
                {
                    data.ReassignJobIds.Add(item.Id);
                }
                else
                {
                    messages.Add(string.Format("{0}: {1}", item.TicketNo, check));
                }
            }

            if (data.ReassignJobIds.Count == 0 && messages.Count == 0)
            {
                messages.Add("There are no jobs on the vehicle to move");
            }
            data.Message = string.Join("<br />", messages);
            return data;
        }
    }
}
