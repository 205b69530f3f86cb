/*
 * Holds three ids as 64-bit longs, wider than the int RoundId in the other classes.
 */
namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Server_JobDeleted
    {
        public long JobId { get; set; }
        public long AddressId { get; set; }
        public long RoundId { get; set; }
    }
}
