/*
 * End-to-end tests of inbound handheld messages. Each message object is serialized to XML, queued
 * on the Zalronia_Inbound SQL Server queue and handed to MessageProcessor.ProcessMessage; the
 * outcome is then checked in the main database or on a device's outbound queue. Every test calls
 * Databases first, because it sets the main, messages and store connection strings that all the
 * helpers use and builds each schema from its script. Seeding helpers create skip orders, payment
 * types, accounts and banksman devices, and messages that carry payments go through
 * ProcessWithPayments, which points the configured Zalronia connection at the test's main database
 * for the length of the call.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using FenbeNia.Invoice;
using FenbeNia.Messaging;
using FenbeNia.Messaging.Shared;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using FenbeNia.Messaging.ZalroniaLive.MaterialJobs;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using Xunit;
using Zalronia.Core.Invoice;
using Zalronia.DataBase;
using Zalronia.MobileMessageServer.MessageProcessing;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;
using ZalroniaStoreDatabase;

namespace Zalronia.Tests.WelteBex
{
    public class DeviceHandlerTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;
        /// <summary>
        /// Connection strings for the main, message queue and store databases; they stay null until
        /// Databases runs, and each test that calls it overwrites them.
        /// </summary>
        private string main;
        private string messages;
        private string store;

        public DeviceHandlerTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        private void Databases(string name)
        {
            // All three names come from one prefix, so SkipPaymentResent gives
            // SkipPaymentResentMessages and SkipPaymentResentStore.
            main = standIn.ConnectionString(name);
            messages = standIn.ConnectionString(name + "Messages");
            store = standIn.ConnectionString(name + "Store");
            // Each database gets its schema from its own script before any test rows are written.
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            SkipJobHelperTests.RunScript(messages, "Zalronia.DataBase/Schema/ZalroniaMessages.sql");
            SkipJobHelperTests.RunScript(store, "Zalronia.DataBase/Schema/ZalroniaStore.sql");
        }

        // Puts the device message on the inbound queue, hands it to the message processor as
        // WelteBex does, then takes it off the queue.
        private void Process(string label, object body, string device)
        {
            var xml = new StringWriter();
            // Serializing with the body's runtime type yields the XML that becomes the UTF-8
            // message body.
            new XmlSerializer(body.GetType()).Serialize(xml, body);
            var inbound = (SQLServerMessageQueue_Inbound)new SQLServerMessageQueuingSystem(messages).GetMessageQueueInbound("Zalronia_Inbound");
            // The device identifier travels with the message; the other optional arguments are
            // null and false.
            inbound.Enqueue_AndJournalMessage(new Message(DateTime.Now, label, Encoding.UTF8.GetBytes(xml.ToString())), null, null, null, device, false);
            using (var dc = new ZalroniaDataContext(main))
            {
                // Peek reads the message just queued; the processor is given contexts on all three
                // databases and the queue name.
                MessageProcessor.ProcessMessage(inbound.Peek(), dc, new ZalroniaStoreDataContext(store), new ZalroniaMessageContext(messages), "Zalronia_Inbound");
            }
            inbound.Discard();
        }

        // As Process, with the program's "Zalronia" connection on the main database: a payment's
        // receipt opens the store through it.
        private void ProcessWithPayments(string label, object body, string device)
        {
            // The configured string is kept so that it can be put back afterwards.
            var zalronia = ConfigurationManager.ConnectionStrings["Zalronia"];
            string configured = zalronia.ConnectionString;
            // Loaded configuration elements are read-only; setting the private readOnly field to
            // false through reflection lets the connection string be changed at run time.
            typeof(ConfigurationElement).GetField("readOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(zalronia, false);
            zalronia.ConnectionString = main;
            try
            {
                Process(label, body, device);
            }
            finally
            {
                // Restored in finally so that a message that throws does not leave the test
                // database configured for later tests.
                zalronia.ConnectionString = configured;
            }
        }

        private static Account NewAccount()
        {
            return new Account { Name = "Hill Farm", Created = DateTime.Now, LastModified = DateTime.Now, ByPassCreditLimitCheckExtention = DateTime.Today };
        }

        private long[] SkipJobsWithPaymentType(int jobs)
        {
            using (var dc = new ZalroniaDataContext(main))
            {
                // Cash is the payment method that the completion messages below send.
                dc.PaymentTypes.InsertOnSubmit(new PaymentType { Type = "BACS" });
                dc.PaymentTypes.InsertOnSubmit(new PaymentType { Type = "Cash" });
                var order = new SkipOrder { OrderNo = "7001", Account = NewAccount() };
                for (int i = 0; i < jobs; i++)
                {
                    // Ticket numbers are 710 followed by the index, so two jobs get 7100 and 7101;
                    // every job is already on site and received by the handheld.
                    order.SkipJobs.Add(new SkipJob { TicketNo = "710" + i, Date = DateTime.Today, StatusMobile = (int)Zalronia.Core.JobStatusType.OnSite, MobileReceived = true });
                }
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
                // Ids come back in insertion order and are read after SubmitChanges has assigned
                // them.
                return order.SkipJobs.Select(j => j.Id).ToArray();
            }
        }

        private static Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket SkipCompletion(long jobId, string paymentGuid)
        {
            // Every completion built here comes from HANDHELD-7 and carries one cash payment of
            // 120.50 under the given guid.
            var message = new Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket { DeviceIdentifier = "HANDHELD-7", SkipJobId = jobId, TimeComplete = DateTime.Now };
            message.Payments.Add(new PaymentData { PaymentGuid = paymentGuid, Method = "Cash", Amount = 120.50m, Timestamp = DateTime.Today });
            return message;
        }

        [Fact]
        public void PaymentSentAgainIsNotCreatedTwice()
        {
            Databases("SkipPaymentResent");
            long[] jobIds = SkipJobsWithPaymentType(2);
            // One guid is shared by both completions, so the payment arrives twice.
            string paymentGuid = Guid.NewGuid().ToString();
            using (var dc = new ZalroniaDataContext(main))
            {
                // The store connection is saved as a setting, next to the configured connection
                // that ProcessWithPayments switches.
                dc.Settings.InsertOnSubmit(new Zalronia.DataBase.Setting { Key = "appservicezalroniastoreconn", Value = store, Created = DateTime.Now });
                dc.SubmitChanges();
            }

            ProcessWithPayments("Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket", SkipCompletion(jobIds[0], paymentGuid), "HANDHELD-7");
            // The second completion is for the other job but reuses the payment guid.
            ProcessWithPayments("Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket", SkipCompletion(jobIds[1], paymentGuid), "HANDHELD-7");

            using (var dc = new ZalroniaDataContext(main))
            {
                // Single fails if the repeated payment produced a second row.
                Assert.Equal(Guid.Parse(paymentGuid), dc.Payments.Single().Guid);
            }
        }

        [Fact]
        public void SkipCompletionWithAPaymentGoesOnWhenTheOrderHasNoAccount()
        {
            Databases("SkipPaymentNoAccount");
            long jobId = SkipJobsWithPaymentType(1)[0];
            using (var dc = new ZalroniaDataContext(main))
            {
                // AccountId is cleared after seeding, so the order has no account while its job
                // still exists.
                dc.SkipOrders.Single().AccountId = null;
                dc.SubmitChanges();
            }

            // Plain Process is used here rather than ProcessWithPayments, even though the message
            // carries a payment.
            Process("Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket", SkipCompletion(jobId, Guid.NewGuid().ToString()), "HANDHELD-7");

            using (var dc = new ZalroniaDataContext(main))
            {
                // Reaching MobileComplete shows that processing went on past the payment.
                Assert.Equal((int)Zalronia.Core.JobStatusType.MobileComplete, dc.SkipJobs.Single().Status);
            }
        }

        [Fact]
        public void SkipCompletionGoesOnWhenTheTipOutletHasNoContactEmail()
        {
            Databases("SkipTipOutletNoEmail");
            long jobId = SkipJobsWithPaymentType(1)[0];
            using (var dc = new ZalroniaDataContext(main))
            {
                // The outlet is created without any contact email.
                var outlet = new Outlet { Name = "Town tip", Type = "S", Created = DateTime.Now, LastModified = DateTime.Now };
                dc.Outlets.InsertOnSubmit(outlet);
                // Tip outlet email is switched on, so the missing address lies on the path under
                // test.
                dc.Settings.InsertOnSubmit(new Zalronia.DataBase.Setting { Key = "tipoutletemailenabled", Value = "true", Created = DateTime.Now });
                dc.SubmitChanges();
                // A second SubmitChanges is needed because outlet.Id exists only after the first
                // one; the job is then linked to the outlet.
                dc.SkipJobs.Single(j => j.Id == jobId).TippOutletId = outlet.Id;
                dc.SubmitChanges();
            }

            // This completion carries no payments.
            Process("Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket", new Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket { DeviceIdentifier = "HANDHELD-7", SkipJobId = jobId, TimeComplete = DateTime.Now }, "HANDHELD-7");

            using (var dc = new ZalroniaDataContext(main))
            {
                Assert.Equal((int)Zalronia.Core.JobStatusType.MobileComplete, dc.SkipJobs.Single().Status);
            }
        }

        [Fact]
        public void MaterialLoadedSetsTheJobLoadedWithItsTimesNotesAndQuantities()
        {
            Databases("MaterialLoaded");
            // The handheld status is OnCollectSite before loading, and the order has no account.
            var job = new MaterialJob { TicketNo = "8101", Date = DateTime.Today, StatusMobile = (int)global::FenbeNia.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnCollectSite, MaterialOrder = new MaterialOrder() };
            job.MaterialJobItems.Add(new MaterialJobItem { Qty = 10, ProductPriceBuyOrSell = 'S' });
            using (var dc = new ZalroniaDataContext(main))
            {
                dc.MaterialJobs.InsertOnSubmit(job);
                // job keeps the Ids assigned here and is still read after this context is
                // disposed, to build the message.
                dc.SubmitChanges();
            }
            DateTime onRoute = DateTime.Today.AddHours(9);
            // The message's TimeOnRouteToUnloading, LoadingNotes and loaded quantity are expected
            // in TimeOnRouteToDeliver, MobileCollectionNotes and QtyRecorded.
            var loaded = new Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded { DeviceIdentifier = "HANDHELD-8", MaterialJobId = job.Id, LoadingNotes = "Bay 2", TimeOnRouteToUnloading = onRoute, MaterialJobItems = new MaterialJob_Mobile_ItemLoadedList() };
            // The item is matched by its Id written as a string; 9.5 of the 10 ordered is loaded
            // and marked as entered by hand.
            loaded.MaterialJobItems.Add(new MaterialJob_Mobile_ItemLoaded { MaterialJobItemId = job.MaterialJobItems[0].Id.ToString(), LoadedDataEnteredManually = true, LoadedQuantity = 9.5m });

            Process("Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded", loaded, "HANDHELD-8");

            using (var dc = new ZalroniaDataContext(main))
            {
                var saved = dc.MaterialJobs.Single();
                Assert.Equal((int)Zalronia.Core.JobStatusType.Loaded, saved.Status);
                Assert.Equal(onRoute, saved.TimeOnRouteToDeliver);
                Assert.Equal("Bay 2", saved.MobileCollectionNotes);
                Assert.Equal(9.5m, saved.MaterialJobItems.Single().QtyRecorded);
            }
        }

        [Fact]
        public void MaterialLoadedLinksItsPaymentToTheJobAndFilesItsExceptionsUnderIt()
        {
            Databases("MaterialLoadedPayment");
            // Unlike the order in the previous test, this order has an account.
            var job = new MaterialJob { TicketNo = "8102", Date = DateTime.Today, StatusMobile = (int)global::FenbeNia.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnCollectSite, MaterialOrder = new MaterialOrder { Account = NewAccount() } };
            using (var dc = new ZalroniaDataContext(main))
            {
                dc.Settings.InsertOnSubmit(new Zalronia.DataBase.Setting { Key = "appservicezalroniastoreconn", Value = store, Created = DateTime.Now });
                dc.PaymentTypes.InsertOnSubmit(new PaymentType { Type = "BACS" });
                dc.PaymentTypes.InsertOnSubmit(new PaymentType { Type = "Cash" });
                dc.MaterialJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
            }
            var loaded = new Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded { DeviceIdentifier = "HANDHELD-8", MaterialJobId = job.Id, LoadingExceptions = new JobExceptionList() };
            // One exception of type 2 with feedback text; the job also gets one cash payment of
            // 60.
            loaded.LoadingExceptions.Add(new JobExceptionData { ExceptionTypeId = 2, Feedback = "Gate locked" });
            loaded.Payments.Add(new PaymentData { PaymentGuid = Guid.NewGuid().ToString(), Method = "Cash", Amount = 60m, Timestamp = DateTime.Today });

            ProcessWithPayments("Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded", loaded, "HANDHELD-8");

            using (var dc = new ZalroniaDataContext(main))
            {
                Assert.Equal(job.Id, dc.Payments.Single().MaterialJobId);
                // The exceptions are read back through JobHelper as material job exceptions, so
                // the check follows how they are filed under the job.
                Assert.Equal("Gate locked", global::FenbeNia.JobHelper.GetJobExceptions(job.Id, Zalronia.Core.OperationJobType.Material, dc).Single().Feedback);
            }
        }

        private int BanksmenAtALocation()
        {
            using (var dc = new ZalroniaDataContext(main))
            {
                // The location is saved first so that its Id exists for the devices.
                var location = new Location { Description = "North Yard" };
                dc.Locations.InsertOnSubmit(location);
                dc.SubmitChanges();
                foreach (string device in new[] { "BANKSMAN-1", "BANKSMAN-2" })
                {
                    // Both devices log in as BanksmanSkipScale at the same location; the tests
                    // send from BANKSMAN-1.
                    dc.MobileDevices.InsertOnSubmit(new MobileDevice { DeviceIdentifier = device, LocationId = location.Id, MobileDeviceLoginType = (int)Zalronia.Core.MobileDeviceLoginType.BanksmanSkipScale });
                }
                dc.SubmitChanges();
                return location.Id;
            }
        }

        [Fact]
        public void BanksmanLoadingCompletionSavesTheLoadedItems()
        {
            Databases("BanksmanItems");
            int locationId = BanksmenAtALocation();
            var job = new MaterialJob { TicketNo = "8200", MaterialOrder = new MaterialOrder() };
            job.MaterialJobItems.Add(new MaterialJobItem { Qty = 8, ProductPriceBuyOrSell = 'S' });
            using (var dc = new ZalroniaDataContext(main))
            {
                dc.MaterialJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
            }
            var complete = new Zalronia_Banksman_Mobile_LoadingTicketComplete { DeviceIdentifier = "BANKSMAN-1", LocationId = locationId, MaterialJobId = job.Id, CompletionTimestamp = DateTime.Now };
            // MaterialItemId is an int, so the item's Id is narrowed; the line loads 7 of the 8
            // ordered, with notes and loading exception 3.
            complete.LoadedItems = new List<LoadedItemData> { new LoadedItemData { MaterialItemId = (int)job.MaterialJobItems[0].Id, LoadedQuantity = 7m, Notes = "one bag torn", LoadingExceptionId = 3 } };

            Process("Zalronia_Banksman_Mobile_LoadingTicketComplete", complete, "BANKSMAN-1");

            using (var dc = new ZalroniaDataContext(main))
            {
                var item = dc.MaterialJobItems.Single();
                Assert.Equal(7m, item.LoadingQuantity);
                Assert.Equal("one bag torn", item.LoadingItemNotes);
                Assert.Equal(3, item.LoadingItemExceptionId);
            }
        }

        [Fact]
        public void WeighbridgeOnlyLoadingCompletionIsSentToTheOtherBanksman()
        {
            Databases("BanksmanWbOnly");
            int locationId = BanksmenAtALocation();
            var job = new WeighbridgeJob { TicketNo = 9101, LocationId = locationId };
            job.WeighbridgeJobItems.Add(new WeighbridgeJobItem { QtyUnits = 4, ProductPriceBuyOrSell = 'S' });
            using (var dc = new ZalroniaDataContext(main))
            {
                dc.WeighbridgeJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
            }
            // A weighbridge job only, with an empty list of loaded items.
            var complete = new Zalronia_Banksman_Mobile_LoadingTicketComplete { DeviceIdentifier = "BANKSMAN-1", LocationId = locationId, WeighbridgeJobId = job.Id, CompletionTimestamp = DateTime.Now, LoadedItems = new List<LoadedItemData>() };

            Process("Zalronia_Banksman_Mobile_LoadingTicketComplete", complete, "BANKSMAN-1");

            // The other banksman at the location, BANKSMAN-2, must have a message queued; Peek
            // reads the first one on its outbound queue.
            IMessage sent = new SQLServerMessageQueuingSystem(messages).GetMessageQueueOutbound("BANKSMAN-2").Peek();
            Assert.Equal("Zalronia_Banksman_Server_LoadingTickets", sent.Label);
            // The body is UTF-8 XML, and the job's ticket number 9101 must appear in it.
            Assert.Contains("<TicketNo>9101</TicketNo>", Encoding.UTF8.GetString(sent.Body));
        }

        [Fact]
        public void TradeRoundCompletionRaisesTheCollectionsTransactionAndIsInvoicedAtTheContractPrice()
        {
            Databases("TradeCompletion");
            var round = new Round { Description = "Town round", Date = DateTime.Today };
            // The contract price is 25 per unit, and the collection is for 2 units.
            var contractItem = new TradeContractItem { PricePerUnit = 25m, TradeContract = new TradeContract() };
            // Round, account, address, product and contract item are all inserted together with
            // the collection.
            var collection = new Collection { Guid = Guid.NewGuid(), Round = round, Account = NewAccount(), Address = new Address { Line1 = "1 High Street", Created = DateTime.Now, LastModified = DateTime.Now }, Product = new Product { Code = "1100B" }, TradeContractItem = contractItem, Qty = 2, Status = 0, LastModified = DateTime.Now };
            using (var dc = new ZalroniaDataContext(main))
            {
                dc.Collections.InsertOnSubmit(collection);
                dc.SubmitChanges();
            }
            // The site address comes from the saved collection's AddressId, which has to be set by
            // then.
            var complete = new Zalronia_ZalroniaLiveTrade_Mobile_JobComplete { DeviceIdentifier = "TRADE-1", RoundId = round.Id, SiteAddressId = collection.AddressId.Value, TimeComplete = DateTime.Now };
            complete.CompleteCollections.Add(new CompleteCollection { CollectionId = collection.Id, Collected = true });

            Process("Zalronia_ZalroniaLiveTrade_Mobile_JobComplete", complete, "TRADE-1");

            long? invoiceId;
            using (var dc = new ZalroniaDataContext(main))
            {
                // Single requires the completion to raise exactly one transaction.
                var transaction = dc.Transactions.Single();
                Assert.Equal(collection.Id, transaction.CollectionId);
                Assert.Equal(collection.AccountId, transaction.AccountId);
                Assert.Equal("1100B", transaction.TransactionItems.Single().ProductCode);
                // Invoices the transaction's items with today's dates and with run settings read
                // from the database; dc is passed for both context arguments.
                invoiceId = InvoiceHelper.CreateInvoiceWithTracker(transaction.TransactionItems.Select(i => i.Id).ToArray(), null, null, DateTime.Today, DateTime.Today, DateTime.Today, PaymentEventType.Date, null, GroupingLevel1.Undefined, null,
                    false, false, (OutputGrouping)0, "", null, "tester", InvoiceHelper.GetInvoiceRunSettings(false, dc), dc, dc, null);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                var invoice = dc.Invoices.Single(i => i.Id == invoiceId);
                // 2 units at the contract price of 25 gives 50, for the line and for the invoice
                // net total alike.
                Assert.Equal(50m, invoice.InvoiceItems.Single().TotalPrice);
                Assert.Equal(50m, invoice.TotalNett);
            }
        }
    }
}
