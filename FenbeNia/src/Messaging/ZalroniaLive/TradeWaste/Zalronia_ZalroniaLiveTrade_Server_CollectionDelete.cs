/*
 * Holds a collection id, a creation time and a username; Created stays DateTime.MinValue until
 * set.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Server_CollectionDelete
    {
        public long CollectionId { get; set; }
        public DateTime Created { get; set; }
        public string Username { get; set; }
    }
}
