/*
 * Moves an inbound message that could not be processed onto a failed-message queue and logs why.
 * Both static methods build a warning from the message label, the inbound queue name and the
 * device identifier, and log it. Each then gets the failed queue from the queuing system with
 * GetFailedInboundMessageQueue, wraps the journalled message in a MessageInboundFailed, enqueues
 * it, and logs where it went. The first method takes an exception and a failed queue name from the
 * caller. The second takes a reason string and derives the failed queue name from the inbound
 * name.
 */
using System;

namespace Welrobex.Messaging.Common
{
    public class MessageFailedInbound_Helper
    {

        // first message function to handle non conforming scenario messages added to failed queue
        public static void AddInboundQueueFailedMessageAfterAnException(IMessageQueuingSystem thisMessageQueuingSystem, string InboundQueueName, string FailedQueueName, Exception Ex, log4net.ILog Log, string LookupId, JournalledMessageInbound JournalledMessage, string DeviceIdentifier, out string ErrorMessage)
        {
            // ErrorMessage is an out parameter, so it must be assigned before the method returns;
            // this method leaves it empty.
            ErrorMessage = "";
            // The exception text holds the message and stack trace, and adds the inner exception's
            // message and stack trace only when one exists, so a missing inner exception adds
            // nothing and does not throw.
            string logString = string.Format("Failed to process '{0}' message in {1} queue for device:{2}. Exception {3}", JournalledMessage.Label, InboundQueueName, DeviceIdentifier,
                                       string.Format(" {0}. {1}. {2}", Ex.Message, Ex.StackTrace, Ex.InnerException == null ? "" : string.Format(" InnerException {0}. {1}.", Ex.InnerException.Message, Ex.InnerException.StackTrace)));

            Log.Warn(logString, Ex);

            IMessageQueueInboundFailed failedMessageQueue = thisMessageQueuingSystem.GetFailedInboundMessageQueue(InboundQueueName, FailedQueueName);


            // The failed-queue wrapper is built from the journalled message, so the failed queue
            // receives the journal record rather than a bare message.
            MessageInboundFailed MessageFailed = new MessageInboundFailed(JournalledMessage);
            failedMessageQueue.Enqueue(MessageFailed);

            Log.WarnFormat("The message has been moved to {0}", FailedQueueName);
        }



        // second message function to handle queue creation scenario with Journalling messages added to failed queue
        public static void AddInboundQueueFailedMessageAfterErrorScenario(IMessageQueuingSystem QueueingSystem, 
            string zalroniaInboundQueueName,
            string ErrorScenario,
            log4net.ILog Log,
            IJournalledMessageInbound JournalledMessage,
            string DeviceIdentifier,
            out string FailedQueueName)
        {

            string logString = string.Format("Failed to process '{0}' message in {1} queue for device:{2}. Reason:{3}", JournalledMessage.Label, zalroniaInboundQueueName, DeviceIdentifier, ErrorScenario);
            Log.Warn(logString);

            // The failed queue name is the inbound name plus "_Failed". For example, inbound
            // "Orders_Inbound" gives "Orders_Inbound_Failed". The caller gets this name back
            // through the out parameter.
            FailedQueueName = zalroniaInboundQueueName + "_Failed";
            IMessageQueueInboundFailed failedMessageQueue = QueueingSystem.GetFailedInboundMessageQueue(zalroniaInboundQueueName, FailedQueueName);

            IJournalledMessageInboundFailed MessageFailed = new MessageInboundFailed(JournalledMessage);
            failedMessageQueue.Enqueue(MessageFailed);

            Log.WarnFormat("The message has been moved to {0}", FailedQueueName);

        }

    }

}
