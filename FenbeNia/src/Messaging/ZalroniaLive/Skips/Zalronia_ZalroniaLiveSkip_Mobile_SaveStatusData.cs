/*
 * Carries a skip job status report sent from a mobile device and turns it into a metadata record
 * plus a readable outcome line. PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome
 * builds MetaData only from this message's own fields and then calls
 * SetIZalroniaInboundMessageOutcome. That method runs SetSkipsBase with HostId and the data
 * context before it writes OutcomeDescription. The outcome text joins its parts with HTML line
 * breaks.
 */
using System;
using Zalronia.DataBase;
using FenbeNia.Messaging;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    public class Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData : InboundMessageBase_Skips
    {
        public int Id { get; set; }
        public string DeviceIdentifier { get; set; }
        public string TicketNo { get; set; }
        public long HostId { get; set; }
        public DateTime Timestamp { get; set; }
        public Guid? SkipJobGUID { get; set; }
        public string VehicleRegistration { get; set; }
        public string DriverActual { get; set; }
        public double? GPSLatitude { get; set; }
        public double? GPSLongitude { get; set; }
        public string JobStatus { get; set; }
        public string JobNotes { get; set; }
        public bool MobileReceived { get; set; }
        public DateTime? TimeJobSelect { get; set; }
        public DateTime? TimeOnSite { get; set; }
        public DateTime? TimeStart { get; set; }
        public DateTime? TimeStop { get; set; }


        public override void SetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            SetSkipsBase(HostId, dc);
            // Only the helper's result for DeviceIdentifier goes into the text, not the full
            // identifier. For example, TicketNo "T1" and JobStatus "onsite" give "Skip Job T1
            // status updated to ONSITE via Mobile, dId …", followed by the vehicle and driver
            // lines.
            OutcomeDescription = "Skip Job " + TicketNo + " status updated to " + JobStatus.ToUpper() + " via Mobile, dId " + MobileDeviceHelper.GetDeviceIdentifierLast4Chars(DeviceIdentifier)
                        + "<br />On vehicle " + VehicleRegistration
                        + "<br />By driver " + DriverActual;
        }

        public override void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            // Only the creation time, vehicle registration and ticket fields are filled. Every
            // other id, driver and login field stays null, and DriverActual appears only in the
            // outcome text.
            MetaData = new MetaData_MessageProperty()
            {
                Created = Timestamp,
                VehicleScheduleId = null,
                VehicleRegistration = VehicleRegistration,
                VehicleId = null,
                DriverName = null,
                DriverId = null,
                LoggedIn = null,
                AdditionalData = null,
                TicketId = Id.ToString(),
                TicketNumber = TicketNo,
                CurrentLoggedInTypeId = null
            };
            // Runs last, so the outcome is set after MetaData has been assigned.
            SetIZalroniaInboundMessageOutcome(dc);
        }
    }
}
