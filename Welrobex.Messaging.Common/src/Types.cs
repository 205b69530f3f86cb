/*
 * Data carriers for the messaging layer: a device heartbeat, and journalled inbound and outbound
 * messages that extend Message with ids and processing state. The journalled constructors copy
 * label, body, length and creation time from a source message and convert its Id to a long table
 * id. Expiry comes either from a relative span added to the current local time or from an absolute
 * date passed through. The ShallowCopy overrides use MemberwiseClone, so a copy keeps the runtime
 * type and shares every reference member with the original.
 */
using System;

namespace Welrobex.Messaging.Common
{
    /// <summary>
    /// A device status report. Location, accuracy, speed and timestamp values are nullable, so a
    /// heartbeat can be complete while they are absent.
    /// </summary>
    public class Heartbeat
    {
        #region "Constructor(s)"

        public Heartbeat()
        {
        }

        #endregion

        public DateTime Timestamp { get; set; }

        public string Version { get; set; }

        public int OutgoingQueueCount { get; set; }

        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }

        public int? Accuracy { get; set; }

        public int? Speed { get; set; }

        public string Provider { get; set; }

        public DateTime? LocationTimestamp { get; set; }

        public string NetworkTechnology { get; set; }
        
        public DateTime? LastRebootTimestamp { get; set; }
        public string AndroidVersion { get; set; }
        public string DeviceManufacturer { get; set; }
        public string DeviceModel { get; set; }
        public bool MdmInstalled { get; set; }
        public string DeviceSerial { get; set; }
        public string Imei { get; set; }
        public string Imsi { get; set; }
        public string Msisdn { get; set; }
    }

    public class JournalledMessageInbound : Message, IJournalledMessageInbound
    {

        #region Constructor(s)

        public JournalledMessageInbound()
        {
        }



        public JournalledMessageInbound(IMessage thisMessageToJournal, string SourceMQBridgeRequestUID, TimeSpan? JournalExpiryTimespan, string DeviceIdentifier)
        {
            // Convert.ToInt64 parses the Id; text that is not a number throws FormatException, and
            // a null Id gives 0.
            this.Id_InTheServerInboundMessageTable = Convert.ToInt64(thisMessageToJournal.Id);
            this.Created = thisMessageToJournal.Created;
            if (JournalExpiryTimespan.HasValue)
            {
                // A span of two hours gives the local time now plus two hours; a null span leaves
                // the message with no expiry.
                this.Expires = DateTime.Now.Add(JournalExpiryTimespan.Value);
            }
            else
            {
                this.Expires = null;
            }

            this.Label = thisMessageToJournal.Label;
            this.Body = thisMessageToJournal.Body;
            this.Length = thisMessageToJournal.Length;

            this.DeviceIdentifier = DeviceIdentifier;
            this.SourceMQBridgeRequest = SourceMQBridgeRequestUID;
        }

        /// <summary>
        /// Here the expiry is an absolute date and is stored as given, with null meaning no expiry.
        /// </summary>
        public JournalledMessageInbound(IMessage thisMessageToJournal, string SourceMQBridgeRequestUID, DateTime? MessageExpiry, string DeviceIdentifier)
        {
            this.Id_InTheServerInboundMessageTable = Convert.ToInt64(thisMessageToJournal.Id);
            this.Created = thisMessageToJournal.Created;
            this.Expires = MessageExpiry;

            this.Label = thisMessageToJournal.Label;
            this.Body = thisMessageToJournal.Body;
            this.Length = thisMessageToJournal.Length;

            this.DeviceIdentifier = DeviceIdentifier;
            this.SourceMQBridgeRequest = SourceMQBridgeRequestUID;

        }

        /// <summary>
        /// Copies the journal fields from another instance. Processed, OutcomeDescription and
        /// ReprocessWithoutValidation are not copied and stay null.
        /// </summary>
        public JournalledMessageInbound(IJournalledMessageInbound JMI)
        {

            this.Id_InTheServerInboundMessageTable = JMI.Id_InTheServerInboundMessageTable;
            this.Created = JMI.Created;
            this.Expires = JMI.Expires;
            this.Label = JMI.Label;
            this.Body = JMI.Body;
            this.Length = JMI.Length;
            this.DeviceIdentifier = JMI.DeviceIdentifier;
            this.SourceMQBridgeRequest = JMI.SourceMQBridgeRequest;

        }


        /// <summary>
        /// As this is in Messaging Common - we cannot link to the derived instance
        /// of the JournalledMessageInbound class IJournalledMessageInbound Portal.
        /// </summary>
        /// <returns></returns>
        public override IMessage ShallowCopy()
        {
            // MemberwiseClone creates an object of the same runtime type with every field copied;
            // reference fields still point to the same objects.
            return (IMessage)this.MemberwiseClone();
        }

        /// <summary>
        /// As this is in Messaging Common - we cannot link to the derived instance
        /// of the JournalledMessageInbound class IJournalledMessageInbound Portal.
        /// </summary>
        /// <returns></returns>
        public IJournalledMessageInbound ShallowCopyJournalledMessaged()
        {
            // Same clone as ShallowCopy, but typed as the journalled interface so callers keep
            // access to its members.
            return (IJournalledMessageInbound)this.MemberwiseClone();
        }



        #endregion

        public long Id_InTheServerInboundMessageTable { get; set; }

        public string SourceMQBridgeRequest { get; set; }

        public string DeviceIdentifier { get; set; }

        public DateTime? Processed { get; set; }


        public string OutcomeDescription { get; set; }


        public bool? ReprocessWithoutValidation { get; set; }


    }

    public class JournalledMessageOutbound: Message, IJournalledMessageOutbound
    {
        #region Constructor(s)

        public JournalledMessageOutbound()
        {
        }



        public JournalledMessageOutbound(IMessage thisMessageToJournal, TimeSpan? JournalExpiryTimespan)
        {
            // The Id is parsed the same way as for inbound messages, so non-numeric text throws
            // and null gives 0.
            this.Id_InTheServerOutboundMessageTable = Convert.ToInt64(thisMessageToJournal.Id);
            this.Created = thisMessageToJournal.Created;
            if (JournalExpiryTimespan.HasValue)
            {
                this.Expires = DateTime.Now.Add(JournalExpiryTimespan.Value);
            }
            else
            {
                this.Expires = null;
            }

            this.Label = thisMessageToJournal.Label;
            this.Body = thisMessageToJournal.Body;
            this.Length = thisMessageToJournal.Length;
        }

        /// <summary>
        /// The outbound form has no device or source identifiers; DestinationMQBridgeRequest and
        /// Processed are left unset by the constructors.
        /// </summary>
        public long Id_InTheServerOutboundMessageTable { get; set; }

        public string DestinationMQBridgeRequest { get; set; }

        public DateTime? Processed { get; set; }

        /// <summary>
        /// As this in Messaging Common - we cannot link to the derived instance
        /// of this class JournalledMessageInboundPortal.
        /// </summary>
        /// <returns></returns>
        public override IMessage ShallowCopy()
        {
            // The clone keeps this runtime type and shares reference members with the original.
            return this.MemberwiseClone() as IMessage;
        }




        #endregion

    }


}
