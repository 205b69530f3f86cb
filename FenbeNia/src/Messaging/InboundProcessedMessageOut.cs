/*
 * Holds one inbound message body as UTF-8 text together with its processing state: whether to
 * proceed, an error scenario, a log type, the device identifier and an outcome taken from a parsed
 * message. Proceed is tied to ErrorScenario. Every assignment to ErrorScenario sets Proceed to
 * false for a non-blank scenario and to true otherwise, while a direct write to Proceed can still
 * change it afterwards. SetMetaDataToJournal must be called with the parsed message before
 * HasMetaData, MetaData or OutstandingTicketsURL can see any metadata.
 */
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using log4net;
using System;
using System.Text;
using System.Data;
using Zalronia.Core;
using Zalronia.DataBase;
using System.Data.SqlClient;

namespace FenbeNia.Messaging
{
    public class InboundProcessedMessageOut
    {
        private string _ErrorScenario = "";

        /// <summary>
        /// The device identifier is read from the decoded text when the object is constructed.
        /// </summary>
        public InboundProcessedMessageOut(byte[] Body)
        {
            MessageString = Encoding.UTF8.GetString(Body);
            MessageTypeToLog = Zalronia.Core.LogType.Trace;
            ErrorScenario = "";
            Proceed = true; //default // message specific challenges will change it; or ErrorScenario (set above) will set Proceed to false
            DeviceIdentifier = MessageHelper.ExtractDeviceIdentifierFromMessage(MessageString);
            ReprocessWithoutValidation = false;
        }

        public string MessageString { get; set; }

        public Boolean Proceed { get; set; }

        public bool HasErrorScenario
        {
            get
            {
                return !string.IsNullOrWhiteSpace(ErrorScenario);
            }
        }


        public bool HasMetaData
        {
            get
            {
                return thisInboundMessageWithMetaDataProperty_Base != null && thisInboundMessageWithMetaDataProperty_Base.MetaData != null;
            }
        }

        public void SetMetaDataToJournal(ZalroniaDataContext dc, object possiblyA_MessageWithMetaDataProperty_Base)
        {
            // When the argument is not an InboundMessageBase, the as-cast stores null, so a later
            // call with another object clears any earlier metadata.
            thisInboundMessageWithMetaDataProperty_Base = possiblyA_MessageWithMetaDataProperty_Base as InboundMessageBase;
            if (thisInboundMessageWithMetaDataProperty_Base != null)
            {
                // OutcomeDescription is copied only after the outcome has been set using the data
                // context. When the cast fails, it keeps its previous value.
                thisInboundMessageWithMetaDataProperty_Base.SetIZalroniaInboundMessageOutcome(dc);
                OutcomeDescription = thisInboundMessageWithMetaDataProperty_Base.OutcomeDescription;
            }
        }

        public InboundMessageBase thisInboundMessageWithMetaDataProperty_Base
        {
            get;
            private set;
        }

        public MetaData_MessageProperty MetaData
        {
            get
            {
                // This has no null check, so callers read it only when HasMetaData is true, as
                // OutstandingTicketsURL does.
                return thisInboundMessageWithMetaDataProperty_Base.MetaData;
            }

        }

        public string ErrorScenario
        {
            get
            {
                return _ErrorScenario;
            }
            set
            {
                _ErrorScenario = value;
                // For example, "" or "   " gives Proceed true, and "timeout" gives false.
                Proceed = !HasErrorScenario;
            }
        }

        /// <summary>
        /// Classification of messages by LogActionType.
        /// </summary>
        public LogType MessageTypeToLog { get; set; }


        public string DeviceIdentifier { get; set; }

        public String TicketTypeName
        {
            get;
            set;
        }

        public MobileApplicationType MobileApplicationType
        {
            get;
            set;
        }

        /// <summary>
        /// An optional place to put a description of what is the outcome of processing this message.
        /// </summary>
        public String OutcomeDescription
        {
            get;
            set;
        }

        public String OutstandingTicketsURL
        {
            get
            {
                string ret = "";

                if (HasMetaData)
                {
                    // An HTML line break is appended to the link. Without metadata the result is
                    // an empty string, never null.
                    ret = String.Format("{0}<br />", ZalroniaQueue_InboundFailed.GetATicketsRetryAfterFailureURL(MetaData.TicketNumber, MetaData.TicketTypeId));
                }
                else
                {
                    ret = "";
                }

                return ret;
            }               
        }

        public bool ReprocessWithoutValidation { get; set; }
    }
}
