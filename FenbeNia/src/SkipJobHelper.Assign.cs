/*
 * Assigns skip jobs to vehicle schedules through one core method and two wrappers that call it
 * with the date question already answered. The core method looks up the job and schedule, runs
 * every refusal check before any write, then appends the job to the end of the schedule, saves
 * once, logs, and texts the customer when set. A refusal or a date question comes back in the
 * JobScheduleOut with Assigned false; a Question result means the caller must call again with
 * dateChangeConfirmed or overrideQuestion true. Reassigning first unassigns from the old schedule
 * and then reuses the core method.
 */
using System;
using System.Linq;
using FenbeNia.External;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        // Puts the job on the vehicle schedule, last on it, unless the settings stop it: a
        // schedule in the past, an account or address on stop, an unpaid cash job. A job date
        // other than the schedule's asks first (Question), unless the question is hidden,
        // overridden or already confirmed.
        public static OperationsHelper.JobScheduleOut AssignJobToVehicle(long jobId, long scheduleId, int? tippOutletId, string user, bool overrideQuestion, string eta, bool dateChangeConfirmed, OpsSchedulerJobSettings settings, ZalroniaDataContext dc)
        {
            // Starts unassigned so every early return below reports Assigned false with only a
            // Message.
            OperationsHelper.JobScheduleOut result = new OperationsHelper.JobScheduleOut { JobType = OperationJobType.Skip.ToString(), Assigned = false };

            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            VehicleSchedule schedule = dc.VehicleSchedules.FirstOrDefault(a => a.Id == scheduleId);
            if (job == null || schedule == null)
            {
                // When both are missing the message names the job.
                result.Message = job == null ? "The skip job could not be found" : "The vehicle schedule could not be found";
                return result;
            }

            SkipOrder order = job.SkipOrder;
            // Filled before the checks, so refused results still carry the address number and
            // registration, each "" when missing.
            result.AddressNo = order != null ? order.DeliveryAddressNo : "";
            result.VehicleReg = schedule.Vehicle != null ? schedule.Vehicle.Registration : "";

            // Only the date parts are compared: a schedule dated today passes, and a schedule with
            // no date is never refused as past.
            if (!settings.AllowAssignToVehicleInPast && schedule.Date.HasValue && schedule.Date.Value.Date < DateTime.Today)
            {
                result.Message = "You cannot assign a job to a vehicle in the past";
                return result;
            }
            if (settings.StopAccountOnstopAssign && order != null && order.Account != null && order.Account.OnStop)
            {
                result.Message = "The account is on stop";
                return result;
            }
            if (settings.StopAddressOnstopAssign && order != null && order.Address != null && order.Address.OnStop)
            {
                result.Message = "The address is on stop";
                return result;
            }
            if (settings.BlockAssignPaymentVerified && !IsCashJobFullPaid(job.Id, dc))
            {
                result.Message = "The cash job has not been paid";
                return result;
            }

            DateTime? jobDate = job.Date;
            // Only a differing day matters, so a job at 10:30 on a schedule for the same day asks
            // nothing; nothing has been written before this return.
            if (!overrideQuestion && !dateChangeConfirmed && !settings.HideAssignDateDiffQuestion
                && jobDate.HasValue && schedule.Date.HasValue && jobDate.Value.Date != schedule.Date.Value.Date)
            {
                result.Question = true;
                result.Message = string.Format("The job is for {0} but the schedule is for {1}. Assign it anyway?", jobDate.Value.ToShortDateString(), schedule.Date.Value.ToShortDateString());
                return result;
            }

            // Deleted jobs are skipped; the nullable Max gives null on an empty schedule, hence
            // position 1 for the first job, and positions 1, 2 and 5 give 6. The job itself is not
            // excluded, so re-assigning it to its own schedule moves it to the end.
            int last = dc.SkipJobs.Where(a => a.VehicleScheduleId == schedule.Id && a.Deleted == false).Select(a => (int?)a.VehicleScheduleOrder).Max() ?? 0;
            job.VehicleScheduleId = schedule.Id;
            job.VehicleScheduleOrder = last + 1;
            // Clears the handheld received flag and status, so the job reads as not yet received
            // on its new schedule.
            job.MobileReceived = false;
            job.StatusMobile = null;
            // A null outlet keeps the job's current tip outlet.
            if (tippOutletId.HasValue)
            {
                job.TippOutletId = tippOutletId;
            }
            if (settings.SwitchJobDateToScheduled && schedule.Date.HasValue)
            {
                // Moves the day but keeps the time: a job at 10:30 on an earlier day becomes 10:30
                // on the schedule's day; a job with no date gets midnight of it.
                job.Date = jobDate.HasValue ? schedule.Date.Value.Date + jobDate.Value.TimeOfDay : schedule.Date.Value.Date;
            }
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;
            // The single save commits the position, handheld reset, outlet and date together,
            // before the log and text.
            dc.SubmitChanges();

            LoggedDataHelper.Log(LogAction.Assigned, string.Format("Ticket no {0} assigned to {1} on {2}", job.TicketNo, result.VehicleReg, schedule.Date.HasValue ? schedule.Date.Value.ToShortDateString() : ""),
                order != null ? order.AccountId : null, order != null ? order.AddressId : null, job.Id.ToString(), LogType.SkipJobEdit, user, dc);

            result.Assigned = true;
            result.TipOutletId = job.TippOutletId;
            result.IsMobile = IsJobOnMobile(job);
            result.IsTracking = IsJobOnTracking(job);
            result.IsSolderia = job.SolderiaJobId.HasValue;

            if (settings.SendOnSkipJobAssigned)
            {
                SendSkipJobAssignedSMS(job, eta, dc);
            }

            return result;
        }

        // Jobs a recurrence makes go onto the schedule without a question, by the stored settings.
        public static OperationsHelper.JobScheduleOut AssignJobToVehicleRecurrence(long jobId, long scheduleId, int? tippOutletId, string user, string eta, ZalroniaDataContext dc)
        {
            // Only the date question is skipped; the past, on-stop and payment checks still run
            // with the settings read by GetScheduleJobSettings(false).
            return AssignJobToVehicle(jobId, scheduleId, tippOutletId, user, true, eta, true, OperationsHelper.GetScheduleJobSettings(false, dc), dc);
        }

        // Moves an assigned job to another vehicle's schedule: off the old one (the handhelds are
        // told), onto the new one, and, with updateTask, sent to the new vehicle's handheld.
        public static OperationsHelper.JobScheduleOut ReassignJobToNewVehicle(long jobId, string reason, long newScheduleId, bool updateTask, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            // The tip outlet is read before the unassign so it can be handed to the new
            // assignment.
            int? tipOutletId = job != null ? job.TippOutletId : null;

            UnassignJobFromVehicle(jobId, reason, false, user, dc, mc);
            // If this assignment is refused the job stays off the old schedule, as the unassign
            // has already run.
            OperationsHelper.JobScheduleOut result = AssignJobToVehicle(jobId, newScheduleId, tipOutletId, user, true, "", true, OperationsHelper.GetScheduleJobSettings(false, dc), dc);

            // The handheld gets the job only when it was assigned and IsJobOnMobile held for it.
            if (updateTask && result.Assigned && result.IsMobile)
            {
                ExternalMQSkipHelper.SendJob(jobId, user, dc, mc);
            }
            return result;
        }
    }
}
