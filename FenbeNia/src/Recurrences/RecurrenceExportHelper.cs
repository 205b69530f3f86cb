/*
 * Builds CSV exports from RecurrenceHelper search results. One export lists jobs created by
 * recurrences, newest delivery first. The other lists order recurrences with their schedule
 * settings and, where a scheduler job id exists, that job's next run time and last run message.
 * Each method writes a header record first, then one record per result, and returns the builder
 * for the caller to output.
 */
#region // Usings

using System;
using System.Linq;

using Zalronia.Core;
using Zalronia.Core.Modules;
using Zalronia.DataBase;

using RenbeTix;
using Core = Zalronia.Core;

#endregion

namespace FenbeNia.Recurrences
{
	public class RecurrenceExportHelper
	{
        public static CsvBuilder GetRecurrenceJobsExportToCSV(RecurrenceHelper.RecurrenceSearchParams param, string user, ZalroniaDataContext dc)
        {
            var builder = new CsvBuilder();

            // Add headers
            builder.AppendRecord("Type", "Order_No", "Ticket_No", "Created", "Job_Date", "Account_No", "Address", "Product", "Job_Status");

            // Build list of recurrence jobs
            var recurrenceJobs = RecurrenceHelper.GetJobsCreatedViaRecurrence(param, dc).OrderByDescending(a => a.Delivery).ToList();

            foreach (var j in recurrenceJobs)
            {
                builder.AppendRecord(j.Type, j.OrderNo, j.TicketNo, j.Created, j.Delivery, j.AccountCode, !string.IsNullOrWhiteSpace(j.DeliveryName) ? j.DeliveryName : j.DeliveryLine1, j.Product, j.Status);
            }

            return builder;
        }

        public static CsvBuilder GetOrderRecurrencesExportToCSV(RecurrenceHelper.RecurrenceSearchParams param, string user, ZalroniaDataContext dc, ZalroniaSchedulerDataContext sdc, string sdcConnectionString)
        {
            var builder = new CsvBuilder();

            // Add headers
            builder.AppendRecord("Type", "Order_Id", "Order_No", "Status", "Account_No", "Address_Name", "Product", "Recurrence_Id", "Schedule_Job_Id", "Start_Date", "Generation_Start_Date", "Day_Offset", "Daily_Day", "Monthly_Day", "Monthly_Relative", "Monthly_Relative_Interval", "Agent_Job_Next_Run", "Last_Run_Message");

            // Build list of recurrence jobs
            var orderRecurrences = RecurrenceHelper.GetOrderRecurrences(param, dc);

            foreach (var r in orderRecurrences)
            {
                // Lookup next run time
                SchedulerHelper.JobOutput job = null;

                // Each recurrence with a job id triggers its own scheduler lookup, so a large
                // export makes one call per such row; rows without an id leave both scheduler
                // columns empty.
                if (r.ScheduleJobId.HasValue)
                {
                    job = SchedulerHelper.RetrieveJobDetails(Convert.ToInt32(r.ScheduleJobId.Value), user, sdc, sdcConnectionString);
                }

                // Order status string
                string status = string.Empty;
                
                // Only the exact string "Material" selects the material status enum; every other
                // type, null included, is named from the skip enum. Enum.GetName returns null when
                // the status matches no member.
                if (r.Type == "Material")
                {
                    status = Enum.GetName(typeof(Core.Modules.Material.OrderStatusType), r.OrderStatus);
                }
                else
                {
                    status = Enum.GetName(typeof(Core.Modules.Skip.OrderStatusType), r.OrderStatus);
                }

                // The value order must match the header record above; the last two columns fall
                // back to empty strings whenever job is null.
                builder.AppendRecord(r.Type, r.OrderId, r.OrderNo, status, r.AccountCode, r.AddressName, r.Product, r.RecurrenceId, r.ScheduleJobId, r.StartDate, r.GenerationStartDate, r.DayOffset, r.DailyDay, r.MonthlyDay, r.MonthlyRelative, r.MonthlyRelativeInterval, job != null ? job.NextRunTime : "", job != null ? job.LastRunMessage : "");
            }

            return builder;
        }
	}
}
