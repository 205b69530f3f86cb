/*
 * Two checks that call status processors directly, without going through the message queue. A
 * concrete status message for a material job from a handheld with no device row must be logged as
 * rejected against that job. A skip job status of complete must record a completion email of type
 * SkipTicket. Each test builds its main schema by script, seeds in one context, processes in a
 * second and reads back in a third.
 */
using System;
using System.Linq;
using FenbeNia.Messaging.ZalroniaLive.Concrete;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using Xunit;
using Zalronia.DataBase;
using Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Concrete;
using Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Skips;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.WelteBex
{
    public class HandheldStatusRejectAndMailTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public HandheldStatusRejectAndMailTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void AMaterialJobStatusFromAnUnknownHandheldIsLoggedAsRejectedAgainstTheJob()
        {
            string main = standIn.ConnectionString("ConcreteStatusUnknownHandheld");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            long jobId;
            using (var dc = new ZalroniaDataContext(main))
            {
                // The job is found through its Guid MAT-3001, which the message carries.
                var job = new MaterialJob { TicketNo = "M3001", Guid = "MAT-3001", MaterialOrder = new MaterialOrder() };
                dc.MaterialJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
                jobId = job.Id;
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // No MobileDevice row exists for HANDHELD-NEW1.
                var message = new Zalronia_ZalroniaLiveConcrete_Mobile_SaveStatusData { Guid = "MAT-3001", DeviceIdentifier = "HANDHELD-NEW1", Status = "ENROUTE", DriverName = "Dan", Timestamp = DateTime.Now };
                // The outcome is set on the message with the same context before the processor
                // runs.
                message.SetIZalroniaInboundMessageOutcome(dc);
                ConcreteJobStatusChangeMessageProcessor.Zalronia_ZalroniaLiveConcreteJob_Mobile_StatusChange(message, "mobile", dc, null, null);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // The rejection is picked out by its REJECTED prefix, and Single also requires it
                // to be the only one.
                var rejected = dc.LoggedDatas.Single(l => l.Reason.StartsWith("REJECTED"));
                // LookupId is text, so the job Id is compared as a string.
                Assert.Equal(jobId.ToString(), rejected.LookupId);
                Assert.Equal((int)Zalronia.Core.LogType.ConcreteTicket, rejected.LoggedType);
            }
        }

        [Fact]
        public void TheHandheldCompletionMailIsLoggedAsASkipTicketMail()
        {
            string main = standIn.ConnectionString("SkipStatusCompletionMail");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            long jobId;
            using (var dc = new ZalroniaDataContext(main))
            {
                // These settings switch on the handheld completion mail and give it a mail server
                // and a sender.
                dc.Settings.InsertOnSubmit(new Setting { Key = "sendmailjobhandheldcomplete", Value = "True", Created = DateTime.Now });
                dc.Settings.InsertOnSubmit(new Setting { Key = "smtpserver", Value = "127.0.0.1:1", Created = DateTime.Now });
                dc.Settings.InsertOnSubmit(new Setting { Key = "fromaddress", Value = "office@example.com", Created = DateTime.Now });
                // The office and handheld statuses are both OnSite before the message arrives.
                var job = new SkipJob { TicketNo = "8100", Date = DateTime.Today, Status = (int)Zalronia.Core.JobStatusType.OnSite, StatusMobile = (int)Zalronia.Core.JobStatusType.OnSite };
                // The order asks for contact mail to be sent and gives the address to send it to.
                var order = new SkipOrder { OrderNo = "8001", ContactEmailSend = true, ContactEmail = "site@example.com" };
                order.SkipJobs.Add(job);
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
                jobId = job.Id;
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // HostId carries the skip job id, and JobStatus complete is the status under test.
                var message = new Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData { HostId = jobId, DeviceIdentifier = "HANDHELD-8", Timestamp = DateTime.Now, DriverActual = "Dan", JobStatus = "complete" };
                SaveStatusDataMessageProcessor.Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData(message, "mobile", dc, null, null);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // The email row is found by SkipJobId and must be the only one for the job.
                Assert.Equal((int)Zalronia.Core.EmailType.SkipTicket, dc.Emails.Single(e => e.SkipJobId == jobId).Type);
            }
        }
    }
}
