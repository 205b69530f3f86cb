/*
 * Tests that a handheld status message about an existing job passes inbound validation and is
 * processed. Each test builds its own main and message databases from the schema scripts, then
 * inserts a vehicle, a schedule and a job. It builds an XML status message from the new row ids
 * and runs it through ProcessValidated, which queues it and processes it with validation forced
 * on. The assertions check that processing may proceed and, for the material job, that the status
 * was stored.
 */
using System;
using System.Linq;
using System.Text;
using FenbeNia;
using FenbeNia.Messaging;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using Xunit;
using Zalronia.DataBase;
using Zalronia.MobileMessageServer.MessageProcessing;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.WelteBex
{
    /// <summary>
    /// xUnit creates one fixture instance and shares it across all tests in this class.
    /// </summary>
    public class MaterialStatusValidationTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public MaterialStatusValidationTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        // Puts the message on the inbound queue and processes it with inbound validation on.
        private static bool ProcessValidated(string main, string messages, string label, string body, string device)
        {
            // The cast reaches Enqueue_AndJournalMessage on the concrete inbound queue and throws
            // InvalidCastException if another queue type comes back; the queue name must match the
            // one passed to ProcessMessage below.
            var inbound = (SQLServerMessageQueue_Inbound)new SQLServerMessageQueuingSystem(messages).GetMessageQueueInbound("Zalronia_Inbound");
            inbound.Enqueue_AndJournalMessage(new Message(DateTime.Now, label, Encoding.UTF8.GetBytes(body)), null, null, null, device, false);
            using (var dc = new ZalroniaDataContext(main))
            {
                // The old flag value is kept so that forcing validation on affects only this call.
                ServiceSettingsHelper settings = ServiceSettingsHelper.GetSettingsInstance(false, dc);
                bool validating = settings.EnableInboundHandheldMessageValidation;
                settings.EnableInboundHandheldMessageValidation = true;
                try
                {
                    // Peek returns the head of the queue without removing it, so the result is for
                    // whichever message is first in the queue.
                    return MessageProcessor.ProcessMessage(inbound.Peek(), dc, null, new ZalroniaMessageContext(messages), "Zalronia_Inbound").Proceed;
                }
                finally
                {
                    // Restores the saved flag even when ProcessMessage throws.
                    settings.EnableInboundHandheldMessageValidation = validating;
                }
            }
        }

        [Fact]
        public void StatusMessageForAValidTicketPassesValidation()
        {
            // Each test names its own databases, so the rows and schemas of one test never meet
            // another's.
            string main = standIn.ConnectionString("MaterialStatusValidation");
            string messages = standIn.ConnectionString("MaterialStatusValidationMessages");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            SkipJobHelperTests.RunScript(messages, "Zalronia.DataBase/Schema/ZalroniaMessages.sql");
            MaterialJob job;
            int vehicleId;
            using (var dc = new ZalroniaDataContext(main))
            {
                var vehicle = new Vehicle { Registration = "MX12 ABC", Created = DateTime.Now };
                dc.Vehicles.InsertOnSubmit(vehicle);
                // The vehicle is submitted first because SubmitChanges fills in the generated Id,
                // which the schedule needs.
                dc.SubmitChanges();
                vehicleId = vehicle.Id;
                var schedule = new VehicleSchedule { VehicleId = vehicleId, Date = DateTime.Today, Active = true };
                job = new MaterialJob { TicketNo = "M2001", VehicleSchedule = schedule, MaterialOrder = new MaterialOrder() };
                dc.MaterialJobs.InsertOnSubmit(job);
                // After this submit, job.Id and job.VehicleScheduleId hold the generated keys used
                // in the message body.
                dc.SubmitChanges();
            }

            // The ticket number appears in both MetaData/TicketNumber and TicketNo, and HostId
            // carries the job's database id, so the message points at exactly the row inserted
            // above.
            string body = "<Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData><MetaData><VehicleScheduleId>" + job.VehicleScheduleId + "</VehicleScheduleId><VehicleId>" + vehicleId
                + "</VehicleId><TicketNumber>M2001</TicketNumber></MetaData><DeviceIdentifier>HANDHELD-M</DeviceIdentifier><TicketNo>M2001</TicketNo><HostId>" + job.Id
                + "</HostId><Timestamp>2026-03-02T09:00:00</Timestamp><StatusUpdatedTimestamp>2026-03-02T09:00:00</StatusUpdatedTimestamp><StatusMobile>OnRouteToDeliver</StatusMobile></Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData>";
            Assert.True(ProcessValidated(main, messages, "Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData", body, "HANDHELD-M"));

            using (var dc = new ZalroniaDataContext(main))
            {
                // A new data context reads the stored row back from the database, so the check
                // does not see the earlier context's cached entity. It compares against the enum
                // cast to int.
                Assert.Equal((int)global::FenbeNia.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToDeliver, dc.MaterialJobs.Single(j => j.Id == job.Id).StatusMobile);
            }
        }

        [Fact]
        public void SkipStatusMessageForAValidTicketAlsoOnADeletedJobPassesValidation()
        {
            string main = standIn.ConnectionString("SkipStatusValidationDeletedCopy");
            string messages = standIn.ConnectionString("SkipStatusValidationDeletedCopyMessages");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            SkipJobHelperTests.RunScript(messages, "Zalronia.DataBase/Schema/ZalroniaMessages.sql");
            SkipJob job;
            int vehicleId;
            using (var dc = new ZalroniaDataContext(main))
            {
                var vehicle = new Vehicle { Registration = "SK12 ABC", Created = DateTime.Now };
                dc.Vehicles.InsertOnSubmit(vehicle);
                dc.SubmitChanges();
                vehicleId = vehicle.Id;
                var schedule = new VehicleSchedule { VehicleId = vehicleId, Date = DateTime.Today, Active = true };
                var order = new SkipOrder { OrderNo = "S1" };
                job = new SkipJob { TicketNo = "S2001", Date = DateTime.Today, VehicleSchedule = schedule };
                order.SkipJobs.Add(job);
                // A second, deleted job with the same ticket and schedule makes the ticket lookup
                // find two rows; the test expects this to cause no rejection.
                order.SkipJobs.Add(new SkipJob { TicketNo = "S2001", Date = DateTime.Today, VehicleSchedule = schedule, Deleted = true });
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
            }

            // HostId is the id of the live job, not the deleted copy.
            string body = "<Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData><MetaData><VehicleScheduleId>" + job.VehicleScheduleId + "</VehicleScheduleId><VehicleId>" + vehicleId
                + "</VehicleId><TicketNumber>S2001</TicketNumber></MetaData><DeviceIdentifier>HANDHELD-S</DeviceIdentifier><TicketNo>S2001</TicketNo><HostId>" + job.Id
                + "</HostId><Timestamp>2026-03-02T09:00:00</Timestamp><JobStatus>active</JobStatus></Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData>";
            Assert.True(ProcessValidated(main, messages, "Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData", body, "HANDHELD-S"));
        }
    }
}
