/*
 * Two maintenance routines over scheduler data. The first points every unsent job queue entry at
 * one report scheduler source. The second deletes the SQL Agent jobs referenced by recurrences,
 * but only those the agent still reports as existing. Both read settings and write logs through
 * the main data context and work on jobs through the scheduler context.
 */
#region // Usings

using System.Linq;


using Zalronia.Core;
using Zalronia.DataBase;

using RenbeTix;

#endregion

namespace FenbeNia.Recurrences
{
	public class FunctionsHelper
	{
        public static void UpdateJobQueueSource(ZalroniaDataContext dc, ZalroniaSchedulerDataContext sdc, int? reportScheduler = null)
        {
            // Load source
            if (!reportScheduler.HasValue)
            {
                // When no source is passed, the stored setting is read and converted through
                // ToDefaultedInt32.
                reportScheduler = SettingsHelper.LoadSetting("reports_reportscheduler", dc).ToDefaultedInt32();
            }

            // Job queue where
            var queues = sdc.JobQues.Where(a => a.Sent == null && a.SentDate == null && a.Source != reportScheduler).ToArray();

            // Rows already on the target source were excluded by the query, so only rows that
            // differ are rewritten.
            foreach (var q in queues)
            {
                q.Source = reportScheduler;
            }

            // One SubmitChanges saves every change together; with no matching rows it still runs,
            // and the log entry below is still written.
            sdc.SubmitChanges();

            // Casting to the ReportScheduler enum makes the log show the member name, or the bare
            // number if no member matches.
            LogHelper.Log(LogAction.Edit, string.Format("Update job queue source function run updating source to {0}", ((Zalronia.Core.Settings.ReportScheduler)reportScheduler)), type: LogType.Scheduler, dc: dc);
        }

        public static void DeleteSQLAgentJobs(ZalroniaDataContext dc, ZalroniaSchedulerDataContext sdc)
        {
            // Find any recurrences with real SQL agent jobs
            var recurrenceJobIds = dc.Recurrences.Where(a => a.ScheduleJobId.HasValue && a.ScheduleJobId.Value != 0).Select(a => a.ScheduleJobId.Value).ToArray();

            foreach (var id in recurrenceJobIds)
            {
                // The stored call sets this through the ref argument; only an explicit true leads
                // to deletion, so null counts as absent.
                bool? foundOnSQLAgent = false;

                sdc.CheckAgentJobExists(id, ref foundOnSQLAgent);

                // If really there, delete it
                if (foundOnSQLAgent == true)
                {
                    sdc.DeleteJob(id);

                    LogHelper.Log(LogAction.Remove, string.Format("SQL Agent Job id {0} deleted by function", id), type: LogType.Scheduler, dc: dc);
                }
            }
        }
	}
}
