/*
 * Pulls messages off an outbound queue into a batch capped both by total size and by message
 * count, converting each one to an MQBridgeMessage as it goes. The out parameters report the batch
 * byte total, whether a cap stopped the read early, and how many messages then remain. The
 * remaining count is taken as the queue's count minus the batch length. If the read fails because
 * the queue was deleted, the queue is dropped from the SQL-mode cache and the call fails as
 * unauthorised, so the queue is read again on a later request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common = Welrobex.Messaging.Common;

namespace MQBridge.Core
{
    public class BatchHelper
    {
        public static List<MQBridgeMessage> GetMessageBatch(Common.IMessageQueue outboundMessageQueue, int maxBatchSize, int maxBatchLength, out int batchSize, out bool moreMessages, out int moreMessagesCount)
        {
            log4net.ILog log = log4net.LogManager.GetLogger("MQBridgeServer");
            List<MQBridgeMessage> messages = new List<MQBridgeMessage>();
            batchSize = 0;
            moreMessages = false;
            int batchLength = 0;
            try
            {
                foreach (Common.Message message in outboundMessageQueue)
                {
                    MQBridgeMessage mqBridgeMessage = MessageHelper.GetMQBridgeMessageFromMessage(message);
                    int messageSize = mqBridgeMessage.GetSize();
                    int newBatchSize = batchSize + messageSize;

                    // The first message is always taken, even if it alone exceeds maxBatchSize, so
                    // a batch is never empty while the queue holds a message. Example with
                    // maxBatchSize 100 and message sizes 40, 50 and 30: the totals go 40, then 90,
                    // then 120, which exceeds 100, so two messages are returned with batchSize 90.
                    if ((batchLength > 0) && (newBatchSize > maxBatchSize))
                    {
                        moreMessages = true;
                        break;
                    }
                    else
                    {
                        messages.Add(mqBridgeMessage);
                        batchSize = newBatchSize;
                        batchLength++;
                        // Hitting the count cap sets moreMessages whether or not any further
                        // messages remain.
                        if (batchLength >= maxBatchLength)
                        {
                            moreMessages = true;
                            break;
                        }
                    }
                }
                // Continuing the example, a queue count of 5 gives moreMessagesCount 5 - 2 = 3.
                if (moreMessages)
                {
                    //Perform calculation.  Much quicker than an extra query to SQL server.   Changed 6-8-17
                    moreMessagesCount = (int)(outboundMessageQueue.GetCount()) - batchLength;
                }
                else
                {
                    moreMessagesCount = 0;
                }

            }
            catch(Exception e)
            {
                if (e.Message.Contains
                  ("Queue handle can no longer be used to receive messages because the queue was deleted. The handle should be closed"))
                {
                    if (outboundMessageQueue != null )
                    { 
                        // Only the SQL operating mode has a cache to purge, so only there is the
                        // queuing system cast to its SQL type to remove this queue.
                        switch (outboundMessageQueue.IMessageQueuingSystem.QueueingOperatingMode)
                        {  
                            case Welrobex.Messaging.Common.Queue.OperatingModes.SQL:
                                var sqlServerQueue = (Welrobex.Messaging.Common.SQLServer.SQLServerMessageQueuingSystem)outboundMessageQueue.IMessageQueuingSystem;
                                sqlServerQueue.RemoveAMessageQueueFromTheCache(outboundMessageQueue);
                                break;
                            default:
                                break;
                        }

                        log.WarnFormat("ClientId Outbound Queue {0} cached record has been deleted  and is nolonger authorised. The request will not be processed this time.  As the queue now exists again it will get processed next time.", outboundMessageQueue.Name);
                        throw new UnauthorizedAccessException("Unauthorised ClientId.");
                    }
                    else
                        throw e;
                }
                else
                    throw e;
            }
            return messages;
        }
    }
}
