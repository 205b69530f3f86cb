/*
 * Checks that a loading ticket for a material job names the driver of the vehicle schedule the job
 * is on, not the driver linked to the vehicle itself. The job, its schedule, the vehicle and both
 * drivers are saved in one submit. The ticket is then built in a fresh context.
 */
using System;
using System.Collections.Generic;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Messaging
{
    public class LoadingTicketDataHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public LoadingTicketDataHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void MaterialJobTicketNamesTheScheduledDriver()
        {
            string connection = standIn.ConnectionString("LoadingTicketScheduledDriver");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            long jobId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var vehicle = new Vehicle { Registration = "AB12 CDE", Created = DateTime.Now, Guid = Guid.NewGuid(), Driver = new Driver { Name = "Vic", Guid = Guid.NewGuid() } };
                // The schedule's driver differs from the vehicle's driver, so the assertion can
                // tell which one the ticket used.
                var schedule = new VehicleSchedule { Date = DateTime.Today, Active = true, Vehicle = vehicle, Driver = new Driver { Name = "Sam", Guid = Guid.NewGuid() } };
                var job = new MaterialJob { TicketNo = "M1", Date = DateTime.Today, Created = DateTime.Today, VehicleSchedule = schedule };
                dc.MaterialJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
                jobId = job.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // One job id in gives exactly one ticket out, and both flags are off.
                List<LoadingTicketData> tickets = LoadingTicketDataHelper_MatJobOnly.GetCurrentLoadingItems_MatJobOnly(new List<long> { jobId }, false, false, dc);

                LoadingTicketData ticket = Assert.Single(tickets);
                Assert.Equal("Sam", ticket.DriverName);
            }
        }
    }
}
