/*
 * Carries a server snapshot of one round, holding its data, notes and jobs. The constructor makes
 * both lists empty, while Round and UpdateMode stay null until set.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Server_RoundInfo
    {
        public Zalronia_ZalroniaLiveTrade_Server_RoundInfo()
        {
            RoundNotes = new List<RoundNoteData>();
            Jobs = new List<JobData>();
        }
        public string UpdateMode { get; set; }
        public RoundData Round { get; set; }
        public List<RoundNoteData> RoundNotes { get; set; }
        public List<JobData> Jobs { get; set; }
        public int RoundId { get; set; }
    }
}
