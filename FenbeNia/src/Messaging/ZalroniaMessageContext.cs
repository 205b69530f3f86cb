using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.IO;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.MSMQ;
using Zalronia.DataBase;

namespace FenbeNia.Messaging
{
    /// <summary>
    /// Context of the message queue database. Queue work is handed to the queuing system of
    /// Welrobex.Messaging.Common: SQL Server tables, or MSMQ where the MQBridge configuration
    /// beside the program says so.
    /// </summary>
    public partial class ZalroniaMessageContext : DataContext
    {
        private static MappingSource mappingSource = new AttributeMappingSource();

        /// <summary>
        /// Command timeout, in seconds, given to every context built after it is set.
        /// </summary>
        public static int? NewDefaultCommandTimeout { get; set; }

        private IMessageQueuingSystem _MessageQueuingSystem;

        public ZalroniaMessageContext(string connection) : base(connection, mappingSource)
        {
            MessageQueueDatabaseConnectionString = connection;
            JournalMessageExpiry = TimeSpan.FromDays(7);
            if (NewDefaultCommandTimeout.HasValue)
            {
                CommandTimeout = NewDefaultCommandTimeout.Value;
            }
        }

        public string MessageQueueDatabaseConnectionString { get; private set; }

        /// <summary>
        /// How long a journalled outbound message is kept.
        /// </summary>
        public TimeSpan JournalMessageExpiry { get; set; }

        public IMessageQueuingSystem GetMessageQueueingSystem()
        {
            if (_MessageQueuingSystem == null)
            {
                MessagingConfiguration configuration = null;
                string configFile = Path.Combine(MessageQueingSystemHelper.AssemblyDirectory, MessagingConfiguration.MQBridgeConfig_FILENAME.TrimStart('\\'));
                if (File.Exists(configFile))
                {
                    configuration = MessagingConfiguration.Load(configFile, log4net.LogManager.GetLogger("ZalroniaMessageContext"));
                }

                if (configuration != null && configuration.OperatingMode == Queue.OperatingModes.MSMQ)
                {
                    _MessageQueuingSystem = new MsmqMessageQueuingSystem(configuration);
                }
                else
                {
                    ZalroniaMessageQueuingSystem sqlSystem = ZalroniaMessageQueuingSystem.GetInstance(MessageQueueDatabaseConnectionString);
                    // The shared instance keeps the first connection string; a context on another
                    // queue database gets its own system.
                    if (sqlSystem.connectionString != MessageQueueDatabaseConnectionString)
                    {
                        sqlSystem = new ZalroniaMessageQueuingSystem(MessageQueueDatabaseConnectionString);
                    }
                    _MessageQueuingSystem = sqlSystem;
                }
            }
            return _MessageQueuingSystem;
        }

        public IMessageQueue GetMessageQueue(string name)
        {
            return GetMessageQueueingSystem().GetMessageQueueByConfiguredName(name);
        }

        /// <summary>
        /// Serialises the message and puts it on the outbound queue of each device, journalled
        /// where the queue keeps a journal. The label is the message's class name unless given.
        /// </summary>
        public void SendMessageOutbound(object message, string label, ZalroniaDataContext dc, ZalroniaMessageContext mc, params string[] DeviceIdentifiers)
        {
            if (message == null || DeviceIdentifiers == null)
            {
                return;
            }

            foreach (string deviceIdentifier in DeviceIdentifiers)
            {
                if (string.IsNullOrWhiteSpace(deviceIdentifier))
                {
                    continue;
                }

                Message outboundMessage = new Message(label ?? message.GetType().Name, null);
                Welrobex.Messaging.Common.MessageHelper.WriteObjectToMessage(message, ref outboundMessage);
                outboundMessage.Length = outboundMessage.Body.Length;

                IMessageQueue queue = mc.GetMessageQueue(deviceIdentifier);
                if (queue.IMessageQueueOutbound != null && !queue.NoJournalling)
                {
                    queue.IMessageQueueOutbound.Enqueue_AndJournalMessage(outboundMessage, mc.JournalMessageExpiry);
                }
                else
                {
                    queue.Enqueue(outboundMessage);
                }
            }
        }
    }
}
