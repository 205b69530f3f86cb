/*
 * Sends messages through ZalroniaMessageContext to outbound queues on SQL Server, one queue per
 * device, and reads them back as a device would. A device checks that the label matches the
 * message type and then deserializes the UTF-8 XML body. Each test builds a context from the
 * fixture's ConnectionString under its own name. It calls SendMessageOutbound with the message,
 * two nulls, the context itself and one or more device ids, then inspects each device's queue
 * through GetMessageQueue. Beyond plain delivery, the tests cover journalling with an expiry, a
 * device command sent through a helper, and the static default command timeout. The tests sit in a
 * collection that does not run in parallel with other collections.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using FenbeNia.Messaging;
using FenbeNia.External.Messaging;
using FenbeNia.Messaging.ServerToDeviceCommands;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using Xunit;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Messaging
{
    /// <summary>
    /// Welrobex's SQL Server queues share one queuing system per process, so these tests run
    /// apart from the other stand-in tests.
    /// </summary>
    [CollectionDefinition("Message queue database", DisableParallelization = true)]
    public class MessageQueueDatabaseCollection
    {
    }

    /// <summary>
    /// This attribute puts the class in the collection defined above. That collection turns off
    /// parallel runs, so these tests never run at the same moment as tests in other collections.
    /// </summary>
    [Collection("Message queue database")]
    public class ZalroniaMessageContextTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// xUnit creates the IClassFixture instance once and hands the same object to every test in
        /// this class.
        /// </summary>
        private readonly StandInFixture standIn;

        public ZalroniaMessageContextTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>What the handheld does with a message it takes off its queue.</summary>
        private static T ReadAsTheDevice<T>(IMessage message)
        {
            // The label has to equal the simple CLR name of T. A mismatched label fails here,
            // before any deserialization.
            Assert.Equal(typeof(T).Name, message.Label);
            // The body is raw bytes. It is decoded as UTF-8 before the XML reader sees it.
            using (var reader = new StringReader(Encoding.UTF8.GetString(message.Body)))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        [Fact]
        public void ChangeRoundOrderReachesEachDeviceQueueInItsOrder()
        {
            var mc = new ZalroniaMessageContext(standIn.ConnectionString("RoundOrder"));
            var message = new Zalronia_ZalroniaLiveTrade_Server_ChangeRoundOrder { RoundId = 12 };
            // The two JobIds are 51539607564 + 7 = 51539607571 and 51539607564 + 3 = 51539607567.
            // The second one is checked after the round trip, to show that a long value comes
            // through the XML intact.
            message.RoundAddressSortKeyList.Add(new RoundAddressSortKey { RoundId = 12, AddressId = 7, Order = 1, Name = "Acme Ltd", Line1 = "1 High St", JobId = 51539607564L + 7 });
            message.RoundAddressSortKeyList.Add(new RoundAddressSortKey { RoundId = 12, AddressId = 3, Order = 2, Name = "Bolt & Co", Line1 = "9 Mill Rd", JobId = 51539607564L + 3 });

            // Both device ids go in a single call, and each device is expected to get its own copy
            // of the message.
            mc.SendMessageOutbound(message, null, null, mc, "HH-A", "HH-B");

            foreach (string device in new[] { "HH-A", "HH-B" })
            {
                IMessageQueue queue = mc.GetMessageQueue(device);
                // Exactly one message per queue shows that each device got one copy, and that no
                // queue received both.
                Assert.Equal(1, queue.GetCount());
                var received = ReadAsTheDevice<Zalronia_ZalroniaLiveTrade_Server_ChangeRoundOrder>(queue.Peek());
                Assert.Equal(12, received.RoundId);
                // AddressId is an int?, so the expected array is typed int?[]. The order 7 then 3
                // is the order the keys were added in, not sorted by AddressId.
                Assert.Equal(new int?[] { 7, 3 }, received.RoundAddressSortKeyList.Select(k => k.AddressId).ToArray());
                // The "&" in the name has to survive XML escaping on the way out and unescaping on
                // the way back.
                Assert.Equal("Bolt & Co", received.RoundAddressSortKeyList[1].Name);
                Assert.Equal(51539607567L, received.RoundAddressSortKeyList[1].JobId);
            }
        }

        [Fact]
        public void OpsScreenUpdateCarriesItsTicketNumberToTheDevice()
        {
            var mc = new ZalroniaMessageContext(standIn.ConnectionString("OpsScreenUpdate"));

            mc.SendMessageOutbound(new Zalronia_ZalroniaLiveSkip_Server_OpsScreenUpdate { HostId = 5, TicketNo = "1001" }, null, null, mc, "HH-A");

            var received = ReadAsTheDevice<Zalronia_ZalroniaLiveSkip_Server_OpsScreenUpdate>(mc.GetMessageQueue("HH-A").Peek());
            Assert.Equal("1001", received.TicketNo);
        }

        [Fact]
        public void LoadingTicketsToAJournalledDeviceAreJournalledUntilTheExpiry()
        {
            string connection = standIn.ConnectionString("Journalled");
            // A separate SQLServerMessageQueuingSystem on the same connection creates the outbound
            // queue for BANKSMAN-1 before the context sends anything to it.
            new SQLServerMessageQueuingSystem(connection).GetMessageQueueOutbound("BANKSMAN-1");
            var mc = new ZalroniaMessageContext(connection) { JournalMessageExpiry = TimeSpan.FromDays(2) };
            var ticket = new LoadingTicketData { TicketNo = "MAT1001", MaterialJobId = 1001, VehicleRegistration = "AB12CDE", Date = new DateTime(2026, 5, 1) };
            ticket.LoadingItems.Add(new LoadingItemData { LoadingItemId = 1001, MaterialJobItemId = 5, ProductDescription = "Type 1 MOT", Quantity = 20m });

            mc.SendMessageOutbound(new Zalronia_Banksman_Server_LoadingTickets(new[] { ticket }.ToList()), null, null, mc, "BANKSMAN-1");

            // The cast to SQLServerMessageQueue_Outbound is needed to reach the journal lookup,
            // which the IMessageQueue view does not offer.
            var outbound = (SQLServerMessageQueue_Outbound)mc.GetMessageQueue("BANKSMAN-1");
            var received = ReadAsTheDevice<Zalronia_Banksman_Server_LoadingTickets>(outbound.Peek());
            Assert.Equal("MAT1001", received.Tickets.Single().TicketNo);
            Assert.Equal(20m, received.Tickets.Single().LoadingItems.Single().Quantity);

            // The journal is searched by ticket number and by message type name. The other filters
            // are left as null or empty.
            var journal = outbound.Find_IJournalledMessageOutbound_Messages("MAT1001", "Zalronia_Banksman_Server_LoadingTickets", null, null, "");
            Assert.Single(journal);
            // Expires is expected to be two days from now. The window of plus or minus five
            // minutes absorbs the time between the send and this check.
            Assert.InRange(journal[0].Expires.Value, DateTime.Now.AddDays(2).AddMinutes(-5), DateTime.Now.AddDays(2).AddMinutes(5));
        }

        [Fact]
        public void CrashLogUploadCommandGoesOnlyToTheNamedDeviceUnderTheCommandLabel()
        {
            var mc = new ZalroniaMessageContext(standIn.ConnectionString("Commands"));

            ExternalMQServerToDeviceCommandsHelper.Send_Zalronia_Server_UPLOAD_CRASH_LOGS_Command_ToDevice("HH-9", "since=2026-05-01", null, mc);

            IMessage message = mc.GetMessageQueue("HH-9").Peek();
            // The label names this specific command, but the body deserializes as the general
            // Zalronia_Server_Command type. ReadAsTheDevice, which needs the label to equal the
            // type name, cannot be used here.
            Assert.Equal("Zalronia_Server_UPLOAD_CRASH_LOGS_Command", message.Label);
            using (var reader = new StringReader(Encoding.UTF8.GetString(message.Body)))
            {
                var command = (Zalronia_Server_Command)new XmlSerializer(typeof(Zalronia_Server_Command)).Deserialize(reader);
                Assert.Equal("UPLOAD_CRASH_LOGS", command.Command);
                Assert.Equal("since=2026-05-01", command.CommandParameters);
                Assert.Equal("HH-9", command.DeviceIdentifier);
            }
            // An empty queue for a different device shows that the command was sent only to HH-9
            // and not to other devices.
            Assert.Equal(0, mc.GetMessageQueue("HH-10").GetCount());
        }

        [Fact]
        public void NewContextsTakeTheDefaultCommandTimeout()
        {
            // NewDefaultCommandTimeout is static, so it is shared by every context in the process.
            // It is saved here and restored in the finally block so later tests see the old value,
            // even if the assertion fails.
            int? before = ZalroniaMessageContext.NewDefaultCommandTimeout;
            try
            {
                ZalroniaMessageContext.NewDefaultCommandTimeout = 95;
                // A context constructed after the static value changes is expected to take that
                // value as its own CommandTimeout.
                Assert.Equal(95, new ZalroniaMessageContext(standIn.ConnectionString("Timeout")).CommandTimeout);
            }
            finally
            {
                ZalroniaMessageContext.NewDefaultCommandTimeout = before;
            }
        }
    }
}
