/*
 * Integration tests for SkipJobHelper. Each test builds a fresh database from the main schema
 * script and inserts one SkipOrder with chosen jobs through one data context. It then queries
 * through a second context, so the results are read from the database and not from tracked
 * objects. RunScript is internal static so other test classes here reuse it to load schema
 * scripts. Each test passes its own catalog name to the shared StandInFixture, so tests never see
 * each other's rows.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;
using JobType = Zalronia.Core.Modules.Skip.JobType;

namespace Zalronia.Tests.Skips
{
    public class SkipJobHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public SkipJobHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Starts at the test binary folder and climbs one parent at a time until a folder holding
        /// the solution file is found, so relativePath is resolved from the repository root
        /// wherever the tests run.
        /// </summary>
        internal static void RunScript(string connection, string relativePath)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = File.ReadAllText(Path.Combine(folder, relativePath));
            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            {
                cn.Open();
                // SqlCommand cannot run GO, so the script is split on lines holding only GO.
                // Multiline lets ^ and $ match at every line, so a script "CREATE A ...", "GO",
                // "CREATE B ..." runs as two commands on one open connection.
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline))
                {
                    // Skips whitespace-only pieces, such as the text after a final GO, so no empty
                    // command is sent.
                    if (batch.Trim().Length > 0)
                    {
                        using (var cmd = new System.Data.SqlClient.SqlCommand(batch, cn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every job is marked Complete and gets Created equal to its Date. Type and Status are
        /// stored as ints, hence the casts from the enums.
        /// </summary>
        private static SkipJob Job(string ticketNo, JobType type, DateTime date, bool deleted = false)
        {
            return new SkipJob { TicketNo = ticketNo, Type = (int)type, Date = date, Deleted = deleted, Status = (int)Zalronia.Core.JobStatusType.Complete, Created = date };
        }

        [Fact]
        public void RentalStartIsTheLastLiveDeliveryOrCountedExchangeUpToTheDate()
        {
            string connection = standIn.ConnectionString("SkipRentalStart");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            DateTime day = new DateTime(2026, 3, 2);
            long orderId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var order = new SkipOrder { Date = day, Created = day };
                // The jobs are D1 delivery on day, E5 exchange on day+4, D7 deleted delivery on
                // day+6 and C9 collection on day+8. Each is picked to be included or excluded by
                // one of the queries below.
                order.SkipJobs.Add(Job("D1", JobType.Delivery, day));
                order.SkipJobs.Add(Job("E5", JobType.Exchange, day.AddDays(4)));
                order.SkipJobs.Add(Job("D7", JobType.Delivery, day.AddDays(6), deleted: true));
                order.SkipJobs.Add(Job("C9", JobType.Collection, day.AddDays(8)));
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
                orderId = order.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // With the second argument false, E5 is not counted. The later D7 is deleted and
                // passed over, so the latest live delivery is D1.
                Assert.Equal("D1", SkipJobHelper.GetLastDelorExcJobForOrder(orderId, false, false, null, dc).TicketNo);
                // With exchanges counted, E5 at day+4 is later than D1 and wins.
                Assert.Equal("E5", SkipJobHelper.GetLastDelorExcJobForOrder(orderId, true, false, null, dc).TicketNo);
                // A cut-off of day+3 falls before E5, so D1 is returned again.
                Assert.Equal("D1", SkipJobHelper.GetLastDelorExcJobForOrder(orderId, true, false, day.AddDays(3), dc).TicketNo);
                // GetLastJobForOrder takes the latest job of any type, which is the collection C9
                // at day+8.
                Assert.Equal("C9", SkipJobHelper.GetLastJobForOrder(orderId, dc).TicketNo);
                // The only collection, C9, is at day+8, after the day+7 limit, so there is none to
                // return.
                Assert.Null(SkipJobHelper.GetLastColJobForOrder(orderId, day.AddDays(7), dc));
            }
        }

        [Fact]
        public void CompletedJobWithTimeCollatedLoadsAgain()
        {
            string connection = standIn.ConnectionString("SkipTimeCollated");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            DateTime day = new DateTime(2026, 3, 2);
            long orderId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var order = new SkipOrder { Date = day, Created = day };
                SkipJob job = Job("C1", JobType.Collection, day);
                job.TimeCollated = new TimeSpan(14, 35, 10);
                order.SkipJobs.Add(job);
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
                orderId = order.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The job is read through a new context, so this shows the hours, minutes and
                // seconds of TimeCollated survive a save and load.
                Assert.Equal(new TimeSpan(14, 35, 10), SkipJobHelper.GetLastJobForOrder(orderId, dc).TimeCollated);
            }
        }
    }
}
