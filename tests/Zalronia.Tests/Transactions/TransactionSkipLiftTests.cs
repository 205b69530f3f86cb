/*
 * Checks that rebuilding a skip ticket transaction after its job changes product and collection
 * price leaves one live collection item with the new values. The first context inserts two
 * products, an order with one completed collection job, and the first transaction built by
 * TransactionSkipHelper.Create. The second context edits the job and calls Create again on the
 * saved transaction. The third context reads back from the database, so the checks see stored rows
 * rather than entities cached in an earlier context.
 */
using System;
using System.Linq;
using FenbeNia.Transactions;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;
using EventItemType = Zalronia.Core.Transaction.EventItemType;
using EventType = Zalronia.Core.Transaction.EventType;
using JobType = Zalronia.Core.Modules.Skip.JobType;

namespace Zalronia.Tests.Transactions
{
    public class TransactionSkipLiftTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public TransactionSkipLiftTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void ALiftRebuiltAfterTheContainerChangesReplacesTheOldLift()
        {
            string connection = standIn.ConnectionString("SkipLiftContainerChange");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            DateTime day = new DateTime(2026, 3, 2);
            long jobId;
            int bigSkipId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var smallSkip = new Product { Code = "6YD", Description = "6 yard skip" };
                var bigSkip = new Product { Code = "8YD", Description = "8 yard skip" };
                var order = new SkipOrder { OrderNo = "5001", Date = day, Created = day, Address = new Address { Line1 = "1 High Street", Postcode = "AB1 2CD", Created = day, LastModified = day } };
                // The job starts on the 6 yard product at 100. That product reaches the database
                // through this navigation when the order is inserted.
                var job = new SkipJob { TicketNo = "SK500", Type = (int)JobType.Collection, Status = (int)JobStatusType.Complete, Date = day, Created = day, Product = smallSkip, CollectionPrice = 100m };
                order.SkipJobs.Add(job);
                // Nothing references the 8 yard product yet, so it is inserted on its own. Its Id
                // is needed to repoint the job later.
                dc.Products.InsertOnSubmit(bigSkip);
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
                // Both Ids are read only after SubmitChanges, once the insert has filled them in.
                jobId = job.Id;
                bigSkipId = bigSkip.Id;

                var transaction = new Transaction { EventTypeId = (int)EventType.SkipTicket, Created = day, CreatedBy = "tester" };
                // The first argument is false here and true in the rebuild below. It is the only
                // argument that differs between the two calls.
                TransactionSkipHelper.Create(false, transaction, jobId, EventType.SkipTicket, SingleChargeType.Generic, new TransactionHelper.TransactionParamaters(), "tester", dc, null);
                dc.Transactions.InsertOnSubmit(transaction);
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                var job = dc.SkipJobs.Single(a => a.Id == jobId);
                // The job moves from 6YD to 8YD and its price from 100 to 120, so a stale item
                // would fail both checks.
                job.ProductId = bigSkipId;
                job.CollectionPrice = 120m;
                dc.SubmitChanges();

                var transaction = dc.Transactions.Single();
                TransactionSkipHelper.Create(true, transaction, jobId, EventType.SkipTicket, SingleChargeType.Generic, new TransactionHelper.TransactionParamaters(), "tester", dc, null);
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The filter skips deleted rows, so an earlier item may remain as a deleted row.
                // Exactly one undeleted collection item must be left.
                var lift = Assert.Single(dc.TransactionItems.Where(a => !a.Deleted && a.EventItemTypeId == (int)EventItemType.Collection).ToList());
                Assert.Equal(bigSkipId, lift.ProductId);
                Assert.Equal(120m, lift.TotalPrice);
            }
        }
    }
}
