/*
 * Gathers one transaction item's details for the cross-hire costs edit screen: identifying codes
 * and descriptions, supplier and haulier names, quantities, prices, net and tax values.
 * TransactionItemId ties the edited values back to the item.
 */
namespace FenbeNia.Models.Transactions
{
    /// <summary>
    /// Most figures are preformatted strings for display; only CHUnitPrice and CHBuyPrice are
    /// numeric, so those two prices are the values that can be edited.
    /// </summary>
    public class EditCrossHireCostsVM
    {
        /// <summary>
        /// The only numeric identifier here; the other descriptive fields are text and carry no
        /// key.
        /// </summary>
        public long TransactionItemId { get; set; }

        public string TicketNo { get; set; }
        public string AccountNo { get; set; }
        public string AddressString { get; set; }
        public string OriginalTicketNo { get; set; }
        public string EventType { get; set; }
        public string EventItemType { get; set; }
        public string Date { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public string OutletCode { get; set; }
        public string OutletName { get; set; }
        public string UnitCode { get; set; }
        public string UnitDescription { get; set; }
        public string ContainerCode { get; set; }
        public string ContainerDescription { get; set; }
        public string ZoneCode { get; set; }
        public string ZoneDescription { get; set; }
        public string ActivityCode { get; set; }
        public string SupplierName { get; set; }
        public string HaulierName { get; set; }
        /// <summary>
        /// Nullable, so a missing cross-hire price stays distinct from a price of zero; either
        /// price may be null on its own.
        /// </summary>
        public decimal? CHUnitPrice { get; set; }
        public decimal? CHBuyPrice { get; set; }
        /// <summary>
        /// Quantities are text, so any numeric check on them must parse the string first.
        /// </summary>
        public string Quantity { get; set; }
        public string CHQuantity { get; set; }
        public string ProductPrice { get; set; }
        public string ProductPriceBuyOrSell { get; set; }
        public string TotalProductPrice { get; set; }
        /// <summary>
        /// Haul cost and haul sell each come as a unit price, a unit and a total, all as strings.
        /// </summary>
        public string HaulCostUnitPrice { get; set; }
        public string HaulCostUnit { get; set; }
        public string TotalHaulCost { get; set; }
        public string HaulSellUnitPrice { get; set; }
        public string HaulSellUnit { get; set; }
        public string TotalHaulSell { get; set; }
        public string UnitPrice { get; set; }
        public string UnitPriceOverride { get; set; }
        public string Net { get; set; }
        public string VATRate { get; set; }
        public string Tax { get; set; }
        public string TaxLiable { get; set; }

        public string CompanyCode { get; set; }
    }
}
