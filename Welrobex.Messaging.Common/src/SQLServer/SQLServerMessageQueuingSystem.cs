/*
 * Serves SQL Server tables as message queues: any table with a varbinary Body column counts as a
 * queue, and queue objects are built over those tables using this instance's connection string.
 * GetMessageQueueByConfiguredName asks MessageHelper for a queue type by name, builds the matching
 * inbound, outbound, failed-inbound or plain queue, and then sets its NoJournalling flag. The
 * configuration lives in a static field that a constructor must fill first, because
 * QueueingOperatingMode, GetMessageQueueByConfiguredName, RemoveAMessageQueueFromTheCache and
 * Dispose read it without a null check. The IISYSMQBridgeAPI members pass through to the
 * installed-service helper and the unauthorised-client list manager that each constructor builds.
 */
using Welrobex.Messaging.Common.API_MessageQueingSystem;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Messaging;

namespace Welrobex.Messaging.Common.SQLServer
{
    /// <summary>
    /// SQL Server implementation of the queuing system. The configuration and the last constructed
    /// instance are static, so they are shared by every instance in the process.
    /// </summary>
    public class SQLServerMessageQueuingSystem : IMessageQueuingSystem, IISYSMQBridgeAPI, IDisposable
    {
                                /// <summary>
                                /// Each database method opens its own SqlConnection with this
                                /// string and closes it through using. Only CheckQueueExists tests
                                /// it for blank before connecting.
                                /// </summary>
                                public string connectionString { get; set; }

                                /// <summary>
                                /// Built in both constructors from _ThisServiceHelper. It backs the
                                /// unauthorised-device members of IISYSMQBridgeAPI.
                                /// </summary>
                                protected UnauthorisedClientListManager _UnauthorisedClientListManager;
                                /// <summary>
                                /// Both constructors assign a new helper, built with the same
                                /// arguments, after this initializer has run.
                                /// </summary>
                                protected InstalledMQBridgeServiceHelper _ThisServiceHelper = new InstalledMQBridgeServiceHelper(MessageQueingSystemHelper.MessageQueuingSystemEXEName
                                                                                                                                              , MessageQueingSystemHelper.AssemblyDirectory, false);
                                              //Name of process (exe), assemblyDirectory (where to find), turnOffInstallation
                                private static SqlMQConfiguration _SqlMQConfiguration = null;

                                /// <summary>
                                /// Static and read-only, so it stays null until a constructor
                                /// assigns it.
                                /// </summary>
                                public static SqlMQConfiguration SqlMQConfiguration
                                {
                                    get
                                    {
                                        return _SqlMQConfiguration;
                                    }
                                }

                                 #region IDisposable addition
                                      /// <summary>
                                      /// The flag is kept per instance while the configuration is
                                      /// shared, so the first Dispose of each instance disposes
                                      /// that same shared object.
                                      /// </summary>
                                      private bool disposedValue = false;

                                      protected virtual void Dispose(bool disposing)
                                      {
                                          if (!disposedValue)
                                          {
                                            if (disposing)
                                              {
                                                // Disposes the static configuration, which affects
                                                // every instance that shares it.
                                                _SqlMQConfiguration.Dispose();
                                              }

                                            
                                          }
                                        // Set even when disposing is false, so a later
                                        // Dispose(true) on the same instance does nothing.
                                        disposedValue = true;

                                      }

                                      public virtual void Dispose()
                                      {
                                          Dispose(true);
                                      }
                                 #endregion




        private static SQLServerMessageQueuingSystem _Instance = null;

        /// <summary>
        /// Lazy singleton without locking. After the first call the connectionString argument is
        /// ignored, and any constructor call replaces _Instance.
        /// </summary>
        public static SQLServerMessageQueuingSystem GetInstance(string connectionString)
        {
            if (_Instance == null)
            {
                _Instance = new SQLServerMessageQueuingSystem(connectionString);
            }
            return _Instance;
        }

        /// <summary>
        /// The cast throws InvalidCastException for a configuration of another type. A null
        /// argument passes the cast and leaves the static configuration null.
        /// </summary>
        public SQLServerMessageQueuingSystem(MessagingConfiguration messagingConfiguration, string connectionString)
        {
            this.connectionString = connectionString;
            _Instance = this;
            // Overwrites the static configuration for the whole process. The other constructor
            // only creates a default when none is set yet.
            _SqlMQConfiguration = (SqlMQConfiguration)messagingConfiguration;
            _ThisServiceHelper = new InstalledMQBridgeServiceHelper(MessageQueingSystemHelper.MessageQueuingSystemEXEName
                                                                                             , MessageQueingSystemHelper.AssemblyDirectory, false);
            // Must follow the helper assignment above, because the manager is built from that
            // helper.
            _UnauthorisedClientListManager = new UnauthorisedClientListManager(_ThisServiceHelper);
        }


