/*
 * Converts objects to and from XML message bodies and classifies queues by name for journalling.
 * The serializer pair writes an object as UTF-8 XML into Message.Body and reads it back given the
 * expected type. SetJournallingConfiguration sets a queue's type and NoJournalling flag in place,
 * while GetMessageQueueType returns a type from a bare name. Both match substrings of the
 * lower-cased name in a fixed order and may ask the queuing system whether a sibling
 * '<name>_Journal' queue exists. The two classifiers do not give the same answer for every name.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Management;
using System.Data;
using Welrobex.Messaging.Common;

namespace Welrobex.Messaging.Common
{
    #region MessageHelper Class

    public class MessageHelper
    {
        public const string CMD_PURGE_THIS_DEVICES_OUTBOUND_QUEUE = "PURGE_THIS_DEVICES_OUTBOUND_QUEUE";
        public const string CMD_PURGE_THIS_DEVICES_OUTBOUND_QUEUE_AND_RESEND = "PURGE_THIS_DEVICES_OUTBOUND_QUEUE_AND_RESEND";
        

        public static void WriteObjectToMessage(Object obj, ref Message message)
        {
            StringBuilder output = new StringBuilder();
            // The serializer is built from obj's runtime type, so obj must not be null and the
            // reader must later pass that same type.
            XmlSerializer ser = new XmlSerializer(obj.GetType());
            using (StringWriter writer = new StringWriter(output))
            {
                ser.Serialize(writer, obj);
            }
            // Writing through a StringWriter makes the XML declaration say utf-16, yet the stored
            // bytes are UTF-8. This still round-trips because ReadObjectFromMessage decodes UTF-8
            // back to a string and reads it through a StringReader, which ignores the declared
            // encoding.
            message.Body = Encoding.UTF8.GetBytes(output.ToString());
        }

        public static Object ReadObjectFromMessage(Message message, Type type)
        {
            string xml = Encoding.UTF8.GetString(message.Body);
            XmlSerializer ser = new XmlSerializer(type);
            using (StringReader reader = new StringReader(xml))
            {
                // Returns an object of the given type for the caller to cast. The body must be
                // UTF-8 XML of that type, as WriteObjectToMessage produces.
                return ser.Deserialize(reader);
            }
        }

        public static void SetJournallingConfiguration(ref IMessageQueue queue)
        {
            if (!queue.IMessageQueuingSystem.MessagingConfiguration.Settings.SwitchOffAllJournallingSupport)
            {
                // The checks run in order and the first match wins, so a queue named
                // 'InboundFailed' is classed as InboundJournalled here and never reaches the
                // 'failed' branch.
                if (queue.Name.ToLower().Contains("inbound"))
                {
                    queue.MessageQueueType = MessageQueueTypes.InboundJournalled;
                    queue.NoJournalling = false;
                }
                else if (queue.Name.ToLower().Contains("tracking"))
                {
                    queue.MessageQueueType = MessageQueueTypes.InboundNotJournalled;
                    queue.NoJournalling = true;
                }
                else if (queue.Name.ToLower().Contains("failed"))
                {
                    queue.NoJournalling = true;
                    queue.MessageQueueType = MessageQueueTypes.InboundNotJournalled;
                }
                else
                {
                    // An outbound queue is journalled when it is itself a journal or when a queue
                    // named '<name>_Journal' exists. For example, 'Orders' is OutboundJournaled
                    // only if 'Orders_Journal' exists, and is otherwise UnknownJournallingOff.
                    if (queue.TheNamePropertyIsForTheJournal)
                    {
                        queue.NoJournalling = false;
                        queue.MessageQueueType = MessageQueueTypes.OutboundJournaled;
                    }
                    else if (queue.IMessageQueuingSystem.CheckQueueExists(string.Format("{0}_Journal", queue.Name)))
                    {
                        queue.NoJournalling = false;
                        queue.MessageQueueType = MessageQueueTypes.OutboundJournaled;
                    }
                    else
                    {
                        queue.NoJournalling = true;
                        queue.MessageQueueType = MessageQueueTypes.UnknownJournallingOff;
                    }
                }
            }
            else
            {
                // With journalling switched off globally, every queue gets NoJournalling true and
                // only its type still follows the name.
                queue.NoJournalling = true;
                if (queue.Name.ToLower().Contains("inbound"))
                {
                    queue.MessageQueueType = MessageQueueTypes.InboundNotJournalled;
                }
                else if (queue.Name.ToLower().Contains("tracking"))
                {
                    queue.MessageQueueType = MessageQueueTypes.InboundNotJournalled;
                }
                else if (queue.Name.ToLower().Contains("failed"))
                {
                    queue.MessageQueueType = MessageQueueTypes.InboundNotJournalled;
                }
                else
                {
                    if (queue.TheNamePropertyIsForTheJournal)
                    {
                        queue.MessageQueueType = MessageQueueTypes.OutboundNotJournaled;
                    }
                    else if (queue.IMessageQueuingSystem.CheckQueueExists(string.Format("{0}_Journal", queue.Name)))
                    {
                        queue.MessageQueueType = MessageQueueTypes.OutboundNotJournaled;
                    }
                    else
                    {
                        queue.MessageQueueType = MessageQueueTypes.UnknownJournallingOff;
                    }
                }
            }
        }

        public static MessageQueueTypes GetMessageQueueType(string QueueName, bool SwitchOffAllJournallingSupport, IMessageQueuingSystem MessageQueuingSystem)
        {
            MessageQueueTypes result = SwitchOffAllJournallingSupport ? MessageQueueTypes.UnknownJournallingOff : MessageQueueTypes.UnknownJournallingOn;
            if (!SwitchOffAllJournallingSupport)
            {
                if (QueueName.ToLower().Contains("inbound"))
                {
                    // Unlike SetJournallingConfiguration, an inbound name that also contains
                    // 'failed' is classed as InboundFailed. For example, 'InboundFailed' gives
                    // InboundFailed while journalling is on.
                    if (QueueName.ToLower().Contains("failed"))
                    {
                        result = MessageQueueTypes.InboundFailed;
                    }
                    else
                    {
                        result = MessageQueueTypes.InboundJournalled;
                    }
                }
                else if (QueueName.ToLower().Contains("tracking"))
                {
                    result = MessageQueueTypes.InboundNotJournalled;
                }
                else
                {
                    // While journalling is on, a name that contains 'failed' but not 'inbound',
                    // such as 'OrdersFailed', reaches this outbound check. It only becomes
                    // InboundFailed in the switched-off branch.
                    if (QueueName.ToLower().Contains("_journal"))
                    {
                        result = MessageQueueTypes.OutboundJournaled;
                    }
                    else if (MessageQueuingSystem.CheckQueueExists(string.Format("{0}_Journal", QueueName)))
                    {
                        result = MessageQueueTypes.OutboundJournaled;
                    }
                    else
                    {
                        result = MessageQueueTypes.UnknownJournallingOff;
                    }
                }
            }
            else
            {
                if (QueueName.ToLower().Contains("inbound"))
                {
                    result = MessageQueueTypes.InboundNotJournalled;
                }
                else if (QueueName.ToLower().Contains("tracking"))
                {
                    result = MessageQueueTypes.InboundNotJournalled;
                }
                else if (QueueName.ToLower().Contains("failed"))
                {
                    result = MessageQueueTypes.InboundFailed;
                }
                else
                {
                    // With journalling off, no queue-existence check is made, and any name without
                    // the three keywords is OutboundNotJournaled.
                    result = MessageQueueTypes.OutboundNotJournaled;
                }
            }
            return result;
        }

    }

    #endregion MessageHelper Class
}
