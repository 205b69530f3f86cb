/*
 * Checks that a material job with no order still appears in the server ticket list message, with
 * its ticket number set and no external reference.
 */
using System;
using FenbeNia.Messaging.ZalroniaLive.MaterialJobs;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Messaging
{
    public class MaterialJobServerMessageHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public MaterialJobServerMessageHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void MaterialJobWithoutAnOrderGoesOnTheTicketList()
        {
            string connection = standIn.ConnectionString("MaterialJobServerNoOrder");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // No order is attached, the payment totals are zero and the status is Open.
                var job = new MaterialJob { TicketNo = "M1", Status = (int)JobStatusType.Open, Date = DateTime.Today, Created = DateTime.Today, PaymentNett = 0, PaymentVatt = 0, PaymentTotal = 0 };
                dc.MaterialJobs.InsertOnSubmit(job);
                dc.SubmitChanges();

                var message = MaterialJob_Server_MessageHelper.CreateTicketListMessage(new[] { job }, dc, null);

                MaterialJob_Server_Data ticket = Assert.Single(message.Tickets);
                Assert.Equal("M1", ticket.TicketNumber);
                // With no order there is no reference to copy, so the value stays null.
                Assert.Null(ticket.ExternalReference1Value);
            }
        }
    }
}
