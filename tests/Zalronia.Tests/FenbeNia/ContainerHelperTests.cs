/*
 * Checks that ContainerHelper records no movement when the container cannot be found, whether the
 * movement names it by number or by id. Each test rebuilds its own database from the main schema
 * script, seeds no containers, and passes a movement that carries only the container key and
 * account and address names. A null return and an empty set of pending inserts show that nothing
 * was recorded, not even something queued for a later save.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.FenbeNia
{
    public class ContainerHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public ContainerHelperTests(StandInFixture standIn)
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
            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            {
                cn.Open();
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline))
                {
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

        [Fact]
        public void AMovementForAnUnknownContainerNumberIsNotRecorded()
        {
            string connection = standIn.ConnectionString("ContainerUnknownNumber");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var movement = new Movement { ContainerNumber = "C404", AccountName = "ACME", AddressName = "YARD" };
                Assert.Null(ContainerHelper.CreateUpdateContainerMovement(movement, "tester", dc));
                // GetChangeSet lists what the context would insert on the next SubmitChanges. This
                // catches a row queued but never saved, which a query against the database would
                // miss.
                Assert.Empty(dc.GetChangeSet().Inserts);
            }
        }

        [Fact]
        public void AMovementForAnUnknownContainerIdIsNotRecorded()
        {
            string connection = standIn.ConnectionString("ContainerUnknownId");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var movement = new Movement { ContainerId = 404, AccountName = "ACME", AddressName = "YARD" };
                Assert.Null(ContainerHelper.CreateUpdateContainerMovement(movement, "tester", dc));
                // The id 404 is not a saved container, so the result and pending inserts should
                // match the container-number case.
                Assert.Empty(dc.GetChangeSet().Inserts);
            }
        }
    }
}
