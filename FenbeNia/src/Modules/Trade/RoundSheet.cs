using System.Collections.Generic;

namespace FenbeNia.Modules.Trade
{
    /// <summary>
    /// One round's sheet for the driver: its title and the stops in order.
    /// </summary>
    public class RoundSheet
    {
        public RoundSheet()
        {
            Items = new List<RoundSheetItem>();
        }

        public string Title { get; set; }
        public List<RoundSheetItem> Items { get; set; }
    }

    /// <summary>
    /// One stop of a round sheet: the account and address served, the product and bins to
    /// empty, its notes, and the risks (ids of their icons) at the address.
    /// </summary>
    public class RoundSheetItem
    {
        public RoundSheetItem()
        {
            RiskIds = new List<int>();
        }

        public int? Order { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
        public int? AddressId { get; set; }
        public string AddressFull { get; set; }
        public string AddressTown { get; set; }
        public string ManualContractRef { get; set; }
        public string Product { get; set; }
        public string ServiceCode { get; set; }
        public string UnitOfSale { get; set; }
        public string UnitOfSaleDesc { get; set; }
        public string WasteType { get; set; }
        public string WasteTypeDesc { get; set; }
        public int BinQty { get; set; }
        public string Frequency { get; set; }
        public string Status { get; set; }
        public string OnStop { get; set; }
        public string KeyCustomer { get; set; }
        public string OfficeNotes { get; set; }
        public string SuspensionNotes { get; set; }
        public List<int> RiskIds { get; set; }
    }
}
