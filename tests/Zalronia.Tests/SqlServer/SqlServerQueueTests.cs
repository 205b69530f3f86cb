/*
 * Tests of the SQL Server message queues of Welrobex.Messaging.Common against a server that
 * StandInFixture starts locally, plus checks that the product's schema scripts and schema upgrades
 * run on it. Each test works in its own database name, so one test's queues and journals are kept
 * apart from another's. Queue tests enqueue through SQLServerMessageQueuingSystem and read back
 * counts, peeks, journal rows and purges. Script tests run the .sql files batch by batch through
 * RunScript and then write and read rows through the generated data contexts.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using Xunit;

namespace Zalronia.Tests.SqlServer
{
    /// <summary>The SQL Server stand-in of stubs/SqlServer, listening for the tests of one class.</summary>
    public class StandInFixture : IDisposable
    {
        /// <summary>
        /// The listener returned by Start; ConnectionString reads its port for every connection,
        /// and Dispose stops it.
        /// </summary>
        private readonly TcpListener listener;
        /// <summary>
        /// A folder under the temp path made unique by a GUID; the server is started on it and it
        /// is deleted on Dispose.
        /// </summary>
        private readonly string folder;

        public StandInFixture()
        {
            folder = Path.Combine(Path.GetTempPath(), "zalronia-standin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Port 0 is passed here, and the port actually in use is taken from the listener in
            // ConnectionString.
            listener = SqlServerStandIn.Server.Start(0, folder);
        }

        public string ConnectionString(string database)
        {
            // The catalog is whatever name the test gives, so each test addresses its own database
            // on the same listener.
            return "Data Source=127.0.0.1," + SqlServerStandIn.Server.Port(listener) + ";Initial Catalog=" + database + ";User ID=sa;Password=standin;Encrypt=False";
        }

        /// <summary>A database of the stand-in with the Zalronia schema loaded.</summary>
        public string Database(string name)
        {
            string connection = ConnectionString(name);
            // The main schema script runs before the connection string is handed back, so the
            // caller can open a data context on it at once.
            Skips.SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            return connection;
        }

        public void Dispose()
        {
            listener.Stop();
            try
            {
                // An IOException from the delete is swallowed, leaving the folder behind rather
                // than failing Dispose; any other exception still propagates.
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// Command data for the purge test; after processing, the queue is expected to have written the
    /// deleted ids into CommandParameters and its success audit.
    /// </summary>
    public class PurgeCommandData : IMessageQueueCommandData
    {
        public string DeviceIdentifier { get; set; }
        public string Command { get; set; }
        public string CommandParameters { get; set; }
        public string CommandParameters_SuccessfullyProcessedAudit { get; set; }
        public string CommandParameters_NotProcessedAudit { get; set; }
    }

    public class SqlServerQueueTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public SqlServerQueueTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        private static Message NewMessage(string label, string body)
        {
            // The body holds the UTF-8 bytes of the text, which is why the tests decode with
            // Encoding.UTF8 to compare.
            return new Message(DateTime.Now, label, Encoding.UTF8.GetBytes(body));
        }

        [Fact]
        public void InboundQueueGivesMessagesBackInOrderAndDiscardTakesTheFirst()
        {
            var system = new SQLServerMessageQueuingSystem(standIn.ConnectionString("SendPeekDiscard"));
            IMessageQueueInbound inbound = system.GetMessageQueueInbound("Zalronia_Inbound");

            inbound.Enqueue(NewMessage("First", "<a/>"));
            inbound.Enqueue(NewMessage("Second", "<b/>"));

            // Peek does not remove a message: the count stays 2 until Discard drops the first one,
            // after which Second is at the front.
            Assert.Equal(2, inbound.GetCount());
            IMessage first = inbound.Peek();
            Assert.Equal("First", first.Label);
            Assert.Equal("<a/>", Encoding.UTF8.GetString(first.Body));

            inbound.Discard();

            Assert.Equal(1, inbound.GetCount());
            Assert.Equal("Second", inbound.Peek().Label);
        }

        [Fact]
        public void ExpiredMessagesAreNotPeekedAndPurgeExpiredRemovesThem()
        {
            var system = new SQLServerMessageQueuingSystem(standIn.ConnectionString("Expiry"));
            var inbound = (SQLServerMessageQueue_Inbound)system.GetMessageQueueInbound("Zalronia_Inbound");
            Message expired = NewMessage("Old", "<old/>");
            // Five minutes in the past, so the message is already expired when enqueued, while the
            // live one expires a day from now.
            expired.Expires = DateTime.Now.AddMinutes(-5);
            inbound.Enqueue(expired);
            Message live = NewMessage("Live", "<live/>");
            live.Expires = DateTime.Now.AddDays(1);
            inbound.Enqueue(live);

            // Peek and GetCount skip the expired message, yet PeekById still finds it until
            // PurgeExpired deletes it.
            Assert.Equal("Live", inbound.Peek().Label);
            Assert.Equal(1, inbound.GetCount());
            Assert.NotNull(inbound.PeekById(expired.Id));

            inbound.PurgeExpired();

            Assert.Null(inbound.PeekById(expired.Id));
            Assert.NotNull(inbound.PeekById(live.Id));
        }

        [Fact]
        public void JournalledInboundMessageIsMarkedProcessed()
        {
            var system = new SQLServerMessageQueuingSystem(standIn.ConnectionString("Journal"));
            IMessageQueueInbound inbound = system.GetMessageQueueInbound("Zalronia_Inbound");
            // The storage schema upgrade runs after the inbound queue is first obtained; every
            // test here that journals keeps this order.
            system.UpgradeSystemDataStorageSchemaOnStartUp();
            Message message = NewMessage("Zalronia_Test", "<journal/>");
            inbound.Enqueue(message);

            // Journals with a 7-day span and device DEVICE-1; the last argument is false here,
            // while the messages-script test passes true and reads it back as
            // ReprocessWithoutValidation.
            inbound.JournalInboundMessage(message, "request-1", "hh-1", TimeSpan.FromDays(7), "DEVICE-1", false);
            // The journal table is opened as an inbound queue named after the queue plus _Journal,
            // so its rows can be peeked by the original message id.
            var journal = new SQLServerMessageQueue_Inbound("Zalronia_Inbound_Journal", standIn.ConnectionString("Journal"), system);
            IJournalledMessageInbound before = journal.PeekJournalledMessageByOriginalMessageId(message.Id);
            // A fixed time is used so the read-back can be compared exactly.
            DateTime processed = new DateTime(2026, 3, 4, 5, 6, 7);
            inbound.UpdateInboundJournalledMessageAsProcessed(message.Id, processed);
            IJournalledMessageInbound after = journal.PeekJournalledMessageByOriginalMessageId(message.Id);

            // Processed is empty before the update and holds the given time after it, while the
            // device and body written at journalling are kept.
            Assert.Null(before.Processed);
            Assert.Equal(processed, after.Processed);
            Assert.Equal("DEVICE-1", after.DeviceIdentifier);
            Assert.Equal("<journal/>", Encoding.UTF8.GetString(after.Body));
        }

        [Fact]
        public void JournalSearchByDeviceFindsItsMessages()
        {
            var system = new SQLServerMessageQueuingSystem(standIn.ConnectionString("JournalSearch"));
            var inbound = (SQLServerMessageQueue_Inbound)system.GetMessageQueueInbound("Zalronia_Inbound");
            system.UpgradeSystemDataStorageSchemaOnStartUp();
            inbound.Enqueue_AndJournalMessage(NewMessage("Zalronia_A", "<a/>"), "request-1", null, null, "DEVICE-A", false);
            inbound.Enqueue_AndJournalMessage(NewMessage("Zalronia_B", "<b/>"), "request-2", null, null, "DEVICE-B", false);
            inbound.Enqueue_AndJournalMessage(NewMessage("Zalronia_C", "<c/>"), "request-3", null, null, "DEVICE-A", false);

            // Only the device filter is set; the last argument orders the result by Id, so A comes
            // before C and DEVICE-B's message is left out.
            var found = inbound.Find_IMessagesInbound(null, null, null, null, "DEVICE-A", " ORDER BY [Id]");

            Assert.Equal(new[] { "Zalronia_A", "Zalronia_C" }, found.Select(m => m.Label));
        }

        [Fact]
        public void FindMessagesByDeviceAloneGivesOnlyThatDevicesMessages()
        {
            string connection = standIn.ConnectionString("FindByDevice");
            var system = new SQLServerMessageQueuingSystem(connection);
            var inbound = (SQLServerMessageQueue_Inbound)system.GetMessageQueueInbound("Zalronia_Inbound");
            system.UpgradeSystemDataStorageSchemaOnStartUp();
            inbound.Enqueue_AndJournalMessage(NewMessage("Zalronia_A", "<a/>"), "request-1", null, null, "DEVICE-A", false);
            inbound.Enqueue_AndJournalMessage(NewMessage("Zalronia_B", "<b/>"), "request-2", null, null, "DEVICE-B", false);
            var journal = new SQLServerMessageQueue_Inbound("Zalronia_Inbound_Journal", connection, system);

            // The search runs on the journal queue with only the device set, and must return
            // DEVICE-A's single message.
            var found = journal.FindMessages(null, null, null, null, "DEVICE-A");

            Assert.Equal("Zalronia_A", Assert.Single(found).Label);
        }

        [Fact]
        public void OutboundMessageIsQueuedAndJournalled()
        {
            var system = new SQLServerMessageQueuingSystem(standIn.ConnectionString("Outbound"));
            var outbound = (SQLServerMessageQueue_Outbound)system.GetMessageQueueOutbound("Zalronia_Outbound_DEVICE1");

            // Puts the message on the device queue and writes its journal row in one call, with a
            // one-day span.
            outbound.Enqueue_AndJournalMessage(NewMessage("Tickets", "<tickets/>"), TimeSpan.FromDays(1));

            Assert.Equal(1, outbound.GetCount());
            var journal = outbound.Find_IJournalledMessageOutbound_Messages("tickets", "Tickets", null, null, "");
            Assert.Single(journal);
            // The single journal row is not yet marked processed.
            Assert.Null(journal[0].Processed);
        }

        [Fact]
        public void AMessageWithoutABodyIsPeekedLikeAnyOther()
        {
            var system = new SQLServerMessageQueuingSystem(standIn.ConnectionString("NoBody"));
            IMessageQueueInbound inbound = system.GetMessageQueueInbound("Zalronia_Inbound");
            // A null body; Peek must still return the message, with a Length of 0.
            inbound.Enqueue(new Message(DateTime.Now, "Zalronia_NoBody", null));

            IMessage message = inbound.Peek();

            Assert.Equal("Zalronia_NoBody", message.Label);
            Assert.Equal(0, message.Length);
        }

        [Fact]
        public void FailedInboundMessageIsKeptUntilDequeuedByItsJournalId()
        {
            var system = new SQLServerMessageQueuingSystem(standIn.ConnectionString("Failed"));
            system.GetMessageQueueInbound("Zalronia_Inbound");
            system.UpgradeSystemDataStorageSchemaOnStartUp();
            IMessageQueueInboundFailed failed = system.GetFailedInboundMessageQueue("Zalronia_Inbound", "Zalronia_Inbound_Failed");
            // The failed message carries the journal id "42" as text, and
            // DequeueForJournalledMessageQueueID matches on that id.
            var message = new MessageInboundFailed
            {
                Created = DateTime.Now,
                Label = "Zalronia_Bad",
                Body = Encoding.UTF8.GetBytes("<bad/>"),
                Id_InTheServerInboundJournalMessageTable = "42",
                ValidationError = "No vehicle"
            };

            failed.Enqueue(message);

            Assert.Equal(1, failed.GetCount());
            // Dequeue returns how many messages it removed: 0 for an id with none, 1 for "42",
            // after which the failed queue is empty.
            Assert.Equal(0, failed.DequeueForJournalledMessageQueueID("41"));
            Assert.Equal(1, failed.DequeueForJournalledMessageQueueID("42"));
            Assert.Equal(0, failed.GetCount());
        }

        [Fact]
        public void PurgeCommandEmptiesTheDeviceQueueAndJournalsTheIdsItDeleted()
        {
            string connection = standIn.ConnectionString("Purge");
            var system = new SQLServerMessageQueuingSystem(connection);
            // Both queues are built directly; the device queue's name ends in DEVICE2, the same
            // device identifier the command data names.
            var outbound = new SQLServerMessageQueue("Zalronia_Outbound_DEVICE2", connection, system);
            var commands = new SQLServerMessageQueue("Zalronia_Commands", connection, system);
            outbound.Enqueue(NewMessage("A", "<a/>"));
            outbound.Enqueue(NewMessage("B", "<b/>"));
            outbound.Enqueue(NewMessage("C", "<c/>"));
            var data = new PurgeCommandData { DeviceIdentifier = "DEVICE2", Command = "PURGE_THIS_DEVICES_OUTBOUND_QUEUE" };
            // The command wraps the data object together with its type, the commands queue and an
            // expiry a day ahead.
            var command = new ApplyMessageQueueCommand(NewMessage("Purge", ""), "Purge", "", typeof(PurgeCommandData), data, commands, DateTime.Now.AddDays(1));

            outbound.ProcessMessageQueueCommand(command);

            Assert.Equal(0, outbound.GetCount());
            // The ids of the three deleted messages, joined with comma and space, are expected
            // both in CommandParameters and in its success audit, and the commands queue holds one
            // message afterwards.
            Assert.Equal("1, 2, 3", data.CommandParameters);
            Assert.Equal("1, 2, 3", data.CommandParameters_SuccessfullyProcessedAudit);
            Assert.Equal(1, commands.GetCount());
        }

        /// <summary>
        /// Walks up from the test binaries until it finds the folder holding Zalronia.sln, reads
        /// the script at the given path below that folder, and runs it on one open connection.
        /// </summary>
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
                // GO separates batches for client tools but is not T-SQL, so the script is split
                // on lines holding only GO (Multiline makes ^ and $ match at each line) and each
                // piece is sent as its own command.
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline))
                {
                    // Empty pieces, such as the text after a trailing GO, are skipped.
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
        public void MessageDatabaseScriptHoldsWhatWelteBexJournalsAtStart()
        {
            string connection = standIn.ConnectionString("Messages");
            RunScript(connection, "Zalronia.DataBase/Schema/ZalroniaMessages.sql");

            // The messaging schema upgrade runs on the freshly scripted database before any queue
            // is used.
            Zalronia.MobileMessageServer.MessageProcessing.WS5MessagingSQLSchemaUpgrade.Run(connection);
            var system = new SQLServerMessageQueuingSystem(connection);
            IMessageQueueInbound inbound = system.GetMessageQueueInbound("Zalronia_Inbound");
            Message message = NewMessage("Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets", "<request/>");
            inbound.Enqueue(message);
            // The true passed here is read back below as ReprocessWithoutValidation.
            inbound.JournalInboundMessage(message, "request-2", "hh-2", TimeSpan.FromDays(7), "DEVICE-3", true);
            var journal = new SQLServerMessageQueue_Inbound("Zalronia_Inbound_Journal", connection, system);
            IJournalledMessageInbound journalled = journal.PeekJournalledMessageByOriginalMessageId(message.Id);

            Assert.Equal("DEVICE-3", journalled.DeviceIdentifier);
            Assert.True(journalled.ReprocessWithoutValidation);
        }

        [Fact]
        public void MainDatabaseScriptHoldsEveryTableTheDataContextMaps()
        {
            string connection = standIn.ConnectionString("Main");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");

            using (var dc = new Zalronia.DataBase.ZalroniaDataContext(connection))
            {
                // Every table the data context maps is queried for at most one row, so a table or
                // column missing from the script makes a query fail; a fresh database must give no
                // rows.
                foreach (var table in dc.Mapping.GetTables())
                {
                    var rows = dc.GetTable(table.RowType.Type).Cast<object>().Take(1).ToList();
                    Assert.Empty(rows);
                }
                // The key is written in lower case and looked up in upper case below, so the
                // lookup only succeeds if the column compares without regard to case; the Id must
                // also come back above zero.
                dc.Settings.InsertOnSubmit(new Zalronia.DataBase.Setting { Key = "appservicemessagequeconn", Value = "Data Source=127.0.0.1;Initial Catalog=ZalroniaMessages", Created = DateTime.Now });
                dc.SubmitChanges();
            }
            using (var dc = new Zalronia.DataBase.ZalroniaDataContext(connection))
            {
                var setting = dc.Settings.Single(s => s.Key == "APPSERVICEMESSAGEQUECONN");
                Assert.Equal("Data Source=127.0.0.1;Initial Catalog=ZalroniaMessages", setting.Value);
                Assert.True(setting.Id > 0);
            }
        }

        [Fact]
        public void SchedulerDatabaseScriptTakesAJobWithItsParameters()
        {
            string connection = standIn.ConnectionString("Scheduler");
            RunScript(connection, "Zalronia.DataBase/Schema/ZalroniaScheduler.sql");

            // The scheduler script is checked the same way: a job with one parameter added through
            // its association is written, then read back in a new context.
            using (var sdc = new RenbeTix.ZalroniaSchedulerDataContext(connection))
            {
                var job = new RenbeTix.Job { ReportName = "Daily tickets", Enabled = true, CreatedOn = DateTime.Now };
                job.JobParams.Add(new RenbeTix.JobParam { Key = "Depot", Value = "North" });
                sdc.Jobs.InsertOnSubmit(job);
                sdc.SubmitChanges();
            }
            using (var sdc = new RenbeTix.ZalroniaSchedulerDataContext(connection))
            {
                var job = sdc.Jobs.Single(j => j.ReportName == "Daily tickets");
                Assert.Equal("North", job.JobParams.Single().Value);
            }
        }

        [Fact]
        public void SchemaUpgradeOfAnOldOutboundJournalKeepsItsRequestIds()
        {
            string connection = standIn.ConnectionString("OldJournal");
            var system = new SQLServerMessageQueuingSystem(connection);
            system.GetMessageQueueInbound("Zalronia_Inbound");
            var outbound = (SQLServerMessageQueue_Outbound)system.GetMessageQueueOutbound("Zalronia_Outbound_DEVICE4");
            outbound.Enqueue_AndJournalMessage(NewMessage("Tickets", "<tickets/>"), TimeSpan.FromDays(1));
            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            using (var cmd = cn.CreateCommand())
            {
                cn.Open();
                // The outbound journal gets a MessageUID column and a request id before the
                // upgrade, and that request id must survive the upgrade.
                cmd.CommandText = "ALTER TABLE [Zalronia_Outbound_DEVICE4_Journal] ADD MessageUID varchar(128) NULL";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "UPDATE [Zalronia_Outbound_DEVICE4_Journal] SET DestinationMQBridgeRequest = 'request-4'";
                cmd.ExecuteNonQuery();

                DatabaseUpgradeHelper.Run(connection);

                cmd.CommandText = "SELECT DestinationMQBridgeRequest FROM [Zalronia_Outbound_DEVICE4_Journal]";
                Assert.Equal("request-4", cmd.ExecuteScalar());
            }
        }

        [Fact]
        public void SchemaUpgradeRunsAgainOnAnUpgradedDatabase()
        {
            string connection = standIn.ConnectionString("Upgrade");
            var system = new SQLServerMessageQueuingSystem(connection);
            system.GetMessageQueueInbound("Zalronia_Inbound");

            // Each upgrade runs twice to show that running it again on an already upgraded
            // database does not fail.
            DatabaseUpgradeHelper.Run(connection);
            DatabaseUpgradeHelper.Run(connection);
            Zalronia.MobileMessageServer.MessageProcessing.WS5MessagingSQLSchemaUpgrade.Run(connection);
            Zalronia.MobileMessageServer.MessageProcessing.WS5MessagingSQLSchemaUpgrade.Run(connection);

            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            using (var cmd = cn.CreateCommand())
            {
                // Counts how many of the five named columns the inbound journal has after the
                // repeated upgrades; all five must be present.
                cmd.CommandText = "SELECT COUNT(*) FROM sys.columns WHERE Object_ID = Object_ID('Zalronia_Inbound_Journal') AND Name IN ('DeviceIdentifier', 'OutcomeDescription', 'ReprocessWithoutValidation', 'VehicleScheduleId', 'TicketNumber')";
                cn.Open();
                Assert.Equal(5, (int)cmd.ExecuteScalar());
            }
        }
    }
}
