/*
 * Records why a journalled inbound message failed, as a validation error, an exception or both. It
 * copies the source message through the base constructor and keeps the source's journal-table id
 * and inbound-table id alongside. The string setters keep the Has flags in step, and
 * ExceptionAssignment fills the message and detail from an Exception.
 */
using System;

namespace Welrobex.Messaging.Common
{
    #region MessageInboundFaile Class

    public class MessageInboundFailed
    : JournalledMessageInbound, IJournalledMessageInboundFailed
    {
        private string _ValidationError = "";
        private string _ExceptionMessage = "";

        #region Constructors

        public MessageInboundFailed()
        { }

        public MessageInboundFailed(IJournalledMessageInbound JMI)
            : base(JMI)
        {
            // The source's own Id is its id in the inbound journal table and is kept here under a
            // property of its own.
            Id_InTheServerInboundJournalMessageTable = JMI.Id;
            Id_InTheServerInboundMessageTable = JMI.Id_InTheServerInboundMessageTable;
        }

        #endregion Constructors

        #region IJournalledMessageInboundFailed

        public string Id_InTheServerInboundJournalMessageTable { get; set; }

        public Boolean HasException { get; set; }

        public Boolean HasValidationError { get; set; }

        public string ValidationError
        {
            get
            {
                return _ValidationError;
            }
            set
            {
                _ValidationError = value;
                // Null, empty or whitespace-only text, such as '  ', leaves HasValidationError
                // false.
                HasValidationError = !string.IsNullOrWhiteSpace(value);
            }
        }

        public String ExceptionMessage
        {
            get
            {
                return _ExceptionMessage;
            }
            set
            {
                _ExceptionMessage = value;
                // An exception whose Message is empty therefore leaves HasException false.
                HasException = !string.IsNullOrWhiteSpace(value);
            }
        }

        public Exception ExceptionAssignment
        {
            set
            {
                if (value != null)
                {
                    ExceptionMessage = value.Message;
                }
                else
                {
                    ExceptionMessage = "";
                }
                if (value == null)
                {
                    ExceptionMessage = "";
                    ExceptionDetail = "";
                }
                else
                {
                    ExceptionMessage = value.Message;
                    // Detail is the stack trace, then '. ', then the inner exception's message and
                    // stack trace if there is one. With no inner exception the text ends in '. '.
                    ExceptionDetail = string.Format("{0}. {1}", value.StackTrace,
                        value.InnerException == null
                        ? ""
                        : string.Format("InnerException.Message({0}). InnerException.Stacktrace({1})",
                            value.InnerException.Message, value.InnerException.StackTrace));
                }
            }
        }

        public string ExceptionDetail { get; set; }

        #endregion IJournalledMessageInboundFailed

    }

    #endregion MessageInboundFailed Class
}
