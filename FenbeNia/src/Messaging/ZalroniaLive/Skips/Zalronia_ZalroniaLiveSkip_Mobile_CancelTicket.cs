/*
 * Handles a mobile message that cancels a skip job.
 * PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome builds MetaData from the
 * message's own fields and then calls SetIZalroniaInboundMessageOutcome, which loads the job
 * through SetSkipsBase and writes the outcome text. The signatures, cancellation type, notes and
 * print-out are carried as data and are not used by these two methods.
 */
using System;
using System.Xml.Serialization;
using Zalronia.DataBase;
using Zalronia.Core;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    #region ZalroniaLiveSkip_Mobile_CancelTicket
    public class Zalronia_ZalroniaLiveSkip_Mobile_CancelTicket : InboundMessageBase_Skips
    {
        public override void SetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            // SetSkipsBase runs before the TimeComplete check, so it is reached even for a message
            // that is then rejected.
            SetSkipsBase(SkipJobId, dc);
            if (TimeComplete != null)
            {
                // Only the last four characters of the device identifier appear in the text, taken
                // through MobileDeviceHelper, and the time is written with UFAN_DATE_TIME_FORMAT.
                OutcomeDescription = String.Format("Skip Job {0} status updated to CANCELLED via Mobile, dId {1} at {2} ", TicketNumber, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier), TimeComplete.Value.ToString(UFAN_DATE_TIME_FORMAT));
            }
            else
            {
                throw new Exception(" A Cancelled job and no complete date time - Not allowed");
            }
        }

        /// <summary>
        /// Created copies TimeComplete, which may be null here. That is not checked until
        /// SetIZalroniaInboundMessageOutcome runs, and that method throws when it is null. This is
        /// the only one of these messages that fills in VehicleRegistration on MetaData.
        /// </summary>
        public override void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            MetaData = new MetaData_MessageProperty()
            {
                Created = TimeComplete,
                VehicleRegistration = VehicleRegistration,
                TicketId = SkipJobId.ToString(),
                TicketNumber = TicketNumber,
                TicketTypeId = MobileApplicationType.MobileApp_Skip.ToString("d")
            };
            SetIZalroniaInboundMessageOutcome(dc);
        }
        public string DeviceIdentifier { get; set; }
        public long SkipJobId { get; set; }
        public string VehicleRegistration { get; set; }
        public string TicketNumber { get; set; }
        public DateTime? TimeComplete { get; set; }
        public int? CancellationTypeId { get; set; }
        public bool NoOneOnSite { get; set; }
        public string CustomerSignedBy { get; set; }
        public Byte[] CustomerSignature { get; set; }
        public string DriverSignedBy { get; set; }
        public Byte[] DriverSignature { get; set; }
        public string PrintOut { get; set; }
        public string NotesMobile { get; set; }
    }
    #endregion

}
