using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Messaging;
using System.Xml;
using Welrobex.Messaging.Common;
using log4net;


namespace Welrobex.Messaging.Common
{
    /// <summary>
    /// Configuration for SQL-backed queues, exposing the base dictionaries.
    /// </summary>
    public class SqlMQConfiguration : MessagingConfiguration
    {
        
        #region Public Properties

        /// <summary>
        /// Takes the connection string from the first queue, so at least one queue must be
        /// configured and it must be a SqlServerQueue.
        /// </summary>
        public string ConnectionString { get { return ((SqlServerQueue)Queues.ElementAt(0).Value).ConnectionString; } }

        public Dictionary<string, Client> Clients
        {
            get
            {
                return _Clients;
            }
        }

        public Dictionary<string, Queue> QueueTemplates
        {
            get
            {
                return _QueueTemplates;
            }
        }

        public Dictionary<string, Queue> Queues
        {
            get
            {
                return _Queues;
            }
        }

        public Welrobex.Messaging.Common.MessagingConfiguration MessagingConfiguration
        {
            get { return this; }
        }

        #endregion Public

        #region Construction

        public SqlMQConfiguration(Setting theseSettings, Dictionary<string, Client> theseClients, Dictionary<string, Queue> theseQueueTemplates, Dictionary<string, Queue> theseQueues, List<DistributionRule> theseDistributionRules, string ConfigFileName, ILog thelog)
            : base(theseSettings, theseClients, theseQueueTemplates, theseQueues, theseDistributionRules, ConfigFileName, thelog)
        {}

        public SqlMQConfiguration() {}
        #endregion Construction

        #region Bounce / Queue Leveraged Methods

        /// <summary>
        /// So here when this operational mode is set.
        /// 
        /// So here, because it is an SQL based queue associated with a remote client mechanism.
        /// Confmgr should leverage this. and spun up th associated sql / queues
        /// 
        /// </summary>
        public override Queue.OperatingModes OperatingMode
        {
            get { return Queue.OperatingModes.SQL; }
        }

        #endregion Bounce / Queue Leveraged Methods

        #region Create SQL QueueFrom Configuration

        /// <summary>
        /// The node must carry name, tableName and connectionString attributes, or an exception is
        /// thrown.
        /// </summary>
        public Queue CreateQueueFromXmlNode(XmlNode node)
        {
            SqlServerQueue thisQueue = new SqlServerQueue();
            thisQueue.Name = node.Attributes["name"].Value;
            thisQueue.TableName = node.Attributes["tableName"].Value;
            thisQueue.ConnectionString = node.Attributes["connectionString"].Value;
            return thisQueue;
        }

        /// <summary>
        /// While this is similar to the MS Queue implementations CreateConfiguredQueues
        ///     This is here so that it can be left blank. The top level implementation does not work 
        ///     The SQL reliant top level implementation c/r/u/d's the SQL at too high a level.
        /// </summary>
        /// Nothing more is required
        public void CreateConfiguredQueues()
        {
        }
        #endregion Create SQL QueueFrom Configuration

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        protected override void Dispose(bool disposing)
        {
            // Guard makes repeated Dispose calls harmless.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Clears the shared dictionaries, so anyone still holding them sees them
                    // empty.
                    Clients.Clear();
                    QueueTemplates.Clear();
                    Queues.Clear();
                    // Clean up
                }
                disposedValue = true;
            }
        }

        public override void Dispose()
        {
            this.Dispose(true);
        }
        #endregion IDisposable Support
    }

}//namespace Welrobex.Messaging.Common
