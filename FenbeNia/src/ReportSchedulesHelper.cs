/*
 * Keeps report schedules in step across two data contexts: the application's Recurrence rows in dc
 * and the scheduler's Job rows in sdc. Deleting and toggling both follow the same order: update
 * and submit the Recurrence, then the matching Job, then call the scheduler's own procedure, then
 * write a log entry through dc. Renaming a client touches only scheduler Job rows. Report names
 * are turned into display text by a resource lookup.
 */
using System;
using System.Linq;
using System.Resources;
using System.Text;
using Zalronia.Core;
using Zalronia.DataBase;
using RenbeTix;

namespace FenbeNia
{
    public class ReportSchedulesHelper
    {
        /*
         * 1. Delete marked the Report (Recurrence) Table as Deleted
         * 2. Delete marked the Report (Job) Table as Deleted
         * 3. Delete and disable the Report (Job) in the Scheduler
         */
        public static void DeleteRecurrence(int? recurrenceId, int? scheduleJobId, string user, ZalroniaDataContext dc, ZalroniaSchedulerDataContext sdc)
        {
            // Delete a Recurrence scheduled report
            Recurrence recurrence = dc.Recurrences.Where(a => scheduleJobId != null ? a.ScheduleJobId == scheduleJobId : a.Id == recurrenceId).FirstOrDefault();
            // When scheduleJobId is non-null the lookup matches on it and recurrenceId is ignored.
            // When no row matches, nothing is changed or logged.
            if (recurrence != null)
            {
                // Stays empty when no scheduler Job matches, so the log text then reads "Name ()
                // report deleted".
                string strReport = "";
                if (recurrence != null)  // Delete the SQL table for normal & skip, by the id of the report
                {
                    // A soft delete: the row is kept, flagged Deleted and stamped with the user
                    // and time.
                    recurrence.Deleted = true;
                    recurrence.LastModified = DateTime.Now;
                    recurrence.LastModifiedBy = user;
                    dc.SubmitChanges();

                    Job current = sdc.Jobs.Where(s => s.Id == recurrence.ScheduleJobId).FirstOrDefault();
                    if (current != null)
                    {
                        current.Deleted = true;
                        strReport = current.ReportName;
                        sdc.SubmitChanges();
                    }

                    // DeleteJob runs only when the recurrence carries a schedule job id, and only
                    // after both flag updates have been submitted.
                    if (recurrence.ScheduleJobId.HasValue)
                    {
                        sdc.DeleteJob(Convert.ToInt32(recurrence.ScheduleJobId.Value));
                    }

                    // A null ScheduleJobId gives an empty string here, because ToString on an
                    // empty nullable returns "".
                    LoggedDataHelper.Log(LogAction.Delete, string.Format("{0} ({1}) report deleted", recurrence.Name, strReport), null, null, recurrence.ScheduleJobId.ToString(), LogType.SettingChangeDeleted, dc, true);
                }
            }
        }

        // Workout the Enabled state by toggling i.e negate it
        public static void DisableEnabledRecurrence(int reportId, ZalroniaDataContext dc, ZalroniaSchedulerDataContext sdc)
        {
            // This method disables/enables a report (Recurrence) and a report (Job) in the scheduler
            Recurrence recurrence = dc.Recurrences.Where(a => a.ScheduleJobId == reportId).FirstOrDefault();
            // reportId is a scheduler job id, matched against Recurrence.ScheduleJobId, not a
            // Recurrence Id.
            string strReport = "";
            if (recurrence != null)
            {
                // The new state is computed once from the Recurrence and applied to all three
                // places so they agree. For example, Enabled true becomes false, and the scheduler
                // is called with EnableDisableJob(reportId, 0).
                bool bEnabled = !recurrence.Enabled;

                recurrence.Enabled = bEnabled;
                dc.SubmitChanges();

                Job current = sdc.Jobs.Where(s => s.Id == recurrence.ScheduleJobId).FirstOrDefault();
                if (current != null)
                {
                    current.Enabled = bEnabled;
                    strReport = current.ReportName;
                    sdc.SubmitChanges();
                }

                // Runs even when no Job row matched.
                sdc.EnableDisableJob(reportId, bEnabled ? 1 : 0);

                LoggedDataHelper.Log(LogAction.Enable, strReport + " Report Enabled status set to " + bEnabled, null, null, reportId.ToString(), LogType.SettingChangeDeleted, dc, true);
            }
        }

        public static void DisableEnabledRecurrenceViaOrderId(long orderId, ZalroniaDataContext dc, ZalroniaSchedulerDataContext sdc)
        {
            // Follows the SkipOrder to its Recurrence's schedule job id. If any link in that chain
            // is missing, nothing happens.
            SkipOrder skip = dc.SkipOrders.Where(a => a.Id == orderId).FirstOrDefault();
            if (skip != null && skip.Recurrence != null && skip.Recurrence.ScheduleJobId.HasValue)
            {
                DisableEnabledRecurrence(Convert.ToInt32(skip.Recurrence.ScheduleJobId.Value), dc, sdc);
            }
        }

        public static void ChangeReportClientNames(string oldName, string newName, ZalroniaSchedulerDataContext sdc)
        {
            // Only jobs with a null Deleted flag, type "report" and an exact client name match.
            // All renames are sent in one SubmitChanges.
            IQueryable<Job> jobs = sdc.Jobs.Where(s => s.Deleted.HasValue == false && s.Deleted == null && s.ReportType == "report" && s.ClientName == oldName);
            foreach (Job job in jobs)
            {
                job.ClientName = newName;
            }
            sdc.SubmitChanges();
        }

        public static string ExtractReportName(string type, ResourceManager resourceManager)
        {
            string localized, resourceTag;
            resourceTag = type;
            // Returns the resource text for the key, or the key itself when the resource is
            // missing or empty. For example, "sales" with no resource stays "sales".
            localized = resourceManager.GetString(type);
            if (!String.IsNullOrEmpty(localized))
            {
                type = localized;
            }
            else
            {
                type = resourceTag;
            }
            return type;
        }
    }
}
