/*
 * Implements the queuing system on MSMQ and also serves as the MQ bridge API. The constructor
 * builds a service helper, hands that helper to the unauthorised client list manager, and applies
 * the connection cache setting from the MSMQ configuration. The queue methods turn a configured
 * name into a path with MsmqHelper.GetQueuePath, check MessageQueue.Exists, and wrap a newly
 * opened MessageQueue in the matching inbound, outbound, failed or plain wrapper. The bridge API
 * members are implemented explicitly and delegate to the service helper and the list manager.
 * Dispose releases the MSMQ configuration.
 */
namespace Welrobex.Messaging.Common.MSMQ
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Management;
    using System.Messaging;
    using Welrobex.Messaging.Common;
    using log4net;
    using Welrobex.Messaging.Common.API_MessageQueingSystem;

    /// <summary>
    /// MSMQ implementation of the message queuing system
    /// </summary>
    public partial class MsmqMessageQueuingSystem : IMessageQueuingSystem, Welrobex.Messaging.Common.API_MessageQueingSystem.IISYSMQBridgeAPI, IDisposable
    {
        #region Class fields

        /// <summary>
        /// Source of the operating mode, the settings and the logger. MessagingConfiguration
        /// returns it cast, and Dispose releases it.
        /// </summary>
        protected MsmqConfiguration                 _MsmqConfiguration;
        /// <summary>
        /// Built from _ThisServiceHelper, so it can only be created after that helper exists. It
        /// backs the unauthorised device list and the delete request of the bridge API.
        /// </summary>
        protected UnauthorisedClientListManager     _UnauthorisedClientListManager;

        #endregion Class fields

        /// <summary>
        /// Shared with _UnauthorisedClientListManager and read by the explicit display name and
        /// install path members.
        /// </summary>
        protected InstalledMQBridgeServiceHelper _ThisServiceHelper;
        #region 
        /// <summary>
        /// Initializes a new instance of the MsmqMessageQueuingSystem class.
        /// </summary>
        /// <param name="messagingConfiguration"></param>
        public MsmqMessageQueuingSystem(MessagingConfiguration messagingConfiguration)
        {
            // Created first because the next line passes it to the list manager.
            _ThisServiceHelper = new InstalledMQBridgeServiceHelper(MessageQueingSystemHelper.MessageQueuingSystemEXEName, MessageQueingSystemHelper.AssemblyDirectory, false);
            _UnauthorisedClientListManager = new UnauthorisedClientListManager(_ThisServiceHelper);

            // messagingConfiguration and its MsmqConfiguration must be non-null, since the next
            // lines dereference both. When Settings is null, connection caching is switched on.
            _MsmqConfiguration = messagingConfiguration.MsmqConfiguration;

            // For the MSMQ subsystem, always apply the configured connection cache setting
            if (_MsmqConfiguration.Settings == null)
                MessageQueue.EnableConnectionCache = true;
            else
                MessageQueue.EnableConnectionCache = _MsmqConfiguration.Settings.MSMQ_EnableConnectionCache;;

            // EnableConnectionCache is a static setting of System.Messaging, so the logged value
            // applies to the whole process, and the most recently constructed instance decides it.
            _MsmqConfiguration.log.Info(string.Format("MsmqMessageQueuingSystem() Connection Cache {0}", (MessageQueue.EnableConnectionCache ? "Enabled" : "Disabled")));
        }
        #endregion
        #region Class methods

        #region Initialization

        /// <summary>
        /// Read from the configuration on every access, so no copy of the mode is kept here.
        /// </summary>
        public Queue.OperatingModes QueueingOperatingMode
        {
            get
            {
                return _MsmqConfiguration.OperatingMode;
            }
        }


        public MessagingConfiguration MessagingConfiguration
        {
            get
            {
                // The cast only succeeds because _MsmqConfiguration is accepted as a
                // MessagingConfiguration.
                return (MessagingConfiguration)this._MsmqConfiguration;
            }
        }

      #endregion #region Initialization


        #region Queue Creation and checks

        // Create a message queue from a queue configuration object
        public MessageQueue CreateQueueFromAConfigurationObjectIfNotExists(Queue QueueConfig)
        {
            // A Queue that is not an MsmqQueue throws InvalidCastException here, outside the try
            // blocks. A null Queue skips all the work and returns null.
            MsmqQueue    currentMsmqQueueConfig = (MsmqQueue)QueueConfig;
            MessageQueue newMQ = null;

            if (currentMsmqQueueConfig != null)
            {
                try
                {
                    // Only a queue that already exists has its Label set to the configured Name; a
                    // newly created queue keeps the defaults from MessageQueue.Create.
                    if (!MessageQueue.Exists(currentMsmqQueueConfig.Path))
                    {
                        newMQ = MessageQueue.Create(currentMsmqQueueConfig.Path);
                    }
                    else
                    {
                        newMQ = new System.Messaging.MessageQueue(currentMsmqQueueConfig.Path);
                        newMQ.Label = currentMsmqQueueConfig.Name;
                    }

                    try
                    {
                        // Gives Everyone read and write access and gives Administrator full
                        // control. If either call throws, a warning is logged and null is returned
                        // even though the queue may already exist, so null does not prove the
                        // queue is absent.
                        newMQ.SetPermissions("Everyone", MessageQueueAccessRights.GenericRead | MessageQueueAccessRights.GenericWrite, AccessControlEntryType.Set);
                        newMQ.SetPermissions("Administrator", MessageQueueAccessRights.FullControl);           
                    }
                    catch (Exception ex)
                    {
                        _MsmqConfiguration.log.Warn("Unable to create message queue " + currentMsmqQueueConfig.Path.ToLower(), ex);
                        newMQ = null;
                    }
                }
                catch (Exception ex)
                {
                    // Checks the message of a failure in the exists, create or open step. A
                    // message starting with "Timeout" keeps whatever newMQ holds, so a timeout
                    // while setting Label on an existing queue still returns that queue. Any other
                    // message returns null, and a null message also leaves newMQ unchanged.
                    if (ex.Message != null && !ex.Message.StartsWith("Timeout"))
                        newMQ = null;
                }
            }

            return newMQ;
        }

        public bool CheckQueueExists(string name)
        {
            // The caller passes a configured name, and the helper turns it into the path that MSMQ
            // checks.
            string _Name = MsmqHelper.GetQueuePath(name);

            bool result = false;
            try
            {
                result = MessageQueue.Exists(_Name);
            }
            catch (Exception ex)
            {
                // Wraps any MSMQ failure in a message that names the path, and keeps the original
                // exception as the inner exception.
                throw new Exception(string.Format("CheckQueueExists for '{0}' failed: {1}", _Name, ex.Message), ex);
            }
            return result;
        }

        public void DeleteMessageQueue(string name)
        {
            string _Name = MsmqHelper.GetQueuePath(name);

            // Deleting a missing queue does nothing. A failure in the existence check reaches the
            // caller as the wrapped exception from CheckQueueExists.
            if (CheckQueueExists(_Name))
            {
                try
                {
                    MessageQueue.Delete(_Name);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("DeleteMessageQueue for '{0}' failed: {1}", _Name, ex.Message), ex);
                }
            }
        }


        // Get an existing queue for a name
        public IMessageQueue GetMessageQueueByConfiguredName(string name)
        {
            string _Name = MsmqHelper.GetQueuePath(name);

            IMessageQueue result = null;

            // An exception from Exists is not wrapped here, unlike in CheckQueueExists. A missing
            // queue gives null rather than an exception.
            if (!MessageQueue.Exists(_Name))
            {
                result = null;
            }
            else
            {
                MessageQueue mq = new MessageQueue(_Name);
                // Each call builds a new MessageQueue and a new wrapper, so the caller owns the
                // returned queue and disposes it.
                result = new MsmqMessageQueue(mq, this);
            }
            return result;
        }

        // Get an existing queue for a name
        public IMessageQueueInbound GetMessageQueueInbound(string name)
        {
            // Follows the same pattern as GetMessageQueueByConfiguredName but returns the inbound
            // wrapper. It is not on IMessageQueuingSystem, so callers need the concrete class.
            string _Name = MsmqHelper.GetQueuePath(name);

            IMessageQueueInbound result = null;

            if (!MessageQueue.Exists(_Name))
            {
                result = null;
            }
            else
            {
                MessageQueue mq = new MessageQueue(_Name);
                result = new MsmqMessageQueue_Inbound(mq, this);
            }
            return result;
        }

        public IMessageQueueOutbound GetMessageQueueOutbound(string name)
        {
            // Follows the same pattern but returns MsmqMessageQueue_Outbound, which the caller
            // owns and disposes.
            string _Name = MsmqHelper.GetQueuePath(name);

            IMessageQueueOutbound result = null;

            if (!MessageQueue.Exists(_Name))
            {
                result = null;
            }
            else
            {
                MessageQueue mq = new MessageQueue(_Name);
                result = new MsmqMessageQueue_Outbound(mq, this);
            }
            return result;
        }


        #endregion

        /// <summary>
        /// The names of this machine's private queues, as GetMessageQueueByConfiguredName takes them.
        /// </summary>
        public List<string> GetMessageQueueNameList()
        {
            List<string> mql = new List<string>();

            foreach (MessageQueue q in MsmqHelper.GetPrivateMessageQueueArray())
            {
                // Keeps the text after the last backslash, so "private$\orders" gives "orders". A
                // name with no backslash gives LastIndexOf -1, so Substring(0) keeps the whole
                // name.
                mql.Add(q.QueueName.Substring(q.QueueName.LastIndexOf('\\') + 1));
            }

            return mql;
        }

        /// <summary>
        /// The failed queue is created when it does not exist yet.
        /// </summary>
        public IMessageQueueInboundFailed GetFailedInboundMessageQueue(string QueueNameThatHadFailures, string FailedQueueName)
        {
            string _Name = MsmqHelper.GetQueuePath(FailedQueueName);

            // Opens the queue when it exists and otherwise creates it with MessageQueue.Create
            // defaults, without the label and permission steps of
            // CreateQueueFromAConfigurationObjectIfNotExists.
            MessageQueue mq = MessageQueue.Exists(_Name) ? new MessageQueue(_Name) : MessageQueue.Create(_Name);
            return new MsmqMessageQueue_InboundFailed(mq, this);
        }

        /// <summary>
        /// Does nothing here; a derived class can override it.
        /// </summary>
        public virtual void UpgradeSystemDataStorageSchemaOnStartUp()
        {
        }
        #endregion #region Class methods



        #region IMQBridgeAPI

        /// <summary>
        /// This member and the three after it are explicit implementations, so they are reachable
        /// only through an IISYSMQBridgeAPI reference.
        /// </summary>
        string Welrobex.Messaging.Common.API_MessageQueingSystem.IISYSMQBridgeAPI.WindowsService_DisplayName
        {
            get { return _ThisServiceHelper.WindowsService_DisplayName; }
        }

        List<IISYSUnauthorisedDevice> Welrobex.Messaging.Common.API_MessageQueingSystem.IISYSMQBridgeAPI.ListOfUnauthorisedDevices
        {
            get { return _UnauthorisedClientListManager.API_MessageQueingSystem_IISYSUnauthorisedDeviceListView; }
        }

        string Welrobex.Messaging.Common.API_MessageQueingSystem.IISYSMQBridgeAPI.InstalledFullPath
        {
            get { return _ThisServiceHelper.InstalledFullPath; }
        }

        void Welrobex.Messaging.Common.API_MessageQueingSystem.IISYSMQBridgeAPI.DeleteUnauthorisedDeviceListing()
        {
            // The request is passed to the list manager through its flag method, and nothing is
            // removed here.
            _UnauthorisedClientListManager.FlagForDeleteUnauthorisedClientListing();
        }

            // To detect redundant calls
        private bool disposedValue = false;

        /// <summary>
        /// disposedValue becomes true even when disposing is false, so Dispose(false) followed by
        /// Dispose() never releases the configuration. Only the first call with disposing true
        /// releases it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (_MsmqConfiguration != null)
                    {
                        _MsmqConfiguration.Dispose();
                    }
                }
            }
            this.disposedValue = true;
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
