/*
 * Checks ready-mix job lists: how tickets to be confirmed are sorted, and which product the order
 * history shows for a job whose first item was replaced. Each test builds the schema in its own
 * fixture database and saves one order. It then queries that order through the list helpers in the
 * same context.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia.Modules.RMC;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Modules
{
    public class RMCJobListTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public RMCJobListTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Climbs from the test binaries' folder to the one holding the solution file and reads the
        /// schema script there. It runs each non-empty GO-separated batch on one open connection.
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

        [Fact]
        public void TicketsToBeConfirmedSortByTicketNumberWhenAsked()
        {
            string connection = standIn.ConnectionString("RMCTicketSort");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var order = new RMCOrder();
                // Both jobs have status 10 and are dated one day apart.
                order.RMCJobs.Add(new RMCJob { TicketNo = "T1", Status = 10, Date = new DateTime(2026, 3, 2) });
                order.RMCJobs.Add(new RMCJob { TicketNo = "T2", Status = 10, Date = new DateTime(2026, 3, 3) });
                dc.RMCOrders.InsertOnSubmit(order);
                dc.SubmitChanges();

                // Every filter is null or off, and only the sort key "ticketno" is given, with an
                // empty string after it.
                var tickets = RMCTBCHelper.GetJobs(null, null, null, null, null, null, false, false, null, "ticketno", "", dc).Select(a => a.TicketNo).ToArray();

                // The ticket numbers must come back in ascending order, T1 then T2.
                Assert.Equal(new[] { "T1", "T2" }, tickets);
            }
        }

        // One order whose job has a deleted first item (product OLD) and a live item (product NEW).
        private static long NewOrderWithReplacedItem(ZalroniaDataContext dc, bool scheduled)
        {
            var oldProduct = new Product { Code = "OLD", Description = "Old mix" };
            var newProduct = new Product { Code = "NEW", Description = "New mix" };
            var order = new RMCOrder();
            var job = new RMCJob { TicketNo = "R1", Status = 0, Date = new DateTime(2026, 3, 2) };
            // The scheduled variant adds a vehicle schedule with the job's date, and the
            // outstanding test builds the job without one.
            if (scheduled)
            {
                job.VehicleSchedule = new VehicleSchedule { Date = new DateTime(2026, 3, 2) };
            }
            // The deleted item comes first, so a query that simply takes the first item would show
            // the old product.
            job.RMCJobItems.Add(new RMCJobItem { Product = oldProduct, Deleted = true, ProductPriceBuyOrSell = 'S' });
            job.RMCJobItems.Add(new RMCJobItem { Product = newProduct, ProductPriceBuyOrSell = 'S' });
            order.RMCJobs.Add(job);
            dc.RMCOrders.InsertOnSubmit(order);
            dc.SubmitChanges();
            // The order id is set only once SubmitChanges has run.
            return order.Id;
        }

        [Fact]
        public void OutstandingJobShowsTheProductOfItsLiveItem()
        {
            string connection = standIn.ConnectionString("RMCHistoryOutstanding");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                long orderId = NewOrderWithReplacedItem(dc, false);

                // Single shows the order yields exactly one outstanding row, even though its job
                // has two items.
                var row = RMCOrderHistoryHelper.GetInnerOutstandingJobsData(orderId, false, dc).Single();

                // The row shows the live item's product description, not the deleted item's.
                Assert.Equal("New mix", row.Product);
            }
        }

        [Fact]
        public void ScheduledJobShowsTheProductOfItsLiveItem()
        {
            string connection = standIn.ConnectionString("RMCHistoryScheduled");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                long orderId = NewOrderWithReplacedItem(dc, true);

                // The same check, made on the uncompleted tickets query for the scheduled job.
                var row = RMCOrderHistoryHelper.GetInnerUncompletedTicketsData(orderId, false, dc).Single();

                Assert.Equal("New mix", row.Product);
            }
        }
    }
}
