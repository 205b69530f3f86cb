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
                var job = new WeighbridgeJob { TicketNo = 501 };
                dc.WeighbridgeJobs.InsertOnSubmit(job);
                dc.SubmitChanges();
                jobId = job.Id;
            }

            // The batch plant's Ticket table holds one row per live item of the job, as
            // ProcessDataOut writes them; the job keeps the first row's id.
            string plant = standIn.ConnectionString("WeighbridgePlant");
            Scalar(plant, "CREATE TABLE [Ticket]([ID] BigInt NOT NULL IDENTITY, [TicketNo] NVarChar(50), [ExternalId] BigInt, [ExternalItemId] BigInt, " +
                "[Deleted] Bit NOT NULL, [LastModified] DateTime, [LastModifiedBy] NVarChar(250), [Notes] NVarChar(2500), CONSTRAINT [PK_Ticket] PRIMARY KEY ([ID]))");
            Scalar(plant, "INSERT INTO [Ticket]([TicketNo], [ExternalId], [ExternalItemId], [Deleted]) VALUES ('501', " + jobId + ", 1, 0)");
            Scalar(plant, "INSERT INTO [Ticket]([TicketNo], [ExternalId], [ExternalItemId], [Deleted]) VALUES ('501', " + jobId + ", 2, 0)");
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

            Assert.Equal(0L, Convert.ToInt64(Scalar(plant, "SELECT COUNT(*) FROM [Ticket] WHERE [Deleted] = 0")));
        }
    }
}
