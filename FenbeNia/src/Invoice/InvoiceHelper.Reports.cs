/*
 * Holds the row types of the pre-invoicing report. Each AccountOutFixed groups the TransactionOut
 * lines of one account and works out their count and formatted net total on every read. Neither
 * value is stored, so both always follow the current list. TransactionOut carries the fields of
 * one line, with the printed text kept alongside the numeric amounts.
 */
namespace FenbeNia.Invoice
{
    #region Using directives
    using System;
    using System.Collections.Generic;
    using System.Linq;
    #endregion

    public partial class InvoiceHelper
    {
        /// <summary>
        /// One account of the pre-invoicing report with the transactions to be invoiced.
        /// </summary>
        public class AccountOutFixed
        {
            public AccountOutFixed()
            {
                // The list starts empty rather than null, so Total and Count give zero for an
                // account with no lines. Setting Transactions to null through the setter would
                // make both getters throw.
                Transactions = new List<TransactionOut>();
            }

            public List<TransactionOut> Transactions { get; set; }

            public string AccountCode { get; set; }
            public string AccountName { get; set; }

            /// <summary>
            /// The net of all transactions, formatted as currency in the current culture. A
            /// null Nett counts as 0.
            /// </summary>
            public string Total
            {
                get
                {
                    // Computed afresh on each read. Lines with Nett 10.50, null and 4.25 give
                    // 14.75, printed with the current culture's currency symbol and number of
                    // decimal places.
                    return string.Format("{0:C}", Transactions.Sum(t => t.Nett ?? 0));
                }
            }

            public long Count
            {
                get
                {
                    // Counts every line in the list, including those whose Nett is null and which
                    // add nothing to Total.
                    return Transactions.Count();
                }
            }
        }

        /// <summary>
        /// One transaction line of the pre-invoicing report. Quantity, PPU and VATRate are the
        /// printed text; QuantityValue, PPUValue, Nett, Vat, Gross and TotalValue the amounts.
        /// </summary>
        public class TransactionOut
        {
            public long Id { get; set; }
            public string Ticket { get; set; }
            public DateTime? DateIn { get; set; }
            public string Date
            {
                get
                {
                    // A missing DateIn gives an empty string rather than null, so the report
                    // column stays blank. Otherwise the date is printed in the current culture's
                    // short date pattern.
                    return DateIn?.ToShortDateString() ?? "";
                }
            }

            public string Account { get; set; }
            public string AddressNo { get; set; }
            public string Address { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string AddressLine3 { get; set; }
            public string AddressLine4 { get; set; }
            public string AddressTown { get; set; }
            public string AddressPostcode { get; set; }
            public string CustomerOrderNo { get; set; }
            public string HaulierRef { get; set; }
            public string InvoiceNotes { get; set; }

            public string Outlet { get; set; }
            public string Vehicle { get; set; }
            public string Product { get; set; }
            public string ProductDesc { get; set; }
            public string WasteType { get; set; }
            public string Zone { get; set; }
            public string UnitofSale { get; set; }
            public decimal? NetWeight { get; set; }
            public string TimeOnSite { get; set; }
            public string TimeOffSite { get; set; }

            public string Quantity { get; set; }
            public decimal? QuantityValue { get; set; }
            public string PPU { get; set; }
            public decimal? PPUValue { get; set; }
            public string VATCode { get; set; }
            public string VATRate { get; set; }
            public string CurrencySymbol { get; set; }
            public decimal? Nett { get; set; }
            public decimal? Vat { get; set; }
            public decimal? Gross { get; set; }
            public decimal? TotalValue { get; set; }
        }
    }
}
