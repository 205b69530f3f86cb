using System;
using System.Collections.Generic;

namespace FenbeNia.Models.External
{
    /// <summary>
    /// Outbound webhook messages still waiting to be sent, counted per table and day from DateFrom.
    /// Table, where set, limits the count to one table.
    /// </summary>
    public class ExternalMessagesVM
    {
        public ExternalMessagesVM()
        {
            Items = new List<ExternalMessagesItemsVM>();
        }

        public string DateFrom { get; set; }
        public string Table { get; set; }
        public List<ExternalMessagesItemsVM> Items { get; set; }
        public int Total { get; set; }
    }

    /// <summary>
    /// The number of waiting messages of one table created on one day.
    /// </summary>
    public class ExternalMessagesItemsVM
    {
        public string Table { get; set; }
        public int Count { get; set; }
        public DateTime Created { get; set; }
    }
}
