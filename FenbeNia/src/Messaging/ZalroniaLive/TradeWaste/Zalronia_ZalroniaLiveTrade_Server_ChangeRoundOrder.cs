/*
 * Carries a new address order for one round. The constructor starts the sort-key list empty rather
 * than null.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Server_ChangeRoundOrder
    {
        public int RoundId { get; set; }
        public List<RoundAddressSortKey> RoundAddressSortKeyList { get; set; }

        public Zalronia_ZalroniaLiveTrade_Server_ChangeRoundOrder()
        {
            RoundAddressSortKeyList = new List<RoundAddressSortKey>();
        }
    }
}
