/*
 * Carries units of sale in one message; the constructor starts the list empty, and each
 * UnitOfSaleData holds an id, code, description and a Deleted flag.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Units of sale.
    /// </summary>
    public class Zalronia_UnitOfSaleList
    {
        public Zalronia_UnitOfSaleList()
        {
            UnitsOfSale = new List<UnitOfSaleData>();
        }

        public List<UnitOfSaleData> UnitsOfSale { get; set; }
    }

    public class UnitOfSaleData
    {
        public int UnitOfSaleId { get; set; }
        public bool Deleted { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
