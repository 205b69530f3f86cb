/*
 * Checks two parts of PriceIncrease2Helper, each through three separate data contexts: one to
 * seed, one to act and one to read back. CopyPriceEntry must return the new entry's id. The copy's
 * description gets " *" appended, and the band values 9 and 10 and the IncludePriceBands flag come
 * across. UpdateSkipJob, for a delivery job priced at 150 whose order has no delivery price, must
 * return true. It must then clear the job's DeliveryPrice and set PaymentNett and PaymentTotal to
 * 0. The databases come from the fixture's Database method rather than from a schema script.
 */
using System;
using System.Linq;
using FenbeNia.Prices;
using Xunit;
using Zalronia.Core.Modules.Skip;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Prices
{
    public class PriceIncrease2HelperCopyTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public PriceIncrease2HelperCopyTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void CopiedPriceEntryKeepsItsPriceBandChanges()
        {
            string connection = standIn.Database("PriceUpdate2CopyBands");
            int id;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // NewPriceValue9, NewPriceValue10 and IncludePriceBands are the band fields whose
                // values the copy must keep.
                var entry = new PriceUpdate2 { Description = "Spring rise", Type = "Trade Pay By Weights", TargetType = "Order", NewPriceType = "Increase Value", NewPriceValue = 1m, NewPriceValue9 = 2.5m, NewPriceValue10 = 3m, IncludePriceBands = true, Created = DateTime.Now };
                dc.PriceUpdate2s.InsertOnSubmit(entry);
                dc.SubmitChanges();
                id = entry.Id;
            }

            int? copyId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // The returned id is an int?. The lookup below compares each row's Id against it.
                copyId = PriceIncrease2Helper.CopyPriceEntry(id, "test", dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                var copy = dc.PriceUpdate2s.Single(a => a.Id == copyId);
                // The copy keeps the original description with " *" appended.
                Assert.Equal("Spring rise *", copy.Description);
                Assert.Equal(2.5m, copy.NewPriceValue9);
                Assert.Equal(3m, copy.NewPriceValue10);
                Assert.True(copy.IncludePriceBands);
            }
        }

        [Fact]
        public void JobWhoseOrderPriceWasClearedTakesTheEmptyPrice()
        {
            string connection = standIn.Database("PriceUpdate2ClearedJobPrice");
            long jobId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var product = new Product { Code = "8YD", Description = "8 yard skip" };
                dc.Products.InsertOnSubmit(product);
                // The order's DeliveryPrice is explicitly null, while the job below carries 150.
                var order = new SkipOrder { Date = DateTime.Today, Created = DateTime.Today, DeliveryPrice = null };
                var job = new SkipJob { TicketNo = "D1", Type = (int)JobType.Delivery, Date = DateTime.Today, Created = DateTime.Today, DeliveryPrice = 150m, Product = product };
                order.SkipJobs.Add(job);
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
                jobId = job.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // A true result means the update ran for this job.
                Assert.True(PriceIncrease2Helper.UpdateSkipJob(jobId, "test", dc, null));
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                var job = dc.SkipJobs.Single(a => a.Id == jobId);
                // The job's 150 is replaced by the order's null, not kept.
                Assert.Null(job.DeliveryPrice);
                // With no delivery price, both the net and the total come out as 0 rather than
                // null.
                Assert.Equal(0m, job.PaymentNett);
                Assert.Equal(0m, job.PaymentTotal);
            }
        }
    }
}
