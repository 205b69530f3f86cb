/*
 * Provides the SQL Server queuing system as a shared instance and creates inbound queues bound to
 * it by table name.
 */
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using System;

namespace FenbeNia.Messaging
{
    public class ZalroniaMessageQueuingSystem : SQLServerMessageQueuingSystem, IMessageQueuingSystem, IDisposable
    {
        private static ZalroniaMessageQueuingSystem _Instance;

        /// <summary>
        /// The first call's connection string is kept, and later calls return that instance
        /// whatever string they pass.
        /// </summary>
        public static ZalroniaMessageQueuingSystem GetInstance(string ConnectionString)
        {
            if (_Instance == null)
            {
                _Instance = new ZalroniaMessageQueuingSystem(ConnectionString);
            }
            return _Instance;
        }

        public ZalroniaMessageQueuingSystem(string connectionString) : base(connectionString)
        {
        }


        /// <summary>
        /// Each call builds a new inbound queue object for the named table, using this system's
        /// connection string.
        /// </summary>
        public IMessageQueueInbound GetMessageQueueInbound(string name)
        {
            return new SQLServerMessageQueue_Inbound(name, connectionString, this);
        }


    }
}
