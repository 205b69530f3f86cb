/*
 * Shapes the reply to the Part 2 request, mirroring its nine members one for one: a skip job,
 * permits, skip job charges, a payment, a card transaction, a transaction with its items, and an
 * invoice with its items. Each record returns nullable PortalId and ZalroniaId. Several also add
 * Wid fields that name related records, such as TransactionItem.TransactionWid or
 * InvoiceItem.InvoiceWid and TransactionItemWid, which let a caller link the returned records
 * together.
 */
using System.Collections.Generic;

namespace LanbeZo
{
    public class CashSalesPart2Response
    {
        /// <summary>
        /// Creates all nine members, so a fresh response has empty lists and no null records before
        /// anything fills it.
        /// </summary>
        public CashSalesPart2Response()
        {
            SkipJob = new CashSalesPart2ResponseSkipJob();
            Permits = new List<CashSalesPart2ResponsePermit>();
            SkipJobCharges = new List<CashSalesPart2ResponseSkipJobCharge>();
            Payment = new CashSalesPart2ResponsePayment();
            CreditCardTransaction = new CashSalesPart2ResponseCreditCardTransaction();
            Transaction = new CashSalesPart2ResponseTransaction();
            TransactionItems = new List<CashSalesPart2ResponseTransactionItem>();
            Invoice = new CashSalesPart2ResponseInvoice();
            InvoiceItems = new List<CashSalesPart2ResponseInvoiceItem>();
        }

        public CashSalesPart2ResponseSkipJob SkipJob { get; set; }
        public List<CashSalesPart2ResponsePermit> Permits { get; set; }
        public List<CashSalesPart2ResponseSkipJobCharge> SkipJobCharges { get; set; }
        public CashSalesPart2ResponsePayment Payment { get; set; }

        public CashSalesPart2ResponseCreditCardTransaction CreditCardTransaction { get; set; }

        public CashSalesPart2ResponseTransaction Transaction { get; set; }
        public List<CashSalesPart2ResponseTransactionItem> TransactionItems { get; set; }
        public CashSalesPart2ResponseInvoice Invoice { get; set; }
        public List<CashSalesPart2ResponseInvoiceItem> InvoiceItems { get; set; }
    }

    /// <summary>
    /// Like Part 1, each response type pairs PortalId with ZalroniaId so the caller can match every
    /// record it sent to the one created for it.
    /// </summary>
    public class CashSalesPart2ResponseSkipJob
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }

        /// <summary>
        /// Unlike the id pair, OrderWid, WasteTypeWid and TimeslotWid are non-nullable, so they
        /// hold 0 unless set. TicketNo comes back as a string.
        /// </summary>
        public long OrderWid { get; set; }
        public string TicketNo { get; set; }
        public int WasteTypeWid { get; set; }
        public int TimeslotWid { get; set; }
    }

    public class CashSalesPart2ResponsePermit
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }
    }

    public class CashSalesPart2ResponseSkipJobCharge
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }

        /// <summary>
        /// SkipJobWid is a non-nullable long, while the SkipJobWid on the transaction reply is a
        /// long?.
        /// </summary>
        public long SkipJobWid { get; set; }
    }

    public class CashSalesPart2ResponsePayment
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }
    }

    public class CashSalesPart2ResponseCreditCardTransaction
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }
    }

    /// <summary>
    /// Transaction reply. Every Wid field here is a long?, so any of these links can come back null
    /// rather than 0.
    /// </summary>
    public class CashSalesPart2ResponseTransaction
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }

        public string TicketNo { get; set; }
        public long? AccountWid { get; set; }
        public long? AddressWid { get; set; }
        public long? CollectionWid { get; set; }
        public long? MaterialJobWid { get; set; }
        public long? MaterialOrderWid { get; set; }
        public long? RMCJobWid { get; set; }
        public long? SkipJobWid { get; set; }
        public long? SkipOrderWid { get; set; }
        public long? WeighbridgeWid { get; set; }
        public long? TimeslotWid { get; set; }
    }

    public class CashSalesPart2ResponseTransactionItem
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }

        public long? InvoiceWid { get; set; }
        public long? OutletWid { get; set; }
        public long? ProductWid { get; set; }
        public long? TransactionWid { get; set; }
    }

    public class CashSalesPart2ResponseInvoice
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }

        public long? AccountWid { get; set; }
        public long? DocumentId { get; set; }
    }

    public class CashSalesPart2ResponseInvoiceItem
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }

        /// <summary>
        /// An invoice item points to its invoice, address, product and transaction item, each
        /// through an optional Wid field.
        /// </summary>
        public long? InvoiceWid { get; set; }
        public long? AddressWid { get; set; }
        public long? ProductWid { get; set; }
        public long? TransactionItemWid { get; set; }
    }
}
