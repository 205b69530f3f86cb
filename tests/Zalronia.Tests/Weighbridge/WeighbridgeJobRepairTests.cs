/*
 * Database-backed checks on weighbridge repair helpers: bringing a soft-deleted job back to
 * active, computing a job's balance against its material order, and saving a vehicle's tare
 * weight. Each test seeds rows in one ZalroniaDataContext, calls the helper in a second and
 * asserts in a third, so each step works only from what the previous step committed. Ids are
 * copied into locals after SubmitChanges because the entities are left behind with the context
 * that saved them.
 */
using System;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Weighbridge
{
    public class WeighbridgeJobRepairTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public WeighbridgeJobRepairTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void ResettingACancelledJobBringsBackItsItems()
        {
            string connection = standIn.Database("WeighbridgeResetCancelled");
            long jobId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // A cancelled job: the job and every item are soft deleted.
                var job = new WeighbridgeJob { TicketNo = 601, Deleted = true, Status = (int)Zalronia.Core.WeighbridgeJobStatus.Deleted };
                job.WeighbridgeJobItems.Add(new WeighbridgeJobItem { Deleted = true, QtyUnits = 2 });
                job.WeighbridgeJobItems.Add(new WeighbridgeJobItem { Deleted = true, QtyUnits = 3 });
                dc.WeighbridgeJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
                // The Id is read after SubmitChanges, once the database has assigned it.
                jobId = job.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The helper is given only the job id and a new context, so it has to load the job
                // and its items itself.
                WeighbridgeHelper.ResetToActive(jobId, "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.False(dc.WeighbridgeJobs.Single(a => a.Id == jobId).Deleted);
                // Both seeded items (2 and 3 units) must come back undeleted, not just the job
                // row.
                Assert.Equal(2, dc.WeighbridgeJobItems.Count(a => a.WeighbridgeJobId == jobId && !a.Deleted));
            }
        }

        [Fact]
        public void BalanceOfAJobWhoseOrderHasOnlyAPartLoadLineIsMinusTheWeighedQuantity()
        {
            string connection = standIn.Database("WeighbridgeBalancePartLoadOnly");
            long jobId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var partLoad = new Product { Code = "PARTLOAD", Description = "Part load", Created = DateTime.Today };
                var sand = new Product { Code = "SAND", Description = "Sand", Created = DateTime.Today };
                // The material order's only line is the PARTLOAD product with quantity 1.
                var materialJob = new MaterialJob { TicketNo = "M601", Status = 0, MaterialOrder = new MaterialOrder() };
                materialJob.MaterialJobItems.Add(new MaterialJobItem { Product = partLoad, Qty = 1 });
                var job = new WeighbridgeJob { TicketNo = 602, MaterialJob = materialJob, Vehicle = new Vehicle { Registration = "AB12 CDE", Loadsize = 20, Created = DateTime.Now } };
                // The weighed side is 12.5 of SAND, a product that the order does not list.
                job.WeighbridgeJobItems.Add(new WeighbridgeJobItem { Product = sand, QtyUnits = 12.5m });
                dc.WeighbridgeJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
                jobId = job.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // -12.5 is 0 minus the 12.5 weighed, so the part-load line adds nothing to the
                // ordered side of the balance.
                Assert.Equal(-12.5m, WeighbridgeHelper.AutoBalanceWeighbridgeJobCheck(jobId, dc));
            }
        }

        [Fact]
        public void SavingTheSameTallyTareWithoutAContainerTwiceKeepsOneRow()
        {
            string connection = standIn.Database("WeighbridgeTareTallyNoContainer");
            int vehicleId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var vehicle = new Vehicle { Registration = "AB12 CDF", Created = DateTime.Now };
                dc.Vehicles.InsertOnSubmit(vehicle);
                dc.SubmitChanges();
                vehicleId = vehicle.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Weight 13940, no container, automatic input and tally T77; the first save must
                // report success.
                Assert.True(TareWeightHelper.SaveTareWeight(13940, vehicleId, null, "tester", Zalronia.Core.Modules.Weighbridge.WeightInputType.Automatic, "T77", dc));
            }
            using (var dc = new ZalroniaDataContext(connection))
            {
                // Identical arguments on a fresh context, so the second call has to find the first
                // row in the database and must still return true.
                Assert.True(TareWeightHelper.SaveTareWeight(13940, vehicleId, null, "tester", Zalronia.Core.Modules.Weighbridge.WeightInputType.Automatic, "T77", dc));
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // One tare row for the vehicle shows that the repeat save did not insert a second
                // row.
                Assert.Equal(1, dc.TareWeights.Count(a => a.VehicleId == vehicleId));
            }
        }
    }
}
