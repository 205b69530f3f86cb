/*
 * Adapts a System.Messaging queue to the IMessageQueue contract, converting both ways between the
 * library's Message, which carries its body as a byte array, and an MSMQ message whose BodyStream
 * holds those bytes. Reads use a zero timeout, so an empty queue shows up as a caught timeout:
 * Peek yields null, Discard does nothing and Discard(n) stops early. Enumeration runs through
 * MsmqEnumerator over a live message cursor, and Find_IMessages filters that sequence in memory.
 * The inbound and outbound views are chosen from MessageQueueType, and disposal closes and
 * releases the wrapped queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Messaging;

namespace Welrobex.Messaging.Common.MSMQ
{
    /// <summary>
    /// MSMQ-backed queue. All reads use a filter of Id, Label, Body and ArrivedTime, and operations
    /// that need no body clear the filter and then restore it.
    /// </summary>
    public class MsmqMessageQueue : IMessageQueue, IEnumerable, IDisposable
    {
                /// <summary>
                /// The MSMQ queue name of the wrapped queue; TheNamePropertyIsForTheJournal tests
                /// it for _journal.
                /// </summary>
                public string Name
                {
                    get { return mq.QueueName; }
                }


        /// <summary>
        /// Set by the constructor through SetIMessageQueuingSystem and set back to null by
        /// Dispose(bool).
        /// </summary>
        private IMessageQueuingSystem _IMessageQueuingSystem;  //<<< KEY!!
        public IMessageQueuingSystem IMessageQueuingSystem
        {
            get
            {
                return _IMessageQueuingSystem;
            }
        }

        #region New MSMQ Control

        public IMessageQueuingSystem SetIMessageQueuingSystem
        {
            set
            {
                _IMessageQueuingSystem = value;
            }

        }

        private IMessageQueueInbound _IMessageQueueInbound;
        private IMessageQueueOutbound _IMessageQueueOutbound;

        /// <summary>
        /// Public so that MsmqMessageQueue_Inbound can wrap the same MessageQueue object held by
        /// another instance. Every queue operation in this class goes through it.
        /// </summary>
        public MessageQueue mq = null;

        /// <summary>
        /// mq must not be null, since its filter is set at once. The default filter goes in before
        /// anything reads, so Peek and enumeration get the Id, Label, Body and ArrivedTime that
        /// CreateMessageFromMSMQMessage needs. The helper receives this through a local passed by
        /// ref, so a reassignment there changes only the local.
        /// </summary>
        public MsmqMessageQueue(MessageQueue mq, IMessageQueuingSystem thisIMessageQueuingSystem)
        {
            this.SetIMessageQueuingSystem = thisIMessageQueuingSystem;
            this.mq = mq;
            this.mq.MessageReadPropertyFilter = GetDefaultReadFilter();

            IMessageQueue thisIMq = this;
            MessageHelper.SetJournallingConfiguration(ref thisIMq);
        }        

        /// <summary>
        /// Conversion marks the message recoverable and copies no Id; MSMQ gives the message its Id
        /// when it is sent.
        /// </summary>
        public void Enqueue(IMessage message)
        {
            System.Messaging.Message mqm = CreateMSMQMessageFromMessage(message);
            mq.Send(mqm);
        }

        public IMessage Peek()
        {
            try
            {
                // TimeSpan.Zero makes an empty queue throw a timeout at once. That and any other
                // failure return null, so null does not tell an empty queue from a failing one.
                System.Messaging.Message mqm = mq.Peek(TimeSpan.Zero); //timeout if no message
                return CreateMessageFromMSMQMessage(mqm);
            }
            catch { return null; }
        }

        public void Discard()
        {
            try
            {
                // Clearing the filter lets Receive remove the front message without reading its
                // properties. The finally block installs a fresh default filter whether or not the
                // receive failed.
                mq.MessageReadPropertyFilter.ClearAll();
                mq.Receive(TimeSpan.Zero);
            }
            catch
            {
            }
            finally
            {
                mq.MessageReadPropertyFilter = GetDefaultReadFilter();
            }
        }

        public void Discard(int numMessages)
        {
            // in this instance it doesn't matter what MessageReadPropertyFilter is
            // being used because they're all being dumped without being read
            mq.MessageReadPropertyFilter.ClearAll();

            // Stops at the first failed receive. With three messages queued and numMessages 5,
            // three are removed and the fourth receive times out; zero or a negative count removes
            // none.
            for (int n = 0; n < numMessages; n++)
            {
                try
                {
                    mq.Receive(TimeSpan.Zero); // timeout if no message
                }
                catch
                {
                    break;
                }
            }

            // Every receive error is caught inside the loop, so this restore is always reached.
            mq.MessageReadPropertyFilter = GetDefaultReadFilter();
        }

        public void DiscardById(string messageId)
        {
            mq.MessageReadPropertyFilter.ClearAll();
            try
            {
                // ReceiveById has no timeout here. An Id not in the queue throws and is ignored,
                // leaving the queue as it was.
                mq.ReceiveById(messageId);
            }
            catch { }

            mq.MessageReadPropertyFilter = GetDefaultReadFilter();
        }

        public void Purge()
        {
            mq.Purge();
        }

        public long GetCount()
        {
            long ret = -1;

            try
            {
                mq.MessageReadPropertyFilter.ClearAll();
                // GetAllMessages copies every message into an array just to count them, so the
                // cost grows with the queue. With the filter cleared, no properties are read. Any
                // failure leaves the -1 set above.
                ret = mq.GetAllMessages().Length;// MQCOUNTERS
            }
            catch
            {
            }
            finally
            {
                mq.MessageReadPropertyFilter = GetDefaultReadFilter();
            }
            return ret;
        }

        public void ProcessMessageQueueCommand(ApplyMessageQueueCommand thisApplyMessageQueueCommand)
        {
            // Any command containing PURGE_THIS_DEVICES_OUTBOUND_QUEUE, the _AND_RESEND form
            // included, purges the whole queue; every other command is ignored.
            if ( (thisApplyMessageQueueCommand.IMessageQueueCommandData.Command.Contains("PURGE_THIS_DEVICES_OUTBOUND_QUEUE"))
                    ||
                 (thisApplyMessageQueueCommand.IMessageQueueCommandData.Command.Contains("PURGE_THIS_DEVICES_OUTBOUND_QUEUE_AND_RESEND"))
                    )
            {
                this.Purge();
            }
        }

        #endregion

        /// <summary>
        /// Builds a new filter object on each call, so restoring it never reuses one that an
        /// earlier ClearAll emptied.
        /// </summary>
        private MessagePropertyFilter GetDefaultReadFilter()
        {
            MessagePropertyFilter mpf = new MessagePropertyFilter();

            mpf.ClearAll();
            mpf.Id = true;
            mpf.Label = true;
            mpf.Body = true;
            mpf.ArrivedTime = true;

            return mpf;
        }

        #region Conversion Methods

        /// <summary>
        /// Created is the MSMQ arrival time, and Length is the byte count of the copied body.
        /// Reading ArrivedTime or Body needs them in the read filter, as the default filter
        /// ensures. The cast assumes BodyStream is a MemoryStream.
        /// </summary>
        public static IMessage CreateMessageFromMSMQMessage(System.Messaging.Message message)
        {
            Message mqm = new Message();
            mqm.Id = message.Id;
            mqm.Label = message.Label;
            mqm.Created = message.ArrivedTime;
            mqm.Body = ((MemoryStream)message.BodyStream).ToArray();
            mqm.Length = mqm.Body.Length;
            return mqm;
        }

        public static System.Messaging.Message CreateMSMQMessageFromMessage(IMessage mqbm)
        {
            System.Messaging.Message mqm = new System.Messaging.Message();
            mqm.Label = mqbm.Label;
            // Recoverable makes MSMQ store the message on disk so that it survives a restart.
            mqm.Recoverable = true;
            // A null Body sends a message with an empty body.
            if (mqbm.Body != null)
                mqm.BodyStream.Write(mqbm.Body, 0, mqbm.Body.Length);
            return mqm;
        }
        #endregion

        /// <summary>
        /// Searches the messages now in the queue as the SQL Server queues search their tables: the
        /// body as text and the label by part, case-insensitively, and the arrival date from fromDate
        /// (inclusive) to toDate (exclusive). An OrderBy holding DESC gives the newest first.
        /// </summary>
        public List<IMessage> Find_IMessages(string searchText, string label, DateTime? fromDate, DateTime? toDate, string OrderBy)
        {
            List<IMessage> ml = new List<IMessage>();

            // Iterates in queue order, oldest first, reading every body. Matches are therefore
            // held in memory, and a DESC request only needs to flip the list.
            foreach (IMessage m in this)
            {
                if (IsMatch(m, searchText, label, fromDate, toDate))
                {
                    ml.Add(m);
                }
            }

            // Only the presence of DESC matters; any other OrderBy text, a column name included,
            // leaves queue order.
            if (OrderBy != null && OrderBy.ToUpper().Contains("DESC"))
            {
                ml.Reverse();
            }

            return ml;
        }

        /// <summary>
        /// Each given criterion must hold: the body decoded as UTF-8 must contain searchText, and
        /// the label must contain label, both ignoring case. Both date bounds are cut to midnight,
        /// so a toDate at 15:30 excludes everything from that day's midnight on. A message with no
        /// Created fails any date bound.
        /// </summary>
        protected static bool IsMatch(IMessage m, string searchText, string label, DateTime? fromDate, DateTime? toDate)
        {
            if (!string.IsNullOrEmpty(searchText) && (m.Body == null || Encoding.UTF8.GetString(m.Body).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) < 0))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(label) && (m.Label == null || m.Label.IndexOf(label, StringComparison.OrdinalIgnoreCase) < 0))
            {
                return false;
            }
            if (fromDate != null && (m.Created == null || m.Created.Value < fromDate.Value.Date))
            {
                return false;
            }
            if (toDate != null && (m.Created == null || m.Created.Value >= toDate.Value.Date))
            {
                return false;
            }
            return true;
        }

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // GetMessageEnumerator2 walks the queue without removing messages. Each Current is
            // converted anew, so reading it twice makes two objects.
            return new MsmqEnumerator(mq.GetMessageEnumerator2());
        }

        #endregion


        /// <summary>
        /// Arrival time of the front message via Peek, or null when the queue is empty or the peek
        /// fails.
        /// </summary>
        public DateTime? OldestQueuedMessageDateTime
        {
            get {
                DateTime? thisDateTime = null;
                IMessage m = this.Peek();
                thisDateTime = m == null ? null : m.Created;
                return thisDateTime;
                }
        }

        #region IMessageQueueInbound

        /// <summary>
        /// Recomputed on every get, so a value put through the setter is overwritten. Only an
        /// InboundJournalled type yields this instance, and then only if its runtime type
        /// implements IMessageQueueInbound; otherwise the result is null.
        /// </summary>
        public IMessageQueueInbound IMessageQueueInbound
        {
            get
            {
                switch (this.IMessageQueue.MessageQueueType)
                {
                    case MessageQueueTypes.InboundJournalled:
                        _IMessageQueueInbound = this as IMessageQueueInbound;
                        break;
                    case MessageQueueTypes.InboundNotJournalled:
                    case MessageQueueTypes.OutboundJournaled:
                    case MessageQueueTypes.OutboundNotJournaled:
                    case MessageQueueTypes.UnknownJournallingOff:
                    default:
                        _IMessageQueueInbound = null;
                        break;
                }
                return _IMessageQueueInbound;
            }
            set
            {
                _IMessageQueueInbound = value;
            }
        }

        #endregion



        #region IMessageQueueOutbound

        /// <summary>
        /// Unlike the inbound view, this one caches. It is resolved only while null, so a non-null
        /// value from the setter or an earlier get sticks even if MessageQueueType changes. Only
        /// OutboundJournaled resolves to this instance, and the as cast gives null when the runtime
        /// type lacks the interface.
        /// </summary>
        public IMessageQueueOutbound IMessageQueueOutbound
        {
            get
            {
                if (_IMessageQueueOutbound == null)
                {
                    switch (this.IMessageQueue.MessageQueueType)
                    {
                        case MessageQueueTypes.OutboundJournaled:
                            _IMessageQueueOutbound = this as IMessageQueueOutbound;
                            break;
                        case MessageQueueTypes.OutboundNotJournaled:
                        case MessageQueueTypes.UnknownJournallingOff:
                        default:
                            _IMessageQueueOutbound = null;
                            break;
                    }
                }
                return _IMessageQueueOutbound;
            }
            set
            {
                _IMessageQueueOutbound = value;
            }
        }

        #endregion

        #region IMessageQueue Implementation

        public IMessageQueue IMessageQueue
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Always true; the setter discards what it is given.
        /// </summary>
        public bool NoJournalling
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Not set by the constructor, so it holds the enum default until a caller assigns it. Both
        /// the inbound and outbound views depend on it.
        /// </summary>
        public MessageQueueTypes MessageQueueType { get; set; }

        public bool TheNamePropertyIsForTheJournal
        {
            // Case-insensitive, because the name is lowered before the search for _journal.
            get { return this.Name.ToLower().Contains("_journal"); }
        }

        #endregion

        /// <summary>
        /// Disposes this instance, closing the MSMQ queue, so it cannot be used afterwards.
        /// </summary>
        public void ProcessingComplete()
        {
            Dispose();
        }

#region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Close and Dispose each have their own catch, so a failure in one still lets the other
        /// run. The queuing system reference is dropped even when disposing is false, and the flag
        /// makes later calls do nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    try
                    {
                        this.mq.Close();
                    }
                    catch { }
                    try
                    {
                        this.mq.Dispose();
                    }
                    catch { }
                }
                _IMessageQueuingSystem = null;
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
#endregion
    }

    /// <summary>
    /// Exposes a MessageEnumerator as a non-generic enumerator that yields converted IMessage
    /// objects; MoveNext and Reset pass straight through.
    /// </summary>
    class MsmqEnumerator : IEnumerator
    {
        private MessageEnumerator e;

        public MsmqEnumerator(MessageEnumerator e)
        {
            this.e = e;
        }

        #region IEnumerator Members

        public object Current
        {
            get
            {
                return MsmqMessageQueue.CreateMessageFromMSMQMessage(e.Current);
            }
        }

        public bool MoveNext()
        {
            return e.MoveNext();
        }

        public void Reset()
        {
            e.Reset();
        }

        #endregion
    }
}
