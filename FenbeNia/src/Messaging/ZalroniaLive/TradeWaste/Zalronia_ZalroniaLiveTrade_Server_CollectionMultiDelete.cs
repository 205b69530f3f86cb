/*
 * Server message that names collections for deletion, with the time it was created and the user
 * name.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class Zalronia_ZalroniaLiveTrade_Server_CollectionMultiDelete
    {
        public const int MINIMUM_ANDROID_VERSION = 623;
        public DateTime Created { get; set; }
        public string UserName { get; set; }
        public List<long> CollectionIds { get; set; }

        /// <summary>
        /// The list starts empty rather than null, so ids can be added right away.
        /// </summary>
        public Zalronia_ZalroniaLiveTrade_Server_CollectionMultiDelete()
        {
            CollectionIds = new List<long>();
        }
    }
}
