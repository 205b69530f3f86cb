/*
 * Checks two lookups against fixture databases. One finds a product's unit-of-sale code from the
 * product code; the other builds the weighbridge ticket link for a skip job that has no
 * weighbridge job. Each test seeds rows in one context and queries through a new one.
 */
using System;
using FenbeNia;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.FenbeNia
{
    public class UnitOfSaleAndTicketLinkTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public UnitOfSaleAndTicketLinkTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void UnitOfSaleCodeOfAProductIsItsUnitOfSalesCode()
        {
            string connection = standIn.Database("UnitOfSaleCodeFromProductCode");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // The product is saved together with a new unit of sale T and an EWC code in one
                // submit, and the lookup by GW must follow the link to T.
                var product = new Product
                {
                    Code = "GW",
                    Description = "General waste",
                    Created = DateTime.Today,
                    UnitOfSale = new UnitOfSale { Code = "T", Description = "Tonne", Created = DateTime.Today },
                    EWCCode = new EWCCode { Code = "20 03 01" }
                };
                dc.Products.InsertOnSubmit(product);
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal("T", UnitOfSaleHelper.GetUnitOfSaleCodeFromProductCode("GW", dc));
            }
        }

        [Fact]
        public void TicketOfASkipJobWithoutAWeighbridgeJobLinksByJobIdAndJobType()
        {
            string connection = standIn.Database("FindTicketSkipWithoutWeighbridge");
            long skipJobId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var skipJob = new SkipJob { TicketNo = "7101" };
                dc.SkipJobs.InsertOnSubmit(skipJob);
                dc.SubmitChanges();
                skipJobId = skipJob.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // With no weighbridge job, the link is built from the skip job: the page name
                // passed in, the skip job's own id, and the Waste job type as an integer.
                Assert.Equal("WeighbridgeInputScreen0.aspx?jobId=" + skipJobId + "&jobType=" + (int)OperationJobType.Waste,
                    WeighbridgeHelper.FindTicket("7101", "WeighbridgeInputScreen0.aspx", dc));
            }
        }
    }
}
