/*
 * Message wrapping a list of stock items, and the constructor starts it empty so items can be
 * added at once.
 */
using System.Collections.Generic;
using System.Data.Linq;

namespace FenbeNia.Messaging.Shared
{
    public class Zalronia_StockControlList
    {
        public Zalronia_StockControlList()
        {
            StockItems = new List<StockItemData>();
        }

        public List<StockItemData> StockItems { get; set; }
    }
}
