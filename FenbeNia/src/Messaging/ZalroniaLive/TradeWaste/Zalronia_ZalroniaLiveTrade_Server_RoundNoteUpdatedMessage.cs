/*
 * Defines a server notice that one round note changed, along with the note record it wraps.
 * RoundNote stays null until set.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Server_RoundNoteUpdated
    {
        public RoundNoteData RoundNote { get; set; }

        public Zalronia_ZalroniaLiveTrade_Server_RoundNoteUpdated()
        {

        }
    }

    public class RoundNoteData
    {
        public int RoundNoteId { get; set; }
        public int RoundId { get; set; }
        public string Note { get; set; }
        public DateTime? Timestamp { get; set; }
        public string Username { get; set; }
        /// <summary>
        /// Deleted is non-nullable, so a note that never sets it reads as not deleted.
        /// </summary>
        public bool Deleted { get; set; }

        public RoundNoteData()
        {

        }
    }
}
