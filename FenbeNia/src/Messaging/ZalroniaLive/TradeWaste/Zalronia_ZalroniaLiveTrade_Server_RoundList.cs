/*
 * Carries a server list of rounds with an update mode and description. Rounds starts empty rather
 * than null.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Server_RoundList
    {
        public string UpdateMode { get; set; }
        public string UpdateDescription { get; set; }

        public Zalronia_ZalroniaLiveTrade_Server_RoundList()
        {
            Rounds = new List<RoundData>();
        }

        public List<RoundData> Rounds { get; set; }
    }
}
