using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace Welrobex.Messaging.Common
{
    /// <summary>
    /// This is a carrier helper class for the generic IMessage. 
    /// It provides some extra value of the specific label and string-XML command body
    /// - with possible .Net Type to use, if  deserialization is performed.
    /// </summary>
    public class ApplyMessageQueueCommand
    {

        // * --- CONSTRUCTORS --- * //

        /// <summary>
        /// This constructor is needed in order to allow deserialisation to work.
        /// </summary>
        public ApplyMessageQueueCommand() { }
 
        /// <summary>
        /// Creates new (complete carrier) - used when you want to send a new command.
        /// </summary>
        public ApplyMessageQueueCommand(IMessage thisMessage,
                                        string thisCommandMessage_Label,
                                        string thisCommandMessage_BodyAsXML,
                                        Type thisTypeOfMessageBody,
                                        IMessageQueueCommandData thisIMessageQueueCommandData,
                                        IMessageQueue thisJournalQueue,
                                        DateTime thisJournalMessageExpires)
        {
            // The carrier keeps its own shallow copy, so GetMessage can overwrite Body without
            // touching the caller's message object, though reference members such as the body
            // array are still shared.
            this.Message = thisMessage.ShallowCopy();
            
            this.CommandMessage_Label = thisCommandMessage_Label;
            this.CommandMessage_BodyAsXML = thisCommandMessage_BodyAsXML;
            this.TypeOfMessageBody = thisTypeOfMessageBody;

            this.IMessageQueueCommandData = thisIMessageQueueCommandData;
            
            this.JournalQueue = thisJournalQueue;
            this.JournalMessageExpires = thisJournalMessageExpires;
        }
        
        
        // * --- Properties --- *
        public Type TypeOfMessageBody { get; set; }
        /// <summary>
        /// The getter is private so callers go through GetMessage, which always refreshes the body
        /// first.
        /// </summary>
        public IMessage Message { private get; set; }

        public IMessage GetMessage
        {
            get
            {
                StringBuilder str = new StringBuilder();
                // TypeOfMessageBody must be set and must be assignable from the runtime type of
                // IMessageQueueCommandData, otherwise the serializer throws here on every read.
                XmlSerializer xmlSerializer = new XmlSerializer(this.TypeOfMessageBody);
                using (System.IO.StringWriter writer = new System.IO.StringWriter(str))
                {
                    xmlSerializer.Serialize(writer, this.IMessageQueueCommandData);
                }
                // Each read reserializes the command data and replaces Body with its UTF-8 bytes,
                // so changes to IMessageQueueCommandData made after construction show up in the
                // next message returned.
                this.Message.Body = System.Text.Encoding.UTF8.GetBytes(str.ToString());
                return this.Message;
            }
        }
        public string CommandMessage_Label { get; set;  }
        public string CommandMessage_BodyAsXML { get; set; }
        public IMessageQueueCommandData IMessageQueueCommandData { get; set;  }
        
        // Just here so we remember it if we require the Outbound Queue shutting down and returning the command back
        // to the Inbound Queue. 
        public IMessageQueue JournalQueue { get; set; }
        public DateTime JournalMessageExpires { get; set; }

    }

}
