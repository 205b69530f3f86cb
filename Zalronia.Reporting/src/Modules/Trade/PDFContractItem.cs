/*
 * Holds the data for one contract that PDFContractHelper2 prints: agreement fields, the customer
 * account's name and address lines, an Address and a Supplier from PDFBase, and a list of
 * TradeItem rows, each able to list DayItem entries. The constructors create these nested objects
 * and lists, so a new instance starts with none of them null.
 */
using System;
using System.Collections.Generic;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Trade
{
    public class PDFContractItem : PDFBase
    {
        public long Id { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string InvoiceFrequency { get; set; }
        public string DutyOfCarecharge { get; set; }
        public string DirectDebitCustomer { get; set; }
        public string Contact { get; set; }
        public string ContactPosition { get; set; }
        public string ContactTelephone { get; set; }
        public string ContractNo { get; set; }
        public string CustomerOrderRef { get; set; }

        public string Account { get; set; }
        public string AccountAddLn1 { get; set; }
        public string AccountAddLn2 { get; set; }
        public string AccountAddLn3 { get; set; }
        public string AccountAddTown { get; set; }
        public string AccountAddCounty { get; set; }
        public string AccountAddPostcode { get; set; }

        public PDFBase.Address Address { get; set; }
        public PDFBase.Supplier Supplier { get; set; }
        public List<TradeItem> ContractItems { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// One service line of a contract. The helper prints its text fields unchanged in the
        /// service table, and a null QtyOfBins prints as blank.
        /// </summary>
        public class TradeItem
        {
            public int Id { get; set; }
            public string Product { get; set; }
            public string Unit { get; set; }
            public string WasteType { get; set; }
            public string WasteTypeDesc { get; set; }
            public string Zone { get; set; }
            public string LiftsPerWeek { get; set; }
            public string ProductPrice { get; set; }
            public int? QtyOfBins { get; set; }
            public string PricePerUnit { get; set; }
            public string Frequency { get; set; }
            public string EWCCode { get; set; }
            public List<DayItem> Days { get; set; }
            public string AssumedWeight { get; set; }
            /// <summary>
            /// Starts with an empty Days list, so callers can add to it without a null check.
            /// </summary>
            public TradeItem()
            {
                Days = new List<DayItem>();
            }
        }

        public class DayItem
        {
            public string Day { get; set; }
            public int Collections { get; set; }

        }

        /// <summary>
        /// Address, Supplier and ContractItems start non-null, so a contract with no items still
        /// renders, showing only the service table header.
        /// </summary>
        public PDFContractItem()
        {
            Address = new PDFBase.Address();
            Supplier = new PDFBase.Supplier();
            ContractItems = new List<TradeItem>();
        }
    }
}
