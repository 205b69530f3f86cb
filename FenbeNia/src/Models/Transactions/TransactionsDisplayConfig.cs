/*
 * Holds the Transactions page's display settings as plain values: the sort field and direction,
 * plus a nested FilterSettings with every filter, kept mostly as text.
 */
using System;

namespace FenbeNia
{
    /// <summary>
    /// The Transactions page's saved display: its filters and sort, stored as XML
    /// (SerializationHelper "transactionsdisplay").
    /// </summary>
    public class TransactionsDisplayConfig
    {
        public TransactionsDisplayConfig()
        {
            // Filters is created here so a new config never has a null Filters, though the setter
            // can still replace it.
            Filters = new FilterSettings();
        }

        public FilterSettings Filters { get; set; }

        /// <summary>
        /// Sort field and direction are free text; nothing here limits them to known values.
        /// </summary>
        public string SortBy { get; set; }

        public string SortWay { get; set; }

        public class FilterSettings
        {
            /// <summary>
            /// Dates and ticket numbers are kept as text, so parsing them, and handling any empty
            /// or malformed value, is left to whoever reads them.
            /// </summary>
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public string Account { get; set; }
            public string Address { get; set; }
            public string Product { get; set; }
            public string WasteType { get; set; }
            public string Unit { get; set; }
            public string Vehicle { get; set; }
            public string Outlet { get; set; }
            public string TransactionType { get; set; }
            public string TransactionItemType { get; set; }
            public string TicketNoStart { get; set; }
            public string TicketNoEnd { get; set; }
            public string IgnoreRange { get; set; }

            // "Yes", "No" or "Both"
            public string CanInvoice { get; set; }
            public string Invoiced { get; set; }
            public string FromPortal { get; set; }
            public string Deleted { get; set; }

            /// <summary>
            /// Plain bools with no "Both" choice, unlike the text flags above.
            /// </summary>
            public bool TBC { get; set; }
            public bool InQuery { get; set; }
            public bool ExcludeInternalItems { get; set; }

            /// <summary>
            /// FreeText is a single string; each Search flag below is a separate switch, and none
            /// of them depends on FreeText in this class.
            /// </summary>
            public string FreeText { get; set; }
            public bool SearchAccountNo { get; set; }
            public bool SearchAccountName { get; set; }
            public bool SearchAddressNo { get; set; }
            public bool SearchAddressName { get; set; }
            public bool SearchAddress1 { get; set; }
            public bool SearchAddress2 { get; set; }
            public bool SearchPostcode { get; set; }
            public bool SearchAssociatedTicketNos { get; set; }
            public bool SearchCustomerOrderNo { get; set; }
            public bool SearchTicketNo { get; set; }
            public bool SearchOriginalTicketNo { get; set; }
            public bool SearchHaulierRef { get; set; }
            public bool SearchBatchTicketNo { get; set; }
            public bool SearchSupplierFromTicketNo { get; set; }
            public bool SearchTipTicketNo { get; set; }
        }
    }
}
