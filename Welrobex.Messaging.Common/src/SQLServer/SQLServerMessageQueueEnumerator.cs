/*
 * Walks a SQLServerMessageQueue one unexpired message at a time, keeping only the last returned Id
 * as its cursor, so each step runs a fresh query.
 */
using System.Collections.Generic;
using System.Collections;

namespace Welrobex.Messaging.Common.SQLServer
{
    public class SQLServerMessageQueueEnumerator : IEnumerator
    {
        private SQLServerMessageQueue mq = null;
        private IMessage currentMessage = null;
        private long lastMessageId = 0;

        public SQLServerMessageQueueEnumerator(SQLServerMessageQueue mq)
        {
            this.mq = mq;
        }

        public object Current
        {
            get { return currentMessage; }
        }

        public bool MoveNext()
        {
            currentMessage = mq.GetNextMessageAfterId(ref lastMessageId);
            return (currentMessage != null);
        }

        public void Reset()
        {
            // Restarts from the lowest Id; Current keeps the last message until MoveNext runs.
            lastMessageId = 0;
        }
    }
}
