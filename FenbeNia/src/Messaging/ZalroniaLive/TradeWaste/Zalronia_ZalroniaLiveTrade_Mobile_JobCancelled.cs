/*
 * Holds one job-cancellation record in public settable properties with no validation, so the
 * strings and byte arrays stay null until a caller assigns them.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Mobile_JobCancelled
    {
        public string DeviceIdentifier { get; set; }
        public long JobId { get; set; }
        public int RoundId { get; set; }
        public int SiteAddressId { get; set; }
        /// <summary>
        /// Nullable, unlike RoundId and SiteAddressId, so the vehicle and driver can be left
        /// unrecorded.
        /// </summary>
        public int? VehicleId { get; set; }
        public int? DriverId { get; set; }
        public DateTime TimeCancelled { get; set; }
        public int CancellationTypeId { get; set; }
        public string DriverFeedback { get; set; }
        public string CustomerSignedBy { get; set; }
        public byte[] CustomerSignature { get; set; }
        public byte[] DriverSignature { get; set; }

    }
}
