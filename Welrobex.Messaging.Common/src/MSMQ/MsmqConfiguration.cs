/*
 * Configuration for the MSMQ operating mode. The constructor hands every setting, client, queue
 * template, queue and distribution rule unchanged to MessagingConfiguration, and the OperatingMode
 * override reports MSMQ. Disposal empties the inherited client, template and queue dictionaries.
 * The same instance can also be handed on as a plain MessagingConfiguration through its own
 * property.
 */
using log4net;
using System;
using System.Collections.Generic;

namespace Welrobex.Messaging.Common.MSMQ
{
    public class MsmqConfiguration : MessagingConfiguration, IDisposable
    {
        private const string possibleQueuePrefix = @"private$\";
        private const string requiredQueuePrefix = @"DIRECT=OS:";
        private const string requiredQueuePrefixFormat = @"DIRECT=OS:{0}\private$\{1}";

        /// <summary>
        /// Returns this same instance typed as its base class, not a copy, so changes made through
        /// it are seen here.
        /// </summary>
        public MessagingConfiguration MessagingConfiguration
        {
            get
            {
                return this;
            }
        }

        public MsmqConfiguration(Setting theseSettings,
                                 Dictionary<string, Client> theseClients,
                                 Dictionary<string, Queue> theseQueueTemplates,
                                 Dictionary<string, Queue> theseQueues,
                                 List<DistributionRule> theseDistributionRules,
                                 string ConfigFileName,
                                 ILog thelog)
            : base(theseSettings,
                   theseClients,
                   theseQueueTemplates,
                   theseQueues,
                   theseDistributionRules,
                   ConfigFileName,
                   thelog)
        {
        }

        #region Overrride details

        public override Queue.OperatingModes OperatingMode
        {
            get
            {
                return Queue.OperatingModes.MSMQ;
            }
        }

        #endregion


        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// The disposedValue guard makes second and later calls do nothing. The dictionaries are
        /// cleared only when disposing is true, which Dispose() below always passes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _Clients.Clear();
                    _QueueTemplates.Clear();
                    _Queues.Clear();
                }

                disposedValue = true;
            }
        }


        public override void Dispose()
        {
            Dispose(true);
        }
        #endregion


    }
}
