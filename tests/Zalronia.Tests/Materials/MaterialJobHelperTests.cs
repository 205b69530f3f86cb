/*
 * Checks how MaterialJobHelper picks the last completed job of an order and how it looks up jobs
 * by ticket number. One order is saved with five jobs that differ in status, completion time and
 * deletion. A fresh context then runs the queries.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Materials
{
    public class MaterialJobHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public MaterialJobHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Finds the folder holding the solution file above the test binaries. It then runs the
        /// schema script on one connection, splitting it on GO lines and skipping blank batches.
        /// </summary>
        private static void RunScript(string connection, string relativePath)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = File.ReadAllText(Path.Combine(folder, relativePath));
            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            {
                cn.Open();
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline))
                {
                    if (batch.Trim().Length > 0)
                    {
                        using (var cmd = new System.Data.SqlClient.SqlCommand(batch, cn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Date and Created take the calendar day of the completion time and TimeComplete takes the
        /// full time, so jobs on the same day differ only by the hour.
        /// </summary>
        private static MaterialJob Job(string ticketNo, JobStatusType status, DateTime completed, bool deleted = false)
        {
            return new MaterialJob { TicketNo = ticketNo, Status = (int)status, Date = completed.Date, TimeComplete = completed, Deleted = deleted, Created = completed.Date };
        }

        [Fact]
        public void LastCompletedJobOfAnOrderIsTheLatestLiveCompleteOne()
        {
            string connection = standIn.ConnectionString("MaterialLastCompleted");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            DateTime day = new DateTime(2026, 3, 2, 9, 0, 0);
            long orderId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var order = new MaterialOrder { Date = day, Created = day };
                // Completion times run 9:00, 12:00, 14:00, 15:00 and 16:00. Every job after 12:00
                // is deleted, cancelled or still active, so the latest live complete job is M2.
                order.MaterialJobs.Add(Job("M1", JobStatusType.Complete, day));
                order.MaterialJobs.Add(Job("M2", JobStatusType.Complete, day.AddHours(3)));
                order.MaterialJobs.Add(Job("M3", JobStatusType.Complete, day.AddHours(5), deleted: true));
                order.MaterialJobs.Add(Job("M4", JobStatusType.Cancelled, day.AddHours(6)));
                order.MaterialJobs.Add(Job("M5", JobStatusType.Active, day.AddHours(7)));
                dc.MaterialOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
                orderId = order.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal("M2", MaterialJobHelper.GetLastCompletedJobForOrder(orderId, dc).TicketNo);
                // A deleted job is not found by its ticket number.
                Assert.Null(MaterialJobHelper.GetJobIdFromTicketNo("M3", dc));
                // The spaces around the ticket number are ignored, and the lookup lands on the
                // same job that the order query picks.
                Assert.Equal(MaterialJobHelper.GetLastCompletedJobForOrder(orderId, dc).Id, MaterialJobHelper.GetJobIdFromTicketNo(" M2 ", dc));
            }
        }
    }
}
