/*
 * Checks that a handheld message recorded as failed after an exception can be found again through
 * the failed-message search. The test builds fresh main and message databases and enqueues and
 * journals one message on the inbound queue. It looks up that message's journal entry by the
 * queued message's id and records the failure against it. It then searches by label and device and
 * expects exactly that one entry, carrying the exception text.
 */
using System;
using System.Text;
using FenbeNia;
using FenbeNia.Messaging;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.WelteBex
{
    public class InboundFailedTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public InboundFailedTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void AMessageThatFailedIsFoundAgainOnTheFailedQueue()
        {
            string main = standIn.ConnectionString("InboundFailed");
            string messages = standIn.ConnectionString("InboundFailedMessages");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            SkipJobHelperTests.RunScript(messages, "Zalronia.DataBase/Schema/ZalroniaMessages.sql");
            var mc = new ZalroniaMessageContext(messages);
            var inbound = (SQLServerMessageQueue_Inbound)new SQLServerMessageQueuingSystem(messages).GetMessageQueueInbound("Zalronia_Inbound");
            // The device string given here is the one the later search filters on, so the two must
            // match for the single result to be found.
            inbound.Enqueue_AndJournalMessage(new Message(DateTime.Now, "Zalronia_Mobile_SavePhoto", Encoding.UTF8.GetBytes("<Zalronia_Mobile_SavePhoto/>")), null, null, null, "HANDHELD-1", false);
            IMessage im = inbound.Peek();

            using (var dc = new ZalroniaDataContext(main))
            {
                // The journal entry is looked up by the id of the message peeked above, so this
                // step depends on the enqueue having journalled it.
                var journalled = (JournalledMessageInbound)inbound.PeekJournalledMessageByOriginalMessageId(im.Id);
                ZalroniaQueue_InboundFailed.AddInboundQueueFailedMessageAfterAnException(new Exception("No such lookup type"), log4net.LogManager.GetLogger("test"), null, im.Id, journalled, dc, mc);
            }

            var failed = ZalroniaQueue_InboundFailed.Get(mc.MessageQueueDatabaseConnectionString, mc.GetMessageQueueingSystem())
                .Find_InboundFailedMessages(null, "Zalronia_Mobile_SavePhoto", null, null, "HANDHELD-1", "", false);
            IJournalledMessageInboundFailed found = Assert.Single(failed);
            Assert.Contains("No such lookup type", found.ValidationError);
        }
    }
}
