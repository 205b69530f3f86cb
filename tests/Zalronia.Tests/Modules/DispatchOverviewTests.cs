/*
 * Checks that the dispatch overview and the scheduler board cope with a material job that lacks
 * data they would otherwise read. A helper builds a fresh database for each test holding one order
 * and one job, which the test shapes. Each test then queries it with default parameters in a new
 * context.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia.Modules.Materials;
using FenbeNia.Modules.Materials.Operations;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Modules
{
    public class DispatchOverviewTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public DispatchOverviewTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Locates the solution folder above the test binaries and runs the schema script one
        /// GO-separated batch at a time on a single connection.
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

        // One open job on an order with no account; the job has no outlet and no items.
        private string NewJob(string database, Action<MaterialJob> shape)
        {
            // Each call names its own database, so the two tests never share rows.
            string connection = standIn.ConnectionString(database);
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var order = new MaterialOrder();
                var job = new MaterialJob { TicketNo = "M1", Status = 0 };
                // The shape callback runs before the job joins the order, so whatever it sets is
                // saved in the same submit.
                shape(job);
                order.MaterialJobs.Add(job);
                dc.MaterialOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
            }
            return connection;
        }

        [Fact]
        public void ScheduledJobWithoutItsOwnDateIsListedAndNotOverdue()
        {
            // The job gets only a schedule dated today, and its own Date stays unset.
            string connection = NewJob("DispatchNoJobDate", job => job.VehicleSchedule = new VehicleSchedule { Date = DateTime.Today });
            using (var dc = new ZalroniaDataContext(connection))
            {
                var overview = DispatchOverviewHelper.GetDispatchOverview(new DispatchOverviewHelper.GetDispatchOverview_Params(), dc);

                var row = overview.Jobs.Single();
                // The row shows no date of its own instead of taking the schedule's date, and a
                // job with no date is not counted overdue.
                Assert.Null(row.Date);
                Assert.False(row.Overdue);
            }
        }

        [Fact]
        public void SchedulerBoardLoadsAJobWithoutAProductItem()
        {
            // Here the job has its own date of today but still no items.
            string connection = NewJob("DispatchSchedulerNoItem", job => job.Date = DateTime.Today);
            using (var dc = new ZalroniaDataContext(connection))
            {
                var board = SchedulerHelper.GetData(new SchedulerHelper.SchedulerParamaters(), "tester", dc);

                var group = board.GroupItems.Single();
                // With no product item the group has no product, yet it still holds the job.
                Assert.Null(group.Product);
                Assert.Equal("M1", group.Jobs.Single().TicketNo);
            }
        }
    }
}
