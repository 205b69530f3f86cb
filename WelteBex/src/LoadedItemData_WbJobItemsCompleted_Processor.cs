/*
 * Copies the loading results from each loaded item in a completion message onto the weighbridge
 * job item with the matching id. Message items that match no weighbridge job item are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using Zalronia.DataBase;

namespace Zalronia.MobileMessageServer
{
    public class LoadedItemData_WbJobItemsCompleted_Processor
    {
        public static void RunLoadedDataItemProcessor(Zalronia_Banksman_Mobile_LoadingTicketCompleteProcessor processorData,
            List<WeighbridgeJobItem> WbJobItems, LoadTicketDataAudit Audit)
        {

            foreach (LoadedItemData itemData in processorData.Message.LoadedItems)
            {
                // If the message lists the same weighbridge item twice, the later entry overwrites
                // the earlier one.
                var currentWbJobItem = WbJobItems.FirstOrDefault(wbji => wbji.Id == itemData.WeighbridgeItemId);

                if (currentWbJobItem != null)
                {
                    currentWbJobItem.LoadingItemExceptionId = itemData.LoadingExceptionId;
                    currentWbJobItem.LoadingItemNotes = itemData.Notes;
                    currentWbJobItem.LoadingQuantity = itemData.LoadedQuantity;
                }
            }
        }
    }
}
