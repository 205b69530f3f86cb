/*
 * Carries nullable round, address and job ids, an order, a name and a first address line as plain
 * settable properties without logic.
 */
namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class RoundAddressSortKey
    {
        public int? RoundId { get; set; }
        public int? AddressId { get; set; }
        private long? _JobId;

        public long? JobId
        {
            get { return _JobId; }
            set { _JobId = value; }
        }

        public int? Order { get; set; }

        public string Name { get; set; }

        public string Line1 { get; set; }
    }
}
