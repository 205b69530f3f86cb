/*
 * Holds one transaction item row as a flat set of public properties, with no behaviour except
 * HasBeenCredited, which is worked out from CreditTransactionItemId. The properties fall into
 * groups: ticket numbers and event, account and collection address, outlet and product with
 * weights, invoicing flags with document ids, prices, status flags and vehicle details. Nullable
 * properties can be null for an item, while the bool and char ones always carry a value.
 */
using System;

namespace FenbeNia.Models.Transactions
{
    /// <summary>
    /// One transaction item as the Transactions page query projects it (TransactionsPageHelper.GetTransactionsQuery).
    /// </summary>
    public class TransactionsItemRowBaseVM
    {
        public long Id { get; set; }
        public long TransactionId { get; set; }
        public bool IsNonFerrous { get; set; }
        public string TicketNo { get; set; }
        public string OriginalTicketNo { get; set; }
        public string WeighbridgeBatchTicketNo { get; set; }
        public string TippTicketNo { get; set; }
        public DateTime? EventTimestamp { get; set; }
        public int? EventTypeId { get; set; }
        public int? EventItemTypeId { get; set; }

        public int? AccountId { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
        public int? AddressId { get; set; }
        public string CollectionAddressNo { get; set; }
        public string CollectionAddressName { get; set; }
        public string CollectionAddress1 { get; set; }
        public string CollectionAddress2 { get; set; }
        public string CollectionAddress3 { get; set; }
        public string CollectionPostcode { get; set; }
        public string TransCustomerOrderNo { get; set; }
        public string TransItemCustomerOrderNo { get; set; }
        public string ExceptionText { get; set; }

        public int? OutletId { get; set; }
        public string OutletCode { get; set; }
        public int? ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public string UnitOfSaleCode { get; set; }
        public string WasteType { get; set; }
        public string EWCCode { get; set; }
        public string ZoneCode { get; set; }
        public string VatCode { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? Netweight { get; set; }
        public decimal? Grossweight { get; set; }
        public decimal? Tareweight { get; set; }

        /// <summary>
        /// The Create* flags and the document ids below are separate values, and nothing here keeps
        /// a flag and its id in step.
        /// </summary>
        public bool CreateInvoice { get; set; }
        public bool CreateInvoiceSelfBill { get; set; }
        public bool CreateInvoicePurchase { get; set; }
        public bool CreateSpreaderSelfBill { get; set; }
        public long? InvoiceId { get; set; }
        public long? DocumentId { get; set; }
        public long? HaulierSelfBilledDocId { get; set; }
        public long? PurchaseDocId { get; set; }
        public long? SpreadingSelfBilledDocId { get; set; }
        public long? CreditTransactionItemId { get; set; }

        public decimal? UnitPrice { get; set; }
        public decimal? VatRate { get; set; }
        public decimal? HaulSellUnitPrice { get; set; }
        public decimal? HaulSellPrice { get; set; }
        public decimal? Tax { get; set; }
        public decimal? TotalPrice { get; set; }
        public decimal? ProductPrice { get; set; }
        public decimal? TotalProductPrice { get; set; }
        /// <summary>
        /// ProductPriceBuyOrSell is a plain char, so it is never null and an unset value is the
        /// '\0' character. SurchargeBuyOrSell, by contrast, may be null.
        /// </summary>
        public char ProductPriceBuyOrSell { get; set; }
        public char? SurchargeBuyOrSell { get; set; }
        public decimal? CHUnitPrice { get; set; }
        public decimal? CHBuyPrice { get; set; }

        public bool TBC { get; set; }
        public bool Deleted { get; set; }
        /// <summary>
        /// PortalCreated is a nullable bool, so besides true and false it can be null.
        /// </summary>
        public bool? PortalCreated { get; set; }
        public int? InQuery { get; set; }

        public string VehicleReg { get; set; }
        public string VehicleDriver { get; set; }
        public bool PermitRequired { get; set; }
        public string ExtraRef1 { get; set; }

        /// <summary>
        /// The item is linked to the item it credits (CreditTransactionItemId).
        /// </summary>
        public bool HasBeenCredited
        {
            // Any id counts as credited, including 0. Only a null id gives false.
            get { return CreditTransactionItemId.HasValue; }
        }
    }
}
