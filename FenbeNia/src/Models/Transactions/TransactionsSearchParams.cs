/*
 * Gathers every filter, free-text option and grid setting of a Transactions search in one mutable
 * object. The constructor starts the three list filters empty, so callers can add to them straight
 * away. The ticket number range is kept as the text the user typed. TicketNoStart and TicketNoEnd
 * parse that text through ToTicketNumber on every read, so they always reflect the current
 * strings.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Models.Transactions
{
    /// <summary>
    /// Search parameters of the Transactions page and its exports (TransactionsPageHelper.GetTransactionsQuery).
    /// A null or empty parameter applies no filter.
    /// </summary>
    public class TransactionsSearchParams
    {
        /// <summary>
        /// The lists start empty rather than null, so Add can be called at once and an untouched
        /// search filters on none of them.
        /// </summary>
        public TransactionsSearchParams()
        {
            EventTypeIds = new List<int>();
            OutletIds = new List<int>();
            IgnoreTicketNos = new List<string>();
        }

        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }

        public int? AccountId { get; set; }
        public string AccountNo { get; set; }
        public int? AddressId { get; set; }
        public string AddressNo { get; set; }

        public List<int> EventTypeIds { get; set; }
        public int? EventItemTypeId { get; set; }
        public long? DocumentId { get; set; }
        public int? ProductId { get; set; }
        public string WasteTypeCode { get; set; }
        public string UnitOfSaleCode { get; set; }
        public List<int> OutletIds { get; set; }
        public string VehicleReg { get; set; }
        public string BuyOrSell { get; set; }

        public bool TransactionTBC { get; set; }
        public bool TransactionInQuery { get; set; }
        public bool ExcludeInternalItems { get; set; }

        /// <summary>
        /// The start and end strings are kept as typed. The numeric TicketNoStart and TicketNoEnd
        /// are only derived from them and cannot be set.
        /// </summary>
        public bool TicketNoIsAlphanumeric { get; set; }
        public bool IgnoreOriginalTicketNo { get; set; }
        public string TicketNoStartString { get; set; }
        public string TicketNoEndString { get; set; }

        /// <summary>
        /// TicketNoStartString as a number; null when it is empty or not a whole number.
        /// </summary>
        public long? TicketNoStart
        {
            get { return ToTicketNumber(TicketNoStartString); }
        }

        /// <summary>
        /// Same parsing as TicketNoStart, applied to TicketNoEndString. The two ends are parsed
        /// independently, so one can be null while the other has a value.
        /// </summary>
        public long? TicketNoEnd
        {
            get { return ToTicketNumber(TicketNoEndString); }
        }

        public List<string> IgnoreTicketNos { get; set; }

        public bool? ShowInvoiced { get; set; }
        public bool? CanInvoice { get; set; }
        public bool? FromPortal { get; set; }

        // "0" non deleted, "1" both, "2" deleted only
        public string ShowDeleted { get; set; }

        public int? UserCompanyId { get; set; }
        public int? CompanyId { get; set; }
        public int? SelfContainedChargeRunTrackerId { get; set; }
        public int? BatchId { get; set; }

        public string FreeText { get; set; }
        public bool FreeText_SearchAccountNo { get; set; }
        public bool FreeText_SearchAccountName { get; set; }
        public bool FreeText_SearchCollectionAddressNo { get; set; }
        public bool FreeText_SearchCollectionAddressName { get; set; }
        public bool FreeText_SearchCollectionAddress1 { get; set; }
        public bool FreeText_SearchCollectionAddress2 { get; set; }
        public bool FreeText_SearchCollectionPostcode { get; set; }
        public bool FreeText_SearchTransactionAssociatedTicketNos { get; set; }
        public bool FreeText_SearchCustomerOrderNo { get; set; }
        public bool FreeText_SearchTicketNo { get; set; }
        public bool FreeText_SearchOriginalTicketNo { get; set; }
        public bool FreeText_SearchHaulierRef { get; set; }
        public bool FreeText_SearchBatchTicketNo { get; set; }
        public bool FreeText_SearchSupplierFromTicketNo { get; set; }
        public bool FreeText_SearchTipTicketNo { get; set; }

        // grid
        public string DefaultSortBy { get; set; }
        public bool ShowEdit { get; set; }
        public bool PurchasingEnabled { get; set; }
        public bool EnableLimeSpreading { get; set; }

        /// <summary>
        /// The input is trimmed before parsing, so " 00123 " gives 123. The following all fail
        /// TryParse and give null: "12A", a decimal such as "1.5", and a number beyond the range of
        /// long. Null, empty and whitespace-only input give null as well.
        /// </summary>
        private static long? ToTicketNumber(string value)
        {
            long number;
            if (!String.IsNullOrWhiteSpace(value) && long.TryParse(value.Trim(), out number))
            {
                return number;
            }
            return null;
        }
    }
}
