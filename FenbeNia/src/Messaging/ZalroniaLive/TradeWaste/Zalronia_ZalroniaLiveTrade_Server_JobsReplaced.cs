/*
 * Carries a server message that replaces a round's job list. Both constructors stamp Created with
 * DateTime.Now, which is local time, and start Jobs empty.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Server_JobsReplaced
    {
        public long RoundId { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public List<JobData> Jobs { get; set; }

        public Zalronia_ZalroniaLiveTrade_Server_JobsReplaced()
        {
            Created = DateTime.Now;
            Jobs = new List<JobData>();
        }

        /// <summary>
        /// Also sets the creator and the round id. The parameterless constructor leaves CreatedBy
        /// null and RoundId zero.
        /// </summary>
        public Zalronia_ZalroniaLiveTrade_Server_JobsReplaced(string Creator, long thisRoundId)
        {
            CreatedBy = Creator;
            RoundId = thisRoundId;
            Created = DateTime.Now;
            Jobs = new List<JobData>();
        }
    }
}
