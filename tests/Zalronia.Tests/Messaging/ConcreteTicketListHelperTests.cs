/*
 * Builds ready-mix and material jobs in memory, without a database, and checks the concrete ticket
 * data made from jobs that hold no concrete product. Fields with nothing to show come back as
 * empty strings, not null.
 */
using FenbeNia.Messaging.ZalroniaLive.Concrete;
using Xunit;
using Zalronia.DataBase;

namespace Zalronia.Tests.Messaging
{
    public class ConcreteTicketListHelperTests
    {
        [Fact]
        public void RmcJobWithOnlyExtraItemsIsSentWithEmptyConcreteFields()
        {
            var job = new RMCJob { TicketNo = "R1", RMCOrder = new RMCOrder() };
            job.RMCJobItems.Add(new RMCJobItem { Product = new Product { Code = "PUMP", Description = "Pump hire" }, Qty = 1 });

            ConcreteJob data = ConcreteTicketListHelper.CreateConcreteTicketJobData("RMC1", job, null);

            Assert.Equal("R1", data.TicketNo);
            Assert.Equal("", data.ProductDescription);
            Assert.Equal("", data.BatchCode);
            Assert.Equal("", data.Grade);
            // With no concrete item the load quantity is zero, even though the extra item has a
            // quantity of 1.
            Assert.Equal(0m, data.QuantityThisLoad);
        }

        [Fact]
        public void MaterialJobWithoutAConcreteItemIsSentWithEmptyConcreteFields()
        {
            var job = new MaterialJob { TicketNo = "M1", MaterialOrder = new MaterialOrder(), Qty = 8 };
            job.MaterialJobItems.Add(new MaterialJobItem { Product = new Product { Code = "SAND", Description = "Sharp sand" } });

            ConcreteJob data = ConcreteTicketListHelper.CreateConcreteTicketJobData("MAT1", job, null);

            Assert.Equal("M1", data.TicketNo);
            Assert.Equal("", data.MixDescription);
            Assert.Equal("", data.UnitCode);
            // For a material job the load quantity comes from the job's own Qty of 8.
            Assert.Equal(8m, data.QuantityThisLoad);
        }
    }
}
