/*
 * Carries one quote line's product, unit of sale, outlet, haulier supplier and pricing values as
 * plain public fields and computes nothing itself. QuoteData totals its Goods, Nett, TaxAmount,
 * VATAmount and Total across all items.
 */
using Zalronia.Core;
using System;

namespace Zalronia.Reporting.Quotes
{
    public class QuoteItemData
    {
        // quote item
        public int Id;
        public int? ProductId;
        public string ProductCode;
        public string ProductDescription;
        public int? UnitOfSaleId;
        public string UnitOfSaleCode;
        public string UnitOfSaleDescription;

        public int? OutletId;
        public string OutletCode;
        public string OutletName;

        public decimal Quantity;
        public DateTime? StartDate;

        // haulier
        public int? SupplierId;
        public string SupplierCode;
        public string SupplierName;

        // prices
        public decimal ProductPrice;
        public decimal HaulageSell;
        public decimal PricePerUnit;

        public decimal Goods;
        public decimal Nett;

        public string TaxCode;
        public decimal TaxAmount;

        public string VATCode;
        public decimal VATAmount;
        public decimal Total;

        public string CustomerReference;
        public string Notes;
    }
}
