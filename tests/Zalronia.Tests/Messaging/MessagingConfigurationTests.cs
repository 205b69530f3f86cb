/*
 * Checks that MessagingConfiguration.Load builds the right configuration type from an MQBridge
 * config file. The constructor makes a temporary folder for each test instance, and Dispose
 * removes it. Each test calls WriteConfig, which writes a fixed file around the queue elements it
 * is given. Only the Queues section changes between tests. The expected results are: all SQL
 * Server queues give a SqlMQConfiguration that carries the file's settings, clients, templates and
 * rules; all MSMQ queues give an MsmqConfiguration; mixed queue kinds or a missing file give null.
 */
using System;
using System.IO;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.MSMQ;
using Xunit;

namespace Zalronia.Tests.Messaging
{
    public class MessagingConfigurationTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens. xUnit builds a new class instance
        /// for every test, so each test gets its own folder and tests never overwrite one another's
        /// MQBridge.config.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "mqbridge-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Load takes a logger. This one is static, so every test passes the same instance.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("MessagingConfigurationTests");

        public MessagingConfigurationTests()
        {
            Directory.CreateDirectory(directory);
        }

        public void Dispose()
        {
            // The true flag deletes the written config file together with the folder. Without it,
            // Directory.Delete throws on a folder that is not empty.
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// The queues text is pasted verbatim between the Queues tags, and the method returns the
        /// full path of the file. The fixed part also holds a WorkerThreadCount that is not a
        /// number and a second client whose id differs from the first only in case, so the tests
        /// show how Load treats both.
        /// </summary>
        private string WriteConfig(string queues)
        {
            string fileName = Path.Combine(directory, "MQBridge.config");
            // Inside this verbatim string, each doubled quote is written out as one quote
            // character in the XML.
            File.WriteAllText(fileName,
@"<MQBridge>
  <Settings>
    <add key=""MaxBatchSize"" value=""2048"" />
    <add key=""MaxBatchLength"" value=""25"" />
    <add key=""DefaultInboundQueueName"" value=""Zalronia_Inbound"" />
    <add key=""SwitchOffAllJournallingSupport"" value=""yes"" />
    <add key=""WorkerThreadCount"" value=""not a number"" />
  </Settings>
  <Clients>
    <Client id=""VAN12"" Name=""Van 12"" clientGroup=""Vans"" />
    <Client id=""van12"" Name=""Duplicate"" />
  </Clients>
  <QueueTemplates>
    <SqlServerQueue name=""[ClientId]_Journal"" tableName=""[ClientId]_Journal"" connectionString=""Data Source=localhost"" />
    <SqlServerQueue name=""[ClientId]_Outbound"" tableName=""[ClientId]_Outbound"" connectionString=""Data Source=localhost"" />
  </QueueTemplates>
  <Queues>" + queues + @"</Queues>
  <DistributionRules>
    <DistributionRule sendToQueue=""FleetStatistics"" labelContains=""WS_FleetStats"" processOtherRules=""true"" />
    <DistributionRule sendToQueue=""Zalronia_Inbound"" />
  </DistributionRules>
</MQBridge>");
            return fileName;
        }

        [Fact]
        public void SqlServerQueuesGiveASqlConfigurationWithTheFileSettings()
        {
            // The queue element's connectionString is expected to become the configuration's own
            // ConnectionString.
            string fileName = WriteConfig(@"<SqlServerQueue name=""Zalronia_Inbound"" tableName=""Zalronia_Inbound"" connectionString=""Data Source=localhost;Initial Catalog=ZalroniaMessages"" />");

            var configuration = MessagingConfiguration.Load(fileName, Log);

            var sql = Assert.IsType<SqlMQConfiguration>(configuration);
            Assert.Equal(Queue.OperatingModes.SQL, sql.OperatingMode);
            Assert.Equal("Data Source=localhost;Initial Catalog=ZalroniaMessages", sql.ConnectionString);
            Assert.Equal(fileName, sql.ConfigFileName);
            Assert.Equal(2048, sql.Settings.MaxBatchSize);
            Assert.Equal(25, sql.Settings.MaxBatchLength);
            Assert.Equal("Zalronia_Inbound", sql.Settings.DefaultInboundQueueName);
            Assert.True(sql.Settings.SwitchOffAllJournallingSupport);
            // Two Client elements are written, VAN12 and van12, but only one client is expected.
            // The one kept is the first ("Van 12"), not "Duplicate".
            Assert.Equal("Van 12", Assert.Single(sql.Clients.Values).Name);
            // The lowercase key "van12" finds the client written as "VAN12", so client ids are
            // expected to match without regard to case.
            Assert.Equal("Vans", sql.Clients["van12"].ClientGroup);
            // With journalling off the journal template is dropped.
            Assert.Equal(new[] { "[ClientId]_Outbound" }, sql.QueueTemplates.Keys);
            Assert.Equal(2, sql.DistributionRules.Count);
            // The rules are expected in file order: the first carries processOtherRules="true",
            // and the second is the catch-all that sends to Zalronia_Inbound.
            Assert.True(sql.DistributionRules[0].ProcessOtherRules);
            Assert.Equal("Zalronia_Inbound", sql.DistributionRules[1].SendToQueue);

            // The template's tableName "[ClientId]_Outbound" has the placeholder replaced by
            // "VAN12", giving "VAN12_Outbound".
            Queue clientQueue = sql.PopulatePlaceholderInTemplate(sql.QueueTemplates["[ClientId]_Outbound"], "[ClientId]", "VAN12");
            Assert.Equal("VAN12_Outbound", ((SqlServerQueue)clientQueue).TableName);
        }

        [Fact]
        public void MsmqQueuesGiveAnMsmqConfiguration()
        {
            string fileName = WriteConfig(@"<MsmqQueue name=""Zalronia_Inbound"" path="".\private$\Zalronia_Inbound"" />");

            var configuration = MessagingConfiguration.Load(fileName, Log);

            var msmq = Assert.IsType<MsmqConfiguration>(configuration);
            Assert.Equal(Queue.OperatingModes.MSMQ, msmq.OperatingMode);
            // The file gives the path as ".\private$\Zalronia_Inbound", but the expected path is
            // all lowercase. The dictionary key, however, keeps its original case.
            Assert.Equal(@".\private$\zalronia_inbound", ((MsmqQueue)msmq._Queues["Zalronia_Inbound"]).Path);
        }

        [Fact]
        public void MixedQueuesOrAMissingFileGiveNoConfiguration()
        {
            string fileName = WriteConfig(
                @"<MsmqQueue name=""A"" path="".\private$\a"" /><SqlServerQueue name=""B"" tableName=""B"" connectionString=""Data Source=localhost"" />");

            // One MsmqQueue and one SqlServerQueue in the same file produce no configuration at
            // all, rather than one of the two kinds.
            Assert.Null(MessagingConfiguration.Load(fileName, Log));
            // This overload takes the folder and the file name separately. A file that does not
            // exist yields null rather than an exception.
            Assert.Null(MessagingConfiguration.Load(directory, "NoSuch.config", Log));
        }
    }
}
