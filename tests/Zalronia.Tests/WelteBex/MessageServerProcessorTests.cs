/*
 * Exercises single inbound message processors directly, without any queue: a material status
 * update, a concrete completion, a site material ticket and a banksman logon. Each test creates
 * its own main database through NewDatabase, seeds it in one data context, runs the processor in a
 * second and asserts in a third. Every assertion therefore reads what was saved, not objects still
 * tracked. The asserts pin down that processing leaves finished work alone, skips tickets it
 * cannot place and records unknown devices.
 */
using System;
using System.Linq;
using FenbeNia;
using FenbeNia.External;
using FenbeNia.Messaging.Banksman;
using FenbeNia.Messaging.ZalroniaLive.Concrete;
using FenbeNia.Messaging.ZalroniaLive.MaterialJobs;
using FenbeNia.Messaging.ZalroniaSite;
using Xunit;
using Zalronia.DataBase;
using Zalronia.MobileMessageServer;
using Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Concrete;
using Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.MaterialJobs;
using Zalronia.MobileMessageServer.MessageProcessing.ZalroniaSite;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.WelteBex
{
    public class MessageServerProcessorTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public MessageServerProcessorTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Applies only the main schema, because the tests here never use a message or store
        /// database.
        /// </summary>
        private string NewDatabase(string name)
        {
            string conn = standIn.ConnectionString(name);
            SkipJobHelperTests.RunScript(conn, "Zalronia.DataBase/Schema/Zalronia.sql");
            return conn;
        }

        [Fact]
        public void StatusMessageLeavesAnInvoicedJobInvoiced()
        {
            string conn = NewDatabase("MsgSrvInvoicedStatus");
            long jobId;
            using (var dc = new ZalroniaDataContext(conn))
            {
                // With the wbautocompletematerialticket setting present as "1", the test shows
                // that the job's Invoiced status is still not replaced.
                dc.Settings.InsertOnSubmit(new Setting { Key = "wbautocompletematerialticket", Value = "1" });
                var job = new MaterialJob { TicketNo = "M3001", Status = (int)MaterialJobHelper.Statuses.Invoiced, MaterialOrder = new MaterialOrder() };
                dc.MaterialJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
                jobId = job.Id;
            }

            using (var dc = new ZalroniaDataContext(conn))
            {
                var message = new Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData
                {
                    TicketNo = "M3001",
                    HostId = jobId,
                    StatusMobile = "OnDeliverSite",
                    StatusUpdatedTimestamp = new DateTime(2026, 3, 2, 9, 0, 0),
                    DriverActual = "Driver A"
                };
                // The processor gets the job already loaded by this same context, and the fresh
                // context below sees its changes saved.
                message.materialJob = dc.MaterialJobs.Single(j => j.Id == jobId);
                MaterialJobSaveStatusDataMessageProcessor.Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData(message, dc, null, null);
            }

            using (var dc = new ZalroniaDataContext(conn))
            {
                var job = dc.MaterialJobs.Single(j => j.Id == jobId);
                // Status stays Invoiced while StatusMobile takes the handheld's value, so the
                // mobile status is recorded even though the job status is left unchanged.
                Assert.Equal((int)MaterialJobHelper.Statuses.Invoiced, job.Status);
                Assert.Equal((int)ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnDeliverSite, job.StatusMobile);
            }
        }

        [Fact]
        public void CompletionMessageLeavesACompleteConcreteJobAsItWas()
        {
            string conn = NewDatabase("MsgSrvConcreteComplete");
            long jobId;
            using (var dc = new ZalroniaDataContext(conn))
            {
                var job = new MaterialJob { TicketNo = "C4001", Guid = "MAT-C4001", Status = (int)Zalronia.Core.JobStatusType.Complete, StatusMobile = (int)ExternalConcreteJobHelper.ConcreteHandheldStatus.Complete, Driver = "First Driver", MobileReceived = true, MaterialOrder = new MaterialOrder() };
                dc.MaterialJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
                jobId = job.Id;
            }

            using (var dc = new ZalroniaDataContext(conn))
            {
                // The Guid matches the stored job's Guid, which is how this message refers to the
                // job; the driver name differs so that any overwrite would show.
                var message = new Zalronia_ZalroniaLiveConcrete_Mobile_CompleteJob { Guid = "MAT-C4001", DriverName = "Second Driver" };
                ConcreteJobCompleteMessageProcessor.Zalronia_ZalroniaLiveConcreteJob_Mobile_CompleteJob(message, "user", dc, null, null);
            }

            using (var dc = new ZalroniaDataContext(conn))
            {
                var job = dc.MaterialJobs.Single(j => j.Id == jobId);
                // Status and driver are both unchanged, so a completion arriving for an already
                // complete job has no effect on these fields.
                Assert.Equal((int)Zalronia.Core.JobStatusType.Complete, job.Status);
                Assert.Equal("First Driver", job.Driver);
            }
        }

        [Fact]
        public void SiteTicketForAMissingOrderItemIsSkipped()
        {
            string conn = NewDatabase("MsgSrvSiteTicketNoOrder");
            using (var dc = new ZalroniaDataContext(conn))
            {
                // The vehicle and driver match the registration and name the ticket uses, which
                // leaves the order item id as the only reference that cannot be found.
                dc.Vehicles.InsertOnSubmit(new Vehicle { Registration = "SITE 1", Created = DateTime.Now });
                dc.Drivers.InsertOnSubmit(new Driver { Name = "Site Driver", Created = DateTime.Now });
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(conn))
            {
                var ticket = new Zalronia_ZalroniaSite_MaterialTicket
                {
                    DeviceIdentifier = "SITE-HANDHELD",
                    TicketGuid = "SITE-GUID-1",
                    TicketNo = "S5001",
                    Username = "site",
                    VehicleRegistration = "SITE 1",
                    DriverName = "Site Driver",
                    MaterialOrderItemId = 999
                };
                ZalroniaSiteMessageProcessor.Zalronia_ZalroniaSite_MaterialTicket(ticket, dc, null);
            }

            using (var dc = new ZalroniaDataContext(conn))
            {
                // No material job is written, so a ticket whose order item is missing is dropped.
                Assert.Empty(dc.MaterialJobs.ToList());
            }
        }

        [Fact]
        public void BanksmanLogonFromAnUnknownDeviceIsRecorded()
        {
            string conn = NewDatabase("MsgSrvBanksmanLogon");
            using (var dc = new ZalroniaDataContext(conn))
            {
                // BANKS-NEW has no row in the new database, so the processor meets it as an
                // unknown device.
                var logon = new Zalronia_Banksman_Mobile_Logon { DeviceIdentifier = "BANKS-NEW", UserName = "banksman", LoginTime = DateTime.Now, SWVersion = "1" };
                Zalronia_Banksman_Mobile_LogonProcessor.Zalronia_Banksman_Mobile_Logon(null, logon, dc, null);
            }

            using (var dc = new ZalroniaDataContext(conn))
            {
                var live = dc.ZalroniaLiveDevices.Single(d => d.DeviceIdentifier == "BANKS-NEW");
                Assert.Equal("banksman", live.UserName);
            }
        }
    }
}
