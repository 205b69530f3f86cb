/*
 * Checks that updating the mix of a ready-mix job rebuilds its mix lines from the order item's mix
 * scaled by the load. The order item has three mix lines, one of them deleted, and the job item
 * carries a load of 6 and one old mix line. After the update, a fresh context finds the old line
 * marked deleted and unchanged. It also finds a new live line for each live order line.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia.Modules.RMC;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Materials
{
    public class RMCJobHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public RMCJobHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Climbs from the test binaries' folder to the one holding the solution file. It then runs
        /// the given script on one connection, one GO-separated batch at a time, skipping empty
        /// batches.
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
        public void MixOfALoadIsTheOrderMixPerUnitTimesTheLoadAndReplacesTheOldMix()
        {
            string connection = standIn.ConnectionString("RMCMix");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            long jobId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var order = new RMCOrder { Date = new DateTime(2026, 3, 2) };
                // QtyReqd of 12 is not the multiplier; the expected quantities match only the job
                // item's load of 6.
                var orderItem = new RMCOrderItem { QtyReqd = 12 };
                orderItem.RMCOrderItemItems.Add(new RMCOrderItemItem { ProductId = 1, Qty = 0.3m });
                orderItem.RMCOrderItemItems.Add(new RMCOrderItemItem { ProductId = 2, Qty = 1.5m, IsProductionCost = true });
                // A deleted order line must not be copied into the job's mix.
                orderItem.RMCOrderItemItems.Add(new RMCOrderItemItem { ProductId = 3, Qty = 9m, Deleted = true });
                order.RMCOrderItems.Add(orderItem);

                var job = new RMCJob { TicketNo = "R1" };
                var jobItem = new RMCJobItem { Qty = 6, RMCOrderItem = orderItem, ProductPriceBuyOrSell = 'S' };
                // This old mix line of 99 is the one the update replaces.
                jobItem.RMCJobItemItems.Add(new RMCJobItemItem { ProductId = 1, Qty = 99m });
                job.RMCJobItems.Add(jobItem);
                order.RMCJobs.Add(job);
                dc.RMCOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
                jobId = job.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The job is loaded and updated in its own context, so the checks below see only
                // what was saved.
                RMCJobHelper.UpdateMixQuantities(dc.RMCJobs.Single(a => a.Id == jobId), "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                var mix = dc.RMCJobItemItems.ToList();
                // The replaced line is only marked deleted, and its quantity stays 99.
                Assert.Equal(99m, mix.Single(a => a.Deleted).Qty);
                var live = mix.Where(a => !a.Deleted).OrderBy(a => a.ProductId).ToList();
                Assert.Equal(new int?[] { 1, 2 }, live.Select(a => a.ProductId).ToArray());
                // 0.3 per unit times a load of 6 gives 1.8.
                Assert.Equal(1.8m, live[0].Qty);
                // 1.5 times 6 gives 9, and the production-cost flag is carried across from the
                // order line.
                Assert.Equal(9m, live[1].Qty);
                Assert.True(live[1].IsProductionCost);
            }
        }
    }
}
