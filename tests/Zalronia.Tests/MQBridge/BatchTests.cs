/*
 * Drives BatchHelper.GetMessageBatch over an in-memory queue to pin its two limits, total size and
 * message count, and the counts it reports back. Each message's size is its body length plus 2 for
 * its label, so the expected totals can be worked out by hand. The size check stops before a
 * message that would pass the limit. A first message that is over the limit on its own is still
 * taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MQBridge.Core;
using Welrobex.Messaging.Common;
using Xunit;

namespace Zalronia.Tests.MQBridge
{
    public class BatchTests
    {
        /// <summary>
        /// An outbound queue held in memory: BatchHelper only enumerates it and asks its count.
        /// </summary>
        private class MemoryQueue : IMessageQueue
        {
            /// <summary>
            /// Messages are kept in queue order; enumeration and Peek read from the front.
            /// </summary>
            private readonly List<Message> messages;

            public MemoryQueue(params Message[] messages)
            {
                this.messages = messages.ToList();
            }

            public IEnumerator GetEnumerator() { return messages.GetEnumerator(); }
            public long GetCount() { return messages.Count; }
            public string Name { get { return "VAN12_Outbound"; } }
            public void Enqueue(IMessage message) { messages.Add((Message)message); }
            public IMessage Peek() { return messages.FirstOrDefault(); }
            /// <summary>
            /// Discard calls drop messages from the front, as a queue read in order would.
            /// </summary>
            public void Discard() { messages.RemoveAt(0); }
            public void Discard(int numMessages) { messages.RemoveRange(0, numMessages); }
            public void DiscardById(string messageId) { messages.RemoveAll(m => m.Id == messageId); }
            public void Purge() { messages.Clear(); }
            public void ProcessMessageQueueCommand(ApplyMessageQueueCommand thisApplyMessageQueueCommand) { }
            public DateTime? OldestQueuedMessageDateTime { get { return messages.Select(m => m.Created).FirstOrDefault(); } }
            public IMessageQueueInbound IMessageQueueInbound { get; set; }
            public IMessageQueueOutbound IMessageQueueOutbound { get; set; }
            public bool NoJournalling { get; set; }
            public MessageQueueTypes MessageQueueType { get; set; }
            public IMessageQueue IMessageQueue { get { return this; } }
            public bool TheNamePropertyIsForTheJournal { get { return false; } }
            public IMessageQueuingSystem IMessageQueuingSystem { get { return null; } }
            public void Dispose() { }
        }

        private static Message NewMessage(string id, int bodyLength)
        {
            // Label "L" counts 2, so each message's size is bodyLength + 2.
            return new Message("L", Encoding.ASCII.GetBytes(new string('x', bodyLength))) { Id = id };
        }

        [Fact]
        public void BatchStopsBeforeTheMessageThatWouldPassTheSizeLimit()
        {
            // Four messages of 50 against a 120 limit: 50 + 50 = 100 fits, but a third would make
            // 150.
            var queue = new MemoryQueue(NewMessage("1", 48), NewMessage("2", 48), NewMessage("3", 48), NewMessage("4", 48));

            List<MQBridgeMessage> batch = BatchHelper.GetMessageBatch(queue, 120, 1000, out int batchSize, out bool moreMessages, out int moreMessagesCount);

            Assert.Equal(new[] { "1", "2" }, batch.Select(m => m.Id));
            Assert.Equal(100, batchSize);
            Assert.True(moreMessages);
            // moreMessagesCount is what is left after the batch: 4 - 2 = 2.
            Assert.Equal(2, moreMessagesCount);
        }

        [Fact]
        public void BatchStopsAtTheLengthLimit()
        {
            // Five messages of 10 with a generous size limit, so only the count limit of 3
            // applies.
            var queue = new MemoryQueue(NewMessage("1", 8), NewMessage("2", 8), NewMessage("3", 8), NewMessage("4", 8), NewMessage("5", 8));

            List<MQBridgeMessage> batch = BatchHelper.GetMessageBatch(queue, 51200, 3, out int batchSize, out bool moreMessages, out int moreMessagesCount);

            Assert.Equal(3, batch.Count);
            Assert.True(moreMessages);
            Assert.Equal(2, moreMessagesCount);
        }

        [Fact]
        public void FirstMessageIsTakenEvenWhenItAlonePassesTheSizeLimit()
        {
            // The first message is 48 + 2 = 502... that is, 500 + 2 = 502, against a limit of 100;
            // the second is 8 + 2 = 10.
            var queue = new MemoryQueue(NewMessage("big", 500), NewMessage("2", 8));

            List<MQBridgeMessage> batch = BatchHelper.GetMessageBatch(queue, 100, 1000, out int batchSize, out bool moreMessages, out int moreMessagesCount);

            Assert.Equal("big", Assert.Single(batch).Id);
            // batchSize reports the true 502 rather than capping it at the limit.
            Assert.Equal(502, batchSize);
            Assert.True(moreMessages);
            Assert.Equal(1, moreMessagesCount);
        }

        [Fact]
        public void WholeQueueFitsWithNoMoreMessages()
        {
            var queue = new MemoryQueue(NewMessage("1", 8), NewMessage("2", 8));

            // Two messages of 10 fit both limits, so none are left.
            List<MQBridgeMessage> batch = BatchHelper.GetMessageBatch(queue, 51200, 1000, out int batchSize, out bool moreMessages, out int moreMessagesCount);

            Assert.Equal(2, batch.Count);
            Assert.False(moreMessages);
            Assert.Equal(0, moreMessagesCount);
        }
    }
}