        public SQLServerMessageQueuingSystem(string connectionString)
        {                                                        
            this.connectionString = connectionString;
            _Instance = this;              
            // A configuration already set, by either constructor, is kept, and this instance
            // shares it.
            if (_SqlMQConfiguration == null)
            {
                _SqlMQConfiguration = new SqlMQConfiguration();
            }
            _ThisServiceHelper = new InstalledMQBridgeServiceHelper(MessageQueingSystemHelper.MessageQueuingSystemEXEName
                                                                                             , MessageQueingSystemHelper.AssemblyDirectory, false);
            _UnauthorisedClientListManager = new UnauthorisedClientListManager(_ThisServiceHelper);
        }



        public Queue.OperatingModes QueueingOperatingMode
        {
            get
            {
                // Reads the static configuration, so the mode is that of the most recently
                // assigned configuration, not one tied to this instance.
                return SQLServerMessageQueuingSystem.SqlMQConfiguration.OperatingMode;
            }
        }

        public MessagingConfiguration MessagingConfiguration
        {
            get
            {
                return SQLServerMessageQueuingSystem.SqlMQConfiguration;
            }
            // Stores value.SqlMQConfiguration, not value itself. A null value throws
            // NullReferenceException.
            protected set
            {
                _SqlMQConfiguration = value.SqlMQConfiguration;
            }
        }

        /// <summary>
        /// Names are returned sorted; the list version keeps the database order.
        /// </summary>
        public string[] GetMessageQueueNames()
        {
            // A string orderby uses the default comparer, which is culture-sensitive.
            return (from m in this.GetMessageQueueNameList() orderby m select m).ToArray();
        }

        /// <summary>
        /// Any table that has a varbinary Body column is treated as a queue, and that includes
        /// journal and failed tables.
        /// </summary>
        public List<string> GetMessageQueueNameList()
        {
            List<string> mql = new List<string>();

            using (SqlConnection conn = new SqlConnection(this.connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    // Each table has at most one Body column, so DISTINCT only merges a table name
                    // that exists in more than one schema. The schema itself is not returned.
                    cmd.CommandText = "SELECT " +
                                      "DISTINCT TABLE_NAME " +
                                      "FROM information_schema.columns " +
                                      "WHERE COLUMN_NAME = 'Body' " +
                                      "AND DATA_TYPE = 'varbinary'";

                    conn.Open();

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            mql.Add(dr["TABLE_NAME"].ToString());
                        }
                    }
                }
            }

