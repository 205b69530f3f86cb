/*
 * Records a mobile stock transfer as a pair of stock entries: the amount added on the destination
 * bay and the same amount negated on the origin bay. Both entries go through one call under the
 * outlet of the origin stock item's bay. A message that fails the guard writes nothing and raises
 * no error.
 */
using System.Collections.Generic;
using System.Linq;
using Welrobex.Messaging.Common;
using FenbeNia;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.DataBase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive
{
    public class BanksmanStockTransferProcessor
    {
        public static void Zalronia_Banksman_Mobile_StockTransfer(IMessage MessageWrapper, Zalronia_Banksman_Mobile_StockTransfer message, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            StockItem stockItem = dc.StockItems.FirstOrDefault(s => s.Id == message.OriginStockItemId);

            // The stock item must exist and have a product, bay and unit, and its bay must have at
            // least one outlet; a zero Value or a null performed time also stops processing, since
            // nothing would be moved.
            if (stockItem != null && stockItem.ProductId != null && stockItem.BayId != null && stockItem.Bay.BayOutlets.Count() > 0 && stockItem.UnitId != null && message.Value != 0 && message.PerformedDateTime != null)
            {
                // Only the first outlet linked to the bay is used, so for a bay with several
                // outlets the entries are posted against whichever one the query returns first.
                Outlet outlet = OutletHelper.GetOutletFromId(stockItem.Bay.BayOutlets.FirstOrDefault().OutletId, dc);

                var entries = new List<StockControlHelper.StockEntry>();

                decimal actualAmount = System.Convert.ToDecimal(message.Value);

                // Product falls back to the stock item's own product when no destination product
                // is given, so the destination entry may carry a different product than the origin
                // entry.
                var entry1 = new StockControlHelper.StockEntry()
                {
                    DateTime = message.PerformedDateTime,
                    ProductId = message.DestinationProductId ?? stockItem.ProductId.Value,
                    UnitId = stockItem.UnitId.Value,
                    BayId = message.DestinationBayId,
                    Notes = !string.IsNullOrWhiteSpace(message.DeviceIdentifier) ? "DeviceIdentifier=" + message.DeviceIdentifier + System.Environment.NewLine + message.Note : message.Note,
                    Addition = true,
                    Value = actualAmount,
                    SourceBayId = message.OriginBayId
                };

                // Both entries are additions, and the origin side subtracts by negating the
                // amount: a Value of 5 gives +5 at the destination bay and -5 at the origin bay.
                var entry2 = new StockControlHelper.StockEntry()
                {
                    DateTime = message.PerformedDateTime,
                    ProductId = stockItem.ProductId.Value,
                    UnitId = stockItem.UnitId.Value,
                    BayId = message.OriginBayId,
                    Notes = !string.IsNullOrWhiteSpace(message.DeviceIdentifier) ? "DeviceIdentifier=" + message.DeviceIdentifier + System.Environment.NewLine + message.Note : message.Note,
                    Addition = true,
                    Value = actualAmount * -1
                };

                entries.Add(entry1);
                entries.Add(entry2);

                // The entries are marked as entered at a scanner and attributed to the user name
                // carried in the message.
                StockControlHelper.AddStockItems(outlet.Id, "", entries, StockEnteredAt.Scanner, null, null, message.UserName, dc);
            }
        }
    }
}
