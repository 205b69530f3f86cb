/*
 * Keeps failed inbound messages in an MSMQ queue along with their failure record. Enqueue
 * serializes the record into the message Extension bytes, sends the message, and hands the MSMQ id
 * back to the caller. Readers switch on Extension reading, walk the queue with a peeking
 * enumerator, rebuild each record from those bytes, and overlay fields taken from the MSMQ message
 * itself. Searches filter the rebuilt records in memory, while dequeues gather MSMQ ids first and
 * discard them by id afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Messaging;
using System.Xml.Serialization;

namespace Welrobex.Messaging.Common.MSMQ
{
    /// <summary>
    /// MSMQ failed queue. Each message keeps the failed message's label and body, and its
    /// Extension holds the failure record (journal ids, device, validation error and exception)
    /// as XML.
    /// </summary>
    public class MsmqMessageQueue_InboundFailed : MsmqMessageQueue, IMessageQueueInboundFailed
    {
        /// <summary>
        /// Built once and shared by writes and reads. Both sides use the concrete
        /// MessageInboundFailed type, which is why reads cast the result back to it.
        /// </summary>
        private static readonly XmlSerializer FailedMessageSerializer = new XmlSerializer(typeof(MessageInboundFailed));

        public MsmqMessageQueue_InboundFailed(MessageQueue mq, IMessageQueuingSystem thisIMessageQueuingSystem)
            : base(mq, thisIMessageQueuingSystem)
        {
            this.MessageQueueType = MessageQueueTypes.InboundFailed;
        }

        /// <summary>
        /// This hides the base Enqueue rather than overriding it, so a call made through an
        /// MsmqMessageQueue reference runs the base version and writes no failure record.
        /// </summary>
        public new void Enqueue(IMessage message)
        {
            var failedMessage = message as MessageInboundFailed;
            if (failedMessage != null)
            {
                Enqueue((IJournalledMessageInboundFailed)failedMessage);
            }
            else
            {
                // Messages sent this way carry no Extension, so reading them back yields a record
                // holding only the MSMQ fields.
                base.Enqueue(message);
            }
        }

        public void Enqueue(IJournalledMessageInboundFailed failedMessage)
        {
            System.Messaging.Message mqm = CreateMSMQMessageFromMessage(failedMessage);
            using (MemoryStream ms = new MemoryStream())
            {
                FailedMessageSerializer.Serialize(ms, failedMessage);
                mqm.Extension = ms.ToArray();
            }
            mq.Send(mqm);
            // MSMQ assigns the id during Send. It is written to the wrapped IMessage so callers
            // can later peek at or discard this entry by it.
            failedMessage.IMessage.Id = mqm.Id;
        }

        public List<IJournalledMessageInboundFailed> Find_InboundFailedMessages(string searchText, string label, DateTime? fromDate, DateTime? toDate, string CommaSeparatedDeviceIdentifiers, string OrderBy, bool GetExceptionDetail)
        {
            List<IJournalledMessageInboundFailed> results = new List<IJournalledMessageInboundFailed>();
            // Each identifier is trimmed of spaces and then of single quotes, so " 'HH1', HH2"
            // gives HH1 and HH2. Matching is exact and case-sensitive, and a null or empty list
            // means no device filter.
            string[] devices = string.IsNullOrEmpty(CommaSeparatedDeviceIdentifiers)
                ? null
                : CommaSeparatedDeviceIdentifiers.Split(',').Select(d => d.Trim().Trim('\'')).ToArray();

            // The base class resets the read filter after each discard, so the Extension is asked
            // for again before every read.
            mq.MessageReadPropertyFilter.Extension = true;
            using (MessageEnumerator e = mq.GetMessageEnumerator2())
            {
                while (e.MoveNext())
                {
                    // Every message is deserialized, including ones the filter then drops, so the
                    // cost grows with the length of the whole queue.
                    IJournalledMessageInboundFailed failed = CreateMessageInboundFailedFromMSMQMessage(e.Current);
                    if (IsMatch(failed, searchText, label, fromDate, toDate) && (devices == null || devices.Contains(failed.DeviceIdentifier)))
                    {
                        results.Add(failed);
                    }
                }
            }

            // Results start in queue order. Any OrderBy containing DESC in any case, such as
            // "Created desc", just reverses them, and the field name is never used.
            if (OrderBy != null && OrderBy.ToUpper().Contains("DESC"))
            {
                results.Reverse();
            }

            return results;
        }

        public List<IMessage> Find_IMessagesInboundFailed(string searchText, string label, DateTime? fromDate, DateTime? toDate, string CommaSeparatedDeviceIdentifiers, string OrderBy)
        {
            return Find_InboundFailedMessages(searchText, label, fromDate, toDate, CommaSeparatedDeviceIdentifiers, OrderBy, false).Cast<IMessage>().ToList();
        }

        /// <summary>
        /// messageId is the MSMQ id of the message in this failed queue; null when it is not there.
        /// </summary>
        public IJournalledMessageInboundFailed PeekFailedMessageByOriginalMessageId(string messageId, bool NotAllDetails)
        {
            mq.MessageReadPropertyFilter.Extension = true;
            try
            {
                return CreateMessageInboundFailedFromMSMQMessage(mq.PeekById(messageId));
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public int DequeueForArrayOfJournalledMessageQueueIDs(Int64[] JournalledMessageQueueIDs)
        {
            // Journal ids are compared as decimal text, so 42 matches a stored "42" but not "042".
            string[] ids = JournalledMessageQueueIDs.Select(i => i.ToString()).ToArray();
            List<string> messageIds = new List<string>();

            mq.MessageReadPropertyFilter.Extension = true;
            using (MessageEnumerator e = mq.GetMessageEnumerator2())
            {
                while (e.MoveNext())
                {
                    IJournalledMessageInboundFailed failed = CreateMessageInboundFailedFromMSMQMessage(e.Current);
                    if (ids.Contains(failed.Id_InTheServerInboundJournalMessageTable))
                    {
                        messageIds.Add(failed.Id);
                    }
                }
            }

            // Discards run only after the enumerator is disposed, so the queue is not changed
            // while it is being walked.
            foreach (string messageId in messageIds)
            {
                DiscardById(messageId);
            }

            // Returns how many queue entries matched, so two entries carrying the same journal id
            // count as 2.
            return messageIds.Count;
        }

        public int DequeueForJournalledMessageQueueID(string JournalledMessageQueueID)
        {
            // long.Parse throws FormatException on text such as "abc", but surrounding spaces are
            // accepted.
            return DequeueForArrayOfJournalledMessageQueueIDs(new Int64[] { long.Parse(JournalledMessageQueueID) });
        }

        protected static IJournalledMessageInboundFailed CreateMessageInboundFailedFromMSMQMessage(System.Messaging.Message message)
        {
            MessageInboundFailed failed = null;
            if (message.Extension != null && message.Extension.Length > 0)
            {
                using (MemoryStream ms = new MemoryStream(message.Extension))
                {
                    failed = (MessageInboundFailed)FailedMessageSerializer.Deserialize(ms);
                }
            }
            else
            {
                failed = new MessageInboundFailed();
            }

            // Fields from the MSMQ message overwrite whatever the XML held, and Processed is
            // always cleared.
            IMessage m = CreateMessageFromMSMQMessage(message);
            failed.Id = m.Id;
            failed.Label = m.Label;
            failed.Body = m.Body;
            failed.Length = m.Length;
            failed.Processed = null;
            return failed;
        }
    }
}
