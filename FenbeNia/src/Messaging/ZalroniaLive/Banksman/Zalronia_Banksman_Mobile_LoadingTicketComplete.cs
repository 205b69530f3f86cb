using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    /// <summary>
    /// A banksman handheld reports that the loading of a ticket is finished: a material job, a
    /// weighbridge job, or a material job on a weighbridge job, with the quantity loaded per item.
    /// </summary>
    public class Zalronia_Banksman_Mobile_LoadingTicketComplete
    {
        public Zalronia_Banksman_Mobile_LoadingTicketComplete()
        {
            LoadedItems = new List<LoadedItemData>();
        }

        public string DeviceIdentifier { get; set; }
        public int LocationId { get; set; }
        public string Username { get; set; }

        public long? MaterialJobId { get; set; }
        public long? WeighbridgeJobId { get; set; }

        public DateTime CompletionTimestamp { get; set; }

        /// <summary>
        /// Comma-separated exception ids; where given, the first one is recorded in place of
        /// LoadingExceptionId.
        /// </summary>
        public string LoadingExceptionIds { get; set; }
        public int? LoadingExceptionId { get; set; }

        public string Notes { get; set; }

        public List<LoadedItemData> LoadedItems { get; set; }
    }
}
