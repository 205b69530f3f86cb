/*
 * Pairs a device identifier with a round id, with no logic or validation.
 */
namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Mobile_RequestRound
    {
        public string DeviceIdentifier { get; set; }
        public int RoundId { get; set; }
    }
}
