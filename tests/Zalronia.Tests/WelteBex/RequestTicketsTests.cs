/*
 * Checks the handheld ticket-request path end to end, and the parsing of an inbound body. Request
 * builds the request XML for a device and vehicle, enqueues and journals it on the inbound queue
 * and returns the queued message. The first test seeds a vehicle with a device, a schedule for
 * today and two skip jobs, then processes the request. It expects one ticket list on the outbound
 * queue named after the device, holding the open job but not the completed one. The second test
 * needs no database and checks device extraction and deserialisation into the type the label
 * names.
 */
using System;
using System.Text;
using FenbeNia.Messaging;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using Xunit;
using Zalronia.DataBase;
using Zalronia.MobileMessageServer.MessageProcessing;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;
using RequestTickets = FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets;

namespace Zalronia.Tests.WelteBex
{
    public class RequestTicketsTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public RequestTicketsTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// deviceIdentifier is written into the body and also passed to the enqueue call, so both
        /// carry the same device.
        /// </summary>
        private static IMessage Request(string deviceIdentifier, int vehicleId, string messages)
        {
            string body = "<Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets><DeviceIdentifier>" + deviceIdentifier + "</DeviceIdentifier><VehicleId>" + vehicleId + "</VehicleId></Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets>";
            var inbound = (SQLServerMessageQueue_Inbound)new SQLServerMessageQueuingSystem(messages).GetMessageQueueInbound("Zalronia_Inbound");
            inbound.Enqueue_AndJournalMessage(new Message(DateTime.Now, "Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets", Encoding.UTF8.GetBytes(body)), null, null, null, deviceIdentifier, false);
            return inbound.Peek();
        }

        [Fact]
        public void TicketRequestPutsTheVehiclesSkipJobsOnTheHandheldsQueue()
        {
            string main = standIn.ConnectionString("RequestTickets");
            string messages = standIn.ConnectionString("RequestTicketsMessages");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            SkipJobHelperTests.RunScript(messages, "Zalronia.DataBase/Schema/ZalroniaMessages.sql");
            int vehicleId;
            using (var dc = new ZalroniaDataContext(main))
            {
                var vehicle = new Vehicle { Registration = "AB12 CDE", Created = DateTime.Now };
                dc.Vehicles.InsertOnSubmit(vehicle);
                dc.SubmitChanges();
                vehicleId = vehicle.Id;
                // Links the device to the vehicle; the reply is later read from the outbound queue
                // named by this identifier.
                dc.MobileDevices.InsertOnSubmit(new MobileDevice { DeviceIdentifier = "HANDHELD-1", VehicleId = vehicleId });
                var schedule = new VehicleSchedule { VehicleId = vehicleId, Date = DateTime.Today, Active = true };
                var order = new SkipOrder { OrderNo = "5001" };
                dc.VehicleSchedules.InsertOnSubmit(schedule);
                dc.SkipOrders.InsertOnSubmit(order);
                // This submit fills schedule.Id and order.Id, which the jobs below set as plain
                // foreign key values rather than through navigation properties.
                dc.SubmitChanges();
                dc.SkipJobs.InsertOnSubmit(new SkipJob { VehicleScheduleId = schedule.Id, OrderId = order.Id, TicketNo = "1001", Date = DateTime.Today });
                // Ticket 1002 is Complete while 1001 keeps the default status, so the reply shows
                // which jobs are left out.
                dc.SkipJobs.InsertOnSubmit(new SkipJob { VehicleScheduleId = schedule.Id, OrderId = order.Id, TicketNo = "1002", Date = DateTime.Today, Status = (int)Zalronia.Core.JobStatusType.Complete });
                dc.SubmitChanges();
            }

            var mc = new ZalroniaMessageContext(messages);
            using (var dc = new ZalroniaDataContext(main))
            {
                MessageProcessor.ProcessMessage(Request("HANDHELD-1", vehicleId, messages), dc, null, mc, "Zalronia_Inbound");
            }

            IMessageQueueOutbound outbound = new SQLServerMessageQueuingSystem(messages).GetMessageQueueOutbound("HANDHELD-1");
            // Exactly one message means the request produced a single ticket list, not one message
            // per job.
            Assert.Equal(1, outbound.GetCount());
            IMessage sent = outbound.Peek();
            Assert.Equal("Zalronia_ZalroniaLiveSkip_Server_TicketListV2", sent.Label);
            string tickets = Encoding.UTF8.GetString(sent.Body);
            Assert.Contains("<TicketNumber>1001</TicketNumber>", tickets);
            // Checking for the bare number proves the completed job appears nowhere in the reply,
            // not just outside a TicketNumber element.
            Assert.DoesNotContain("1002", tickets);
        }

        [Fact]
        public void InboundBodyGivesItsDeviceAndDeserialisesIntoTheLabelledType()
        {
            string body = "<Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets><DeviceIdentifier>HANDHELD-7</DeviceIdentifier><VehicleId>42</VehicleId></Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets>";

            var processed = new InboundProcessedMessageOut(Encoding.UTF8.GetBytes(body));
            var request = (RequestTickets)global::FenbeNia.Messaging.MessageHelper.DeserialiseMessage(processed.MessageString, typeof(RequestTickets));

            Assert.Equal("HANDHELD-7", processed.DeviceIdentifier);
            Assert.Equal(42, request.VehicleId);
            // A body that is not XML gives an empty device identifier instead of throwing.
            Assert.Equal("", new InboundProcessedMessageOut(Encoding.UTF8.GetBytes("not xml")).DeviceIdentifier);
        }
    }
}
