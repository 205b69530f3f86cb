/*
 * Carries one display row of the Transactions grid as settable properties. The constructor fixes
 * two flags, and every other value is filled in afterwards. Unlike TransactionsItemRowBaseVM,
 * several values are kept here as text: VatRate, DocumentId and Deleted are numbers or flags on
 * the base row. The event and item types are held as the EventType and ItemType enums rather than
 * ids.
 */
using System;
using Zalronia.Core.Transaction;

namespace FenbeNia.Models.Transactions
{
    /// <summary>
    /// One row of the Transactions grid (TransactionsPageHelper.GetTransactionsForGrid). The Show*/Enable*
    /// values are display styles ("block" or "none").
    /// </summary>
    public class TransactionsItemRowVM
    {
        /// <summary>
        /// There is no parameterless constructor, so showEdit and purchasingEnabled must be
        /// supplied when a row is built. Both stay settable afterwards.
        /// </summary>
        public TransactionsItemRowVM(bool showEdit, bool purchasingEnabled)
        {
            ShowEdit = showEdit;
            PurchasingEnabled = purchasingEnabled;
        }

        public bool ShowEdit { get; set; }
        public bool PurchasingEnabled { get; set; }

        public long Id { get; set; }
        public long TransactionId { get; set; }
        public string TicketNo { get; set; }
        /// <summary>
        /// TicketNoNumeric is a separate long beside the text TicketNo, and nothing here derives
        /// one from the other.
        /// </summary>
        public long TicketNoNumeric { get; set; }
        public string WeighbridgeBatchTicketNo { get; set; }
        public string TippTicketNo { get; set; }
        public int? AddId { get; set; }
        public DateTime? Date { get; set; }
        public EventType? Type { get; set; }
        public ItemType? ItemType { get; set; }

        public string Outlet { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public string Unit { get; set; }
        public string WasteType { get; set; }
        public decimal? Qty { get; set; }
        public decimal? NetWeight { get; set; }

        public string InvId { get; set; }
        public string Invoiced { get; set; }
        public bool Invoiceable { get; set; }
        public bool InvoiceableSelfBill { get; set; }
        public string DocumentId { get; set; }
        public long? InvoiceId { get; set; }
        public long? HaulierSelfBilledDocId { get; set; }
        public long? PurchaseDocId { get; set; }
        public long? SpreadingSelfBilledDocId { get; set; }
        public bool HasBeenCredited { get; set; }

        public decimal? UnitPrice { get; set; }
        public string VatRate { get; set; }
        public decimal? HaulSell { get; set; }
        public decimal? Tax { get; set; }
        public decimal? TotalPrice { get; set; }
        public decimal? BPPU { get; set; }
        public decimal? TotalProductPrice { get; set; }
        /// <summary>
        /// BuyOrSell is a non-nullable char, so an unset row holds the '\0' character.
        /// </summary>
        public char BuyOrSell { get; set; }

        public bool OnHold { get; set; }
        public string OnHoldStatus { get; set; }
        public string ShowOnHold { get; set; }
        public string ShowNetWeight { get; set; }
        public string EnableDelete { get; set; }
        public string Deleted { get; set; }
        public string ExtraInfo { get; set; }
        public string ExtraInfoIcon { get; set; }
        public string FromPortal { get; set; }
        public string PortalIcon { get; set; }
    }
}
