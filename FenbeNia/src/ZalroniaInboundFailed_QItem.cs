/*
 * Records the failure of a journalled inbound message. Each constructor that takes a message
 * passes the journalled message to the MessageInboundFailed base. The fullest constructor also
 * stores the error text, the exception and the metadata of the original inbound message.
 */
using System;
using System.Linq;
using Welrobex.Messaging.Common;
using FenbeNia.Messaging;

namespace FenbeNia
{
    public class ZalroniaInboundFailed_QItem : MessageInboundFailed, IJournalledMessageInboundFailed
    {
        public ZalroniaInboundFailed_QItem()
        { }

        public ZalroniaInboundFailed_QItem(IJournalledMessageInbound JMI) : base(JMI)
        {
            
        }


        public ZalroniaInboundFailed_QItem(InboundMessageBase MetaDatatoLog,JournalledMessageInbound JournalledMessage,string DeviceIdentifier, string ErrorScenarioDescription, Exception thisException)
            : base(JournalledMessage)
        {
            // These are set after the base constructor has already run with JournalledMessage.
            this.ValidationError = ErrorScenarioDescription;
            this.ExceptionAssignment = thisException;

            //Overwrite pocos for MetaData from base class
           this.MetaData = MetaDatatoLog.MetaData;
        }

        /// <summary>
        /// Returns this same object typed as the interface.
        /// </summary>
        public IJournalledMessageInboundFailed thisAS_IJournalledMessageInboundFailed
        {
            get
            {
                return (IJournalledMessageInboundFailed)this;
            }
        }
        /// <summary>
        /// This is separate from anything the base constructor keeps, and none of the constructors
        /// here set it.
        /// </summary>
        public JournalledMessageInbound JournalledMessageInbound { get; set; }

        public IZalroniaMessageQueueItem_MetaData thisAs_IZalroniaMessageQueueItem_MetaData { get; set; }
        public MetaData_MessageProperty MetaData { get; set; }
    }
}
