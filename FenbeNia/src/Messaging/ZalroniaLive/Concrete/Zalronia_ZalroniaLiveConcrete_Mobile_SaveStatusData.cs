/*
 * Handles a status update sent from a mobile device for a concrete job, where StorageType selects
 * between a materials job and an RMC job.
 * PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome builds the message metadata from
 * the ticket for that storage type, then calls SetIZalroniaInboundMessageOutcome, which writes a
 * readable outcome line. The raw Status text becomes a handheld status enum each time it is read,
 * falling back to Unknown.
 */
using FenbeNia.External;
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Xml.Serialization;

namespace FenbeNia.Messaging.ZalroniaLive.Concrete
{
    public class Zalronia_ZalroniaLiveConcrete_Mobile_SaveStatusData : InboundMessageBase_Concrete
    {
        public string DeviceIdentifier { get; set; }
        public string Status { get; set; }
        public string DriverName { get; set; }
        /// <summary>
        /// Copied into MetaData.Created; a null stays null.
        /// </summary>
        public DateTime? Timestamp { get; set; }

        public override void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            string ticket_number;
            string ticket_type;

            // Materials jobs use their own ticket number, while RMC messages reuse the message
            // Guid as the ticket number.
            switch (StorageType)
            {
                case MatOrRMCDBStorageType.Materials:
                    ticket_number = this.materialJob.TicketNo;
                    // The "d" format writes the enum's numeric value as text.
                    ticket_type = MobileApplicationType.ZalroniaMobileRM.ToString("d");
                    break;
                case MatOrRMCDBStorageType.RMC:
                    ticket_number = this.Guid;
                    ticket_type = MobileApplicationType.ZalroniaMobileRMC.ToString("d");
                    break;
                default:
                    // Any other storage type throws before MetaData is assigned.
                    throw new Exception("Uknown Storage Type");
            }

            this.MetaData = new MetaData_MessageProperty
            {
                Created = this.Timestamp,
                VehicleScheduleId = null,
                VehicleRegistration = null,
                VehicleId = null,
                DriverName = this.DriverName,
                DriverId = null,
                LoggedIn = null,
                AdditionalData = null,
                TicketId = this.Guid,
                TicketNumber = ticket_number,
                TicketTypeId = ticket_type,
                CurrentLoggedInTypeId = null
            };

            //fill IZalroniaInboundMessageOutcome fields
            SetIZalroniaInboundMessageOutcome(dc);
        }

        public override void SetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            this.SetConcreteBase(dc);

            switch (StorageType)
            {
                case MatOrRMCDBStorageType.RMC:
                    // The status shown is the parsed enum, so Status text that fails to parse
                    // appears as Unknown.
                    this.OutcomeDescription = String.Format("RMCJob TicketNo {0} status updated to {1} Via Mobile dId {2}", this.rmcJob.TicketNo, this.ConcreteHandheldStatus, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(this.DeviceIdentifier));
                    break;
                case MatOrRMCDBStorageType.Materials:
                    this.OutcomeDescription = String.Format("RMC (Material Job) TicketNo {0} status updated to {1} Via Mobile dId {2}", this.materialJob.TicketNo, this.ConcreteHandheldStatus, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(this.DeviceIdentifier));
                    break;
                default:
                    // The error is logged before the throw, so the unrecognised Guid is recorded.
                    LoggedDataHelper.Log(LogAction.Error, "Unrecognised concrete application GUID prefix ", null, null, this.Guid, LogType.ConcreteRMCJob, dc, false);
                    throw new Exception("Zalronia_ZalroniaLiveConcrete_Mobile_SaveStatusData.SetIZalroniaInboundMessageOutcome Unrecognised concrete application GUID prefix " + this.Guid);
            }
        }


        [XmlIgnore]
        public ExternalConcreteJobHelper.ConcreteHandheldStatus ConcreteHandheldStatus
        {
            get
            {
                var status = ExternalConcreteJobHelper.ConcreteHandheldStatus.Unknown;
           
                // Enum.TryParse here is case-sensitive and also accepts numeric text, so "99"
                // parses even without a matching member; null or unmatched text such as "Foo"
                // fails, and the reset keeps Unknown.
                if (!Enum.TryParse(this.Status, out status))
                    status = ExternalConcreteJobHelper.ConcreteHandheldStatus.Unknown;

                return status;
            }
        }
    }
}
