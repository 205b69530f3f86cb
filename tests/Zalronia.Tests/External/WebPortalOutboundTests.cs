/*
 * Tests what WebPortalHelper queues for the web portal: each test builds a schema database, saves
 * a source row with one context, calls a Send method with another, and reads the queued
 * ExternalMsg rows and their key and value items back with a third. The checks cover a skip job
 * with no order, a transaction sent as deleted when the one-object setting is on, a collection's
 * customer order number, a price's tonnage surcharge threshold, and the purchase fields of a
 * transaction item sent as one object.
 */
using System;
using System.Linq;
using FenbeNia;
using FenbeNia.External.WebPortal;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.External
{
    public class WebPortalOutboundTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public WebPortalOutboundTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void ASkipJobWithoutAnOrderIsQueuedWithAnEmptyAccountNumber()
        {
            string main = standIn.ConnectionString("WebPortalJobWithoutOrder");
            // The schema is built with the script runner of SkipJobHelperTests, run on the
            // connection string the fixture gives for this test's name.
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            long jobId;
            using (var dc = new ZalroniaDataContext(main))
            {
                // The job has no skip order, so no account number can be reached through it.
                var job = new SkipJob { TicketNo = "8100", Date = DateTime.Today, Status = 2, Created = DateTime.Now };
                dc.SkipJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
                jobId = job.Id;
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                WebPortalHelper.SendSkipJob(jobId, "tester", true, dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // Single also proves only one message was queued for the skipjob table.
                ExternalMsg queued = dc.ExternalMsgs.Single(m => m.Table == "skipjob");
                // The account number must be queued as an empty string, not left out and not null.
                Assert.Contains(queued.ExternalMsgItems, i => i.Key == "accountno" && i.Value == "");
                Assert.Contains(queued.ExternalMsgItems, i => i.Key == "ticketno" && i.Value == "8100");
            }
        }

        [Fact]
        public void ATransactionDeletedOnThePortalGoesOutMarkedDeletedAsOneObject()
        {
            string main = standIn.ConnectionString("WebPortalTransactionDelete");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            long transactionId;
            using (var dc = new ZalroniaDataContext(main))
            {
                // The setting is saved before the send so SendTransaction finds it when it reads
                // settings from the database.
                SettingsHelper.SaveSetting("webportal_senddataasoneobject", "true", dc);
                var transaction = new Zalronia.DataBase.Transaction { TicketNo = "T900", Created = DateTime.Now };
                transaction.TransactionItems.Add(new Zalronia.DataBase.TransactionItem { Created = DateTime.Now, CreatedBy = "tester" });
                dc.Transactions.InsertOnSubmit(transaction);
                dc.SubmitChanges();
                transactionId = transaction.Id;
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                WebPortalHelper.SendTransaction(transactionId, true, "tester", dc, null);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                var singleData = dc.ExternalMsgItems.Where(i => i.Key == "singledata").Select(i => i.Value).ToList();
                // Exactly two singledata values are queued for the transaction with its one item,
                // and each carries the deleted marker.
                Assert.Equal(2, singleData.Count);
                Assert.All(singleData, d => Assert.Contains("<Deleted>true</Deleted>", d));
            }
        }

        [Fact]
        public void ACollectionGoesOutWithItsOwnCustomerOrderNumber()
        {
            string main = standIn.ConnectionString("WebPortalCollectionOrderNo");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            long collectionId;
            using (var dc = new ZalroniaDataContext(main))
            {
                // The collection is saved with nothing but notes and a customer order number, so
                // the order number sent can only come from this row.
                var collection = new Collection { Notes = "Gate code 1234", CustomerOrderNo = "PO-77" };
                dc.Collections.InsertOnSubmit(collection);
                dc.SubmitChanges();
                collectionId = collection.Id;
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                WebPortalHelper.SendCollection(collectionId, "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // Single also proves the customerorderno key was queued once.
                Assert.Equal("PO-77", dc.ExternalMsgItems.Single(i => i.Key == "customerorderno").Value);
            }
        }

        [Fact]
        public void APriceGoesOutWithItsTonnageSurchargeThreshold()
        {
            string main = standIn.ConnectionString("WebPortalPriceSurcharge");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(main))
            {
                // The price is passed in memory and is never saved, so the queued value can only
                // come from the object given.
                WebPortalHelper.SendPrice(new Price { PriceGroupId = 7, TonnageSurchargeGreaterThan = 2.5m }, "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // The threshold 2.5m is expected as the text "2.5".
                Assert.Equal("2.5", dc.ExternalMsgItems.Single(i => i.Key == "tonnagesurchargegreaterthan").Value);
            }
        }

        [Fact]
        public void ATransactionItemSentAsOneObjectCarriesItsPurchaseFields()
        {
            string main = standIn.ConnectionString("WebPortalTransactionItemSingleData");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            long itemId;
            using (var dc = new ZalroniaDataContext(main))
            {
                var transaction = new Zalronia.DataBase.Transaction { TicketNo = "T901", Created = DateTime.Now };
                // The item is saved together with its transaction so it gets an id and a parent
                // before it is sent.
                var item = new Zalronia.DataBase.TransactionItem { Created = DateTime.Now, CreatedBy = "tester", CreateInvoicePurchase = true, TotalProductPrice = 12.5m };
                transaction.TransactionItems.Add(item);
                dc.Transactions.InsertOnSubmit(transaction);
                dc.SubmitChanges();
                itemId = item.Id;
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                WebPortalHelper.SendTransactionItem(itemId, false, "tester", true, dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                string singleData = dc.ExternalMsgItems.Single(i => i.Key == "singledata").Value;
                // The fields appear as XML elements inside the single singledata value.
                Assert.Contains("<CreateInvoicePurchase>true</CreateInvoicePurchase>", singleData);
                // Only the start of the element is matched, so 12.5 still passes if the saved
                // price comes back with more decimal places, such as 12.50.
                Assert.Contains("<TotalProductPrice>12.5", singleData);
            }
        }
    }
}