            return mql;
        }

        /// <summary>
        /// Returns false when there is no connection string and does not throw. It uses the same
        /// Body column test as the name listing.
        /// </summary>
        public bool CheckQueueExists(string name)
        {
            if (!string.IsNullOrWhiteSpace(this.connectionString))
            {
                using (SqlConnection conn = new SqlConnection(this.connectionString))
                {
                    using (SqlCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "SELECT " +
                                          "COUNT(*) " +
                                          "FROM information_schema.columns " +
                                          "WHERE " +
                                          "TABLE_NAME = @Name AND " +
                                          "COLUMN_NAME = 'Body' " +
                                          "AND DATA_TYPE = 'varbinary'";

                        cmd.Parameters.AddWithValue("@Name", name);
                        conn.Open();

                        // COUNT(*) yields an int, so the cast holds. A name found in two schemas
                        // gives 2, which is still true.
                        int count = (int)cmd.ExecuteScalar();
                        return (count > 0);
                    }
                }
            }
            return false;
        }

        public IMessageQueue GetMessageQueueByConfiguredName(string queueName)
        {
            IMessageQueue imq = null;

            // When the global switch is on, the queue is still built by its type, but journalling
            // is forced off at the end, whatever the case below set.
            bool switchOffAllJournallingSupport = SQLServerMessageQueuingSystem.SqlMQConfiguration.MessagingConfiguration.Settings.SwitchOffAllJournallingSupport;
            // The switch value is passed to MessageHelper as well, so it can affect which type
            // comes back before the override below.
            MessageQueueTypes mqt = MessageHelper.
                                    GetMessageQueueType(queueName, 
                                                        switchOffAllJournallingSupport,
                                                        this);
            // For example, with the switch on, an InboundJournalled name still gets a
            // SQLServerMessageQueue_Inbound, but it ends with NoJournalling true.
            switch (mqt)
            {
                case MessageQueueTypes.InboundJournalled:
                    imq = this.GetMessageQueueInbound(queueName);
                    imq.NoJournalling = false;
                    break;
                case MessageQueueTypes.InboundNotJournalled:
                    imq = this.GetMessageQueueInbound(queueName);
                    imq.NoJournalling = true;
                    break;
                case MessageQueueTypes.OutboundJournaled:
                    // The outbound constructor already sets NoJournalling false and the
                    // OutboundJournaled type, so this assignment matches its default.
                    imq = this.GetMessageQueueOutbound(queueName);
                    imq.NoJournalling = false;
                    break;
                case MessageQueueTypes.InboundFailed:
                    // Both objects use the same queueName. The inbound queue is passed as the one
                    // that had failures, unlike GetFailedInboundMessageQueue, which takes two
                    // separate names.
                    SQLServerMessageQueue_Inbound journalQueueWithFailures = new SQLServerMessageQueue_Inbound(queueName, this.connectionString, this);
                    imq = new SQLServerMessageQueue_InboundFailed(
                                                                  queueName,
                                                                  this.connectionString,
                                                                  this,
                                                                  journalQueueWithFailures
                                                                 );
                    // Failed inbound queues keep journalling on unless the global switch overrides
                    // it.
                    imq.NoJournalling = false;  //<< Make a failed inbound message safe
                    break;
                case MessageQueueTypes.UnknownJournallingOff:
                case MessageQueueTypes.OutboundNotJournaled:
                default:
                    // A plain SQLServerMessageQueue is built without the system reference. An
                    // OutboundNotJournaled name therefore gets no IMessageQueueOutbound journal
                    // methods.
                    imq = new SQLServerMessageQueue(queueName, this.connectionString);
                    imq.NoJournalling = true;
                    break;
            }

            if (switchOffAllJournallingSupport)
            {
                imq.NoJournalling = true;
            }

            return imq;
        }

        public void DeleteMessageQueue(string name)
        {
            using (SqlConnection conn = new SqlConnection(this.connectionString))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    // Doubling ']' keeps the name inside the brackets, and doubling the quote
                    // keeps it inside the OBJECT_ID string literal. A null name becomes an empty
                    // name.
                    string quotedName = (name ?? "").Replace("]", "]]");
                    // Only a user table ('U') of that name is dropped. A missing table is not an
                    // error, and other object kinds with the name are left alone.
                    cmd.CommandText = String.Format("IF OBJECT_ID('[{0}]', 'U') IS NOT NULL DROP TABLE [{1}]", quotedName.Replace("'", "''"), quotedName);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public virtual void UpgradeSystemDataStorageSchemaOnStartUp()
        {
            // Virtual, so a subclass can replace how the schema is upgraded at start-up.
            DatabaseUpgradeHelper.Run(this.connectionString);
        }

        public IMessageQueueInbound GetMessageQueueInbound(string name)
        {
            // Each call builds a new queue object. Nothing is cached here.
            return new SQLServerMessageQueue_Inbound(name, this.connectionString, this);
        }

        public IMessageQueueOutbound GetMessageQueueOutbound(string name)
        {
            // The new object starts with journalling on. Only GetMessageQueueByConfiguredName
            // changes that after construction.
            return new SQLServerMessageQueue_Outbound(name, this.connectionString, this);
        }

        /// <summary>
        /// Any failure is swallowed, so callers cannot tell whether the cached entry was removed.
        /// </summary>
        public void RemoveAMessageQueueFromTheCache(IMessageQueue aQueueToRemove)
        {
            try
            {
                // The cache is keyed by the queue's Name. The warning below is logged only when
                // Remove returns without throwing.
                _SqlMQConfiguration.Clients.Remove(aQueueToRemove.Name);

                // Logs to the "MQBridgeServer" logger, whichever queue was removed.
                ILog logger = log4net.LogManager.GetLogger("MQBridgeServer");
                logger.WarnFormat("ClientId SQL Outbound Queue {0} cached record has been deleted.", aQueueToRemove.Name);
            }
            catch { }
        }

        #region IISYSMQBridgeAPI
        /// <summary>
        /// These members are explicit interface implementations, so they can only be reached
        /// through an IISYSMQBridgeAPI reference, not through this class's type.
        /// </summary>
        string IISYSMQBridgeAPI.WindowsService_DisplayName
        {
            get
            {
                return _ThisServiceHelper.WindowsService_DisplayName;
            }           
        }

        List<Welrobex.Messaging.Common.API_MessageQueingSystem.IISYSUnauthorisedDevice> IISYSMQBridgeAPI.ListOfUnauthorisedDevices
        {
            get 
            {                                                       
                // Returns the manager's list view as the manager holds it. It is neither copied
                // nor filtered here.
                return _UnauthorisedClientListManager.API_MessageQueingSystem_IISYSUnauthorisedDeviceListView;
            }
        }

        string IISYSMQBridgeAPI.InstalledFullPath
        {
            get
            {
                return _ThisServiceHelper.InstalledFullPath;
            }
        }

        void IISYSMQBridgeAPI.DeleteUnauthorisedDeviceListing()
        {
            // Only sets the manager's delete flag. This method removes nothing itself.
            this._UnauthorisedClientListManager.FlagForDeleteUnauthorisedClientListing();
        }
        #endregion

        public IMessageQueueInboundFailed GetFailedInboundMessageQueue(string QueueNameThatHadFailures, string FailedQueueName)
        {
            // The original queue and the failed queue have separate names here, whereas the
            // InboundFailed case above uses one name for both.
            IMessageQueueInbound imq = this.GetMessageQueueInbound(QueueNameThatHadFailures);
            var returnValue = new SQLServerMessageQueue_InboundFailed(FailedQueueName,
                                                                      this.connectionString,
                                                                      this,
                                                                      imq);
            return returnValue;
        }

    }
}
