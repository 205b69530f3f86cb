/*
 * Holds a disposal-complete message as plain settable properties; RoundId, DisposalOutletId and
 * WasteTypeId are non-nullable, so an unset one reads as 0.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Mobile_DisposalComplete
    {
        public string DeviceIdentifier { get; set; }
        public int RoundId { get; set; }
        public int? VehicleId { get; set; }
        public int? DriverId { get; set; }
        /// <summary>
        /// Both site times are non-nullable, so an unset one reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime TimeOnDisposalSite { get; set; }
        public DateTime TimeOffDisposalSite { get; set; }
        public int DisposalOutletId { get; set; }
        public string DisposalTicketNumber { get; set; }
        public decimal? NetWeight { get; set; }
        public int WasteTypeId { get; set; }
    }
}
