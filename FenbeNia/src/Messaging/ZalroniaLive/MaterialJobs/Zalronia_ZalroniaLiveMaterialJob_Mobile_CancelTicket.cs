/*
 * Handles a mobile message that cancels a material job and builds its outcome text from the
 * message's own fields. PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome first fills
 * MetaData from those fields, then calls SetIZalroniaInboundMessageOutcome. That call needs both
 * MaterialJobId and TimeComplete, and it throws if either is missing. The text shows the device
 * only by the last four characters of its identifier.
 */
using System;
using Core = Zalronia.Core;
using DataBase = Zalronia.DataBase;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class Zalronia_ZalroniaLiveMaterialJob_Mobile_CancelTicket : InboundMessageBase_Materials
    {
        public string DeviceIdentifier { get; set; }
        public long? MaterialJobId { get; set; }
        public long? TransactionId { get; set; }
        public string VehicleRegistration { get; set; }
        public string TicketNumber { get; set; }
        public DateTime? TimeComplete { get; set; }

        public int? CancellationTypeId { get; set; }
        public bool NoOneOnSite { get; set; }
        public string CustomerSignedBy { get; set; }
        public byte[] CustomerSignature { get; set; }
        public string PrintOut { get; set; }

        public override void SetIZalroniaInboundMessageOutcome(DataBase.ZalroniaDataContext dc)
        {
            // The id is checked before .Value is read, so a missing id fails with a message naming
            // this type instead of a bare InvalidOperationException.
            if (!MaterialJobId.HasValue)
            {
                throw new Exception("Zalronia_ZalroniaLiveMaterialJob_Mobile_CancelTicket MaterialJobId is null");
            }
            SetMaterialBase(MaterialJobId.Value, dc);
            // A cancellation must carry its completion time. Without it the method throws, but
            // only after SetMaterialBase has already run.
            if (TimeComplete.HasValue)
            {
                // Generate a Message Description
                string terminal = MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier);
                // The \n makes a two-line plain-text description, for example "Material Job T100
                // CANCELLED AB12CDE." followed by "By d.Id 1234 at …".
                OutcomeDescription = string.Format("Material Job {0} CANCELLED {1}.\nBy d.Id {2} at {3}", TicketNumber, VehicleRegistration, terminal, TimeComplete.Value.ToString(UFAN_DATE_TIME_FORMAT));
            }
            else
            {
                throw new Exception(" A Cancelled job and no complete date time - Not allowed");
            }
        }

        public override void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(DataBase.ZalroniaDataContext dc)
        {
            // Created takes TimeComplete, so it is null whenever the device sent no completion
            // time.
            MetaData_MessageProperty mp = new MetaData_MessageProperty
            {
                Created = TimeComplete,
                VehicleScheduleId = null,
                VehicleRegistration = VehicleRegistration,
                VehicleId = null,
                DriverName = null,
                DriverId = null,
                LoggedIn = null,
                AdditionalData = null,
                TicketId = MaterialJobId.ToString(),
                TicketNumber = TicketNumber,
                TicketTypeId = ((int)Core.MobileApplicationType.ZalroNiaMaterialsMobile).ToString("d"),
                CurrentLoggedInTypeId = null
            };

            MetaData = mp;
            // MetaData is assigned before the outcome is computed, so it stays set even when
            // SetIZalroniaInboundMessageOutcome throws.
            SetIZalroniaInboundMessageOutcome(dc);
        }
    }
}
