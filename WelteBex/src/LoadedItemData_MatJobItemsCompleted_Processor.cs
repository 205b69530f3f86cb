/*
 * Copies the loading results from each loaded item in a completion message onto the material job
 * item with the matching id. Message items with no matching material job item are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using Zalronia.DataBase;

namespace Zalronia.MobileMessageServer
{
    public class LoadedItemData_MatJobItemsCompleted_Processor
    {
        public static void RunLoadedDataItemProcessor(Zalronia_Banksman_Mobile_LoadingTicketCompleteProcessor processorData,
            List<MaterialJobItem> MatJobItems, LoadTicketDataAudit Audit)
        {

            foreach (LoadedItemData itemData in processorData.Message.LoadedItems)
            {
                // If the message lists the same material item twice, the later entry overwrites
                // the earlier one.
                var currentMatJobItem = MatJobItems.FirstOrDefault(mji => mji.Id == itemData.MaterialItemId);

                if (currentMatJobItem != null)
                {
                    currentMatJobItem.LoadingItemExceptionId = itemData.LoadingExceptionId;
                    currentMatJobItem.LoadingItemNotes = itemData.Notes;
                    currentMatJobItem.LoadingQuantity = itemData.LoadedQuantity;
                }
            }
        }
    }
}
