/*
 * Tests the messaging schema upgrade against a database from the class fixture. It first creates
 * the inbound queue, so that its journal table exists. It then runs the upgrade twice to show that
 * a second run does not fail on columns that are already there. Selecting all twelve named columns
 * throws if any of them is missing.
 */
using System.Data.SqlClient;
using Welrobex.Messaging.Common.SQLServer;
using Xunit;
using Zalronia.MobileMessageServer.MessageProcessing;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.WelteBex
{
    public class WS5MessagingSQLSchemaUpgradeTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public WS5MessagingSQLSchemaUpgradeTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void TheStartAddsTheMetaDataColumnsToTheInboundJournalAndCanRunAgain()
        {
            string connectionString = standIn.ConnectionString("SchemaUpgrade");
            // Getting the inbound queue creates Zalronia_Inbound and its journal, which the
            // upgrade then alters.
            new SQLServerMessageQueuingSystem(connectionString).GetMessageQueueInbound("Zalronia_Inbound");

            WS5MessagingSQLSchemaUpgrade.Run(connectionString);
            WS5MessagingSQLSchemaUpgrade.Run(connectionString);

            using (var cn = new SqlConnection(connectionString))
            {
                cn.Open();
                var cmd = new SqlCommand("SELECT VehicleScheduleId, VehicleRegistration, VehicleId, DriverName, LoggedIn, AdditionalData, TicketNumber, TicketId, TicketTypeId, CurrentLoggedInTypeId, OutcomeDescription, ReprocessWithoutValidation FROM Zalronia_Inbound_Journal", cn);
                using (var reader = cmd.ExecuteReader())
                {
                    // Twelve is the number of columns named in the SELECT.
                    Assert.Equal(12, reader.FieldCount);
                }
            }
        }
    }
}
