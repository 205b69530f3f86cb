/*
 * Checks BatchPlantHelper's cancel and send paths. They work across the main database, built from
 * the schema script, and a separate plant database whose Ticket table each test creates by hand
 * through Scalar. The cancel test adds two live Ticket rows for a job and points the job at the
 * first row. It then expects CancelJob to leave no live row. The send test gives a job one valid
 * item and one item that the plant's CHECK constraint rejects. A first ProcessDataOut must leave
 * the job unmarked. After the item is corrected, a second run must mark the job and leave exactly
 * two live rows.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using FenbeNia.Modules.Weighbridge;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Modules
{
    public class WeighbridgeBatchPlantTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public WeighbridgeBatchPlantTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// This is the same script runner as in StockEntityTests. It finds the folder holding
        /// Zalronia.sln and runs the script one GO-separated batch at a time.
        /// </summary>
        private static void RunScript(string connection, string relativePath)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = File.ReadAllText(Path.Combine(folder, relativePath));
            using (var cn = new SqlConnection(connection))
            {
                cn.Open();
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline))
                {
                    if (batch.Trim().Length > 0)
                    {
                        using (var cmd = new SqlCommand(batch, cn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each call opens its own connection. The method is also used for CREATE and INSERT, for
        /// which ExecuteScalar returns null because they return no result set.
        /// </summary>
        private static object Scalar(string connection, string sql)
        {
            using (var cn = new SqlConnection(connection))
            {
                cn.Open();
                using (var cmd = new SqlCommand(sql, cn))
                {
                    return cmd.ExecuteScalar();
                }
            }
        }

        [Fact]
        public void CancellingASentJobDeletesTheTicketRowOfEveryItem()
        {
            string connection = standIn.ConnectionString("WeighbridgePlantMain");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            long jobId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // The job's TicketNo is a number here. The plant rows below store it as the text
                // '501'.
                var job = new WeighbridgeJob { TicketNo = 501 };
                dc.WeighbridgeJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
                jobId = job.Id;
            }

            // The batch plant's Ticket table holds one row per live item of the job, as
            // ProcessDataOut writes them; the job keeps the first row's id.
            string plant = standIn.ConnectionString("WeighbridgePlant");
            // Only the columns the cancel path touches are created. Deleted is NOT NULL, so the
            // inserts below must give it a value.
            Scalar(plant, "CREATE TABLE [Ticket]([ID] BigInt NOT NULL IDENTITY, [TicketNo] NVarChar(50), [ExternalId] BigInt, [ExternalItemId] BigInt, " +
                "[Deleted] Bit NOT NULL, [LastModified] DateTime, [LastModifiedBy] NVarChar(250), [Notes] NVarChar(2500), CONSTRAINT [PK_Ticket] PRIMARY KEY ([ID]))");
            // Both rows carry the job's id as ExternalId, with ExternalItemId 1 and 2, and both
            // start live with Deleted = 0.
            Scalar(plant, "INSERT INTO [Ticket]([TicketNo], [ExternalId], [ExternalItemId], [Deleted]) VALUES ('501', " + jobId + ", 1, 0)");
            Scalar(plant, "INSERT INTO [Ticket]([TicketNo], [ExternalId], [ExternalItemId], [Deleted]) VALUES ('501', " + jobId + ", 2, 0)");
            // The lowest identity is the first row inserted. It is converted to a string because
            // BatchPlantExternalId holds text.
            string firstId = Convert.ToString(Scalar(plant, "SELECT MIN([ID]) FROM [Ticket]"));
            using (var dc = new ZalroniaDataContext(connection))
            {
                dc.WeighbridgeJobs.Single(a => a.Id == jobId).BatchPlantExternalId = firstId;
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                BatchPlantHelper.CancelJob(plant, jobId, false, "tester", dc);
            }

            // A count of zero live rows means every row of the job was flagged or removed, not
            // just the first one the job points at.
            Assert.Equal(0L, Convert.ToInt64(Scalar(plant, "SELECT COUNT(*) FROM [Ticket] WHERE [Deleted] = 0")));
        }

        [Fact]
        public void AJobWithAnItemThePlantRefusesStaysUnsentAndItsResendAddsOnlyThatItem()
        {
            string connection = standIn.ConnectionString("WeighbridgePlantOutMain");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            long jobId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // Tared on the first item; the second item's quantity is refused by the plant below.
                var job = new WeighbridgeJob { TicketNo = 502, VehicleOverride = "AB12 CDE", Created = DateTime.Now.AddMinutes(-1),
                    Account = new Account { AccountNo = "BP01", Created = DateTime.Now, LastModified = DateTime.Now } };
                // The first item is tared at 12000 and has a positive quantity.
                job.WeighbridgeJobItems.Add(new WeighbridgeJobItem { TareWeight = 12000, TareWeightDateTime = DateTime.Now, QtyUnits = 10 });
                // A quantity of −1 breaks the plant table's CHECK ([Qty] >= 0), so the plant
                // refuses this item.
                job.WeighbridgeJobItems.Add(new WeighbridgeJobItem { QtyUnits = -1 });
                dc.WeighbridgeJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
                jobId = job.Id;
            }
            string plant = standIn.ConnectionString("WeighbridgePlantOut");
            // This is the full column set ProcessDataOut writes. The CHECK on Qty is what makes
            // the plant refuse the second item.
            Scalar(plant, "CREATE TABLE [Ticket]([ID] BigInt NOT NULL IDENTITY, [Created] DateTime, [CreatedBy] NVarChar(250), [TicketNo] NVarChar(50), [ExternalId] BigInt, " +
                "[ExternalItemId] BigInt, [Registration] NVarChar(250), [TareWeight] Decimal(18,2), [TareDateTime] DateTime, [TareType] NVarChar(250), [ProductCode] NVarChar(250), " +
                "[ProductDescription] NVarChar(2500), [Qty] Decimal(18,2) CHECK ([Qty] >= 0), [QtyRequested] Decimal(18,2), [OutletCode] NVarChar(250), [OutletDescription] NVarChar(2500), " +
                "[UnitOfSaleCode] NVarChar(250), [UnitOfSaleDescription] NVarChar(2500), [LocationCode] NVarChar(50), [VehicleMaxWeight] Decimal(18,2), [LastModified] DateTime, " +
                "[LastModifiedBy] NVarChar(250), [Notes] NVarChar(2500), [Deleted] Bit NOT NULL, [PenCode] NVarChar(50), [PenDescription] NVarChar(2500), CONSTRAINT [PK_Ticket] PRIMARY KEY ([ID]))");

            using (var dc = new ZalroniaDataContext(connection))
            {
                BatchPlantHelper.ProcessDataOut(plant, "tester", dc);
            }
            using (var dc = new ZalroniaDataContext(connection))
            {
                // One refused item leaves BatchPlantCreated null, so the job counts as unsent.
                Assert.Null(dc.WeighbridgeJobs.Single(a => a.Id == jobId).BatchPlantCreated);
                // Changing the quantity from −1 to 2 lets the second run pass the CHECK.
                dc.WeighbridgeJobItems.Single(a => a.WeighbridgeJobId == jobId && a.QtyUnits == -1).QtyUnits = 2;
                dc.SubmitChanges();
            }
            using (var dc = new ZalroniaDataContext(connection))
            {
                BatchPlantHelper.ProcessDataOut(plant, "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // With every item now accepted, the job gets a BatchPlantCreated value.
                Assert.NotNull(dc.WeighbridgeJobs.Single(a => a.Id == jobId).BatchPlantCreated);
            }
            // Exactly two live rows for two items means neither item was written twice across the
            // two runs.
            Assert.Equal(2L, Convert.ToInt64(Scalar(plant, "SELECT COUNT(*) FROM [Ticket] WHERE [Deleted] = 0")));
        }
    }
}
