/*
 * Checks that a handheld completion message carrying a cash amount records one payment linked to
 * the skip job, adds a credit control row and sets the job to MobileComplete. The account, order
 * and on-site job are saved in one submit. The completion is then enqueued and journalled, and
 * processing gets the main and store contexts. Every assert uses Single, so a duplicate payment,
 * credit control row or job would fail the test.
 */
using System;
using System.Linq;
using System.Text;
using FenbeNia.Messaging;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using Xunit;
using Zalronia.DataBase;
using Zalronia.MobileMessageServer.MessageProcessing;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;
using ZalroniaStoreDatabase;

namespace Zalronia.Tests.WelteBex
{
    public class SkipCompletionPaymentTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public SkipCompletionPaymentTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void ACashPaymentOnAnAccountWithoutCreditControlCompletesTheSkipJobOnceAndIsLinkedToIt()
        {
            string main = standIn.ConnectionString("SkipCashPayment");
            string messages = standIn.ConnectionString("SkipCashPaymentMessages");
            string store = standIn.ConnectionString("SkipCashPaymentStore");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            SkipJobHelperTests.RunScript(messages, "Zalronia.DataBase/Schema/ZalroniaMessages.sql");
            SkipJobHelperTests.RunScript(store, "Zalronia.DataBase/Schema/ZalroniaStore.sql");
            long jobId;
            using (var dc = new ZalroniaDataContext(main))
            {
                // A Cash payment type exists before processing, since the message reports its
                // amount as cash.
                dc.PaymentTypes.InsertOnSubmit(new PaymentType { Type = "Cash" });
                var account = new Account { Name = "Hill Farm", Created = DateTime.Now, LastModified = DateTime.Now, ByPassCreditLimitCheckExtention = DateTime.Today };
                var job = new SkipJob { TicketNo = "7100", Date = DateTime.Today, StatusMobile = (int)Zalronia.Core.JobStatusType.OnSite, MobileReceived = true };
                var order = new SkipOrder { OrderNo = "7001", Account = account };
                // Linking the job and the account through the order's navigation properties lets
                // the single InsertOnSubmit below save all three.
                order.SkipJobs.Add(job);
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
                jobId = job.Id;
            }

            // TimeComplete uses the sortable "s" format, which writes the ISO style that XML dates
            // use; the 120.50 cash amount reappears as the asserted payment value.
            string body = "<Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket><DeviceIdentifier>HANDHELD-7</DeviceIdentifier><SkipJobId>" + jobId + "</SkipJobId><TimeComplete>" + DateTime.Now.ToString("s") + "</TimeComplete><AmountReceivedCash>120.50</AmountReceivedCash></Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket>";
            var inbound = (SQLServerMessageQueue_Inbound)new SQLServerMessageQueuingSystem(messages).GetMessageQueueInbound("Zalronia_Inbound");
            inbound.Enqueue_AndJournalMessage(new Message(DateTime.Now, "Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket", Encoding.UTF8.GetBytes(body)), null, null, null, "HANDHELD-7", false);
            using (var dc = new ZalroniaDataContext(main))
            using (var dcStore = new ZalroniaStoreDataContext(store))
            {
                MessageProcessor.ProcessMessage(inbound.Peek(), dc, dcStore, new ZalroniaMessageContext(messages), "Zalronia_Inbound");
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                Assert.Equal(120.50m, dc.Payments.Single().Value);
                Assert.Equal(jobId, dc.Payments.Single().SkipJobId);
                // The row's CreatedBy must be exactly this text, so any other path writing credit
                // control rows would fail here.
                Assert.Equal("CreditControlHelper.UpdateNotAllocated", dc.CreditControls.Single().CreatedBy);
                // Status moves to MobileComplete from a job that was only OnSite on the handheld,
                // and Single over all jobs confirms no second job was created.
                Assert.Equal((int)Zalronia.Core.JobStatusType.MobileComplete, dc.SkipJobs.Select(j => j.Status).Single());
            }
        }
    }
}
