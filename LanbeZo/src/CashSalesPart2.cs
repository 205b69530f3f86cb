/*
 * Shapes the request body for the second part of a cash sale as plain data. CashSalesPart2 bundles
 * a skip job, its permits and job charges, a payment, a card transaction, a transaction with its
 * items, and an invoice with its items. Records refer to each other only by id fields, so a caller
 * keeps these keys in step. Examples are Payment.SkipJobId, Permit.PaymentId, SkipOrderId and
 * SkipOrderChargeId, SkipJobCharge.PermitId and SkipJobId, and CreditCardTransaction.PaymentId and
 * AccountId.
 */
using System;
using System.Collections.Generic;

namespace LanbeZo
{
    public class CashSalesPart2
    {
        /// <summary>
        /// Builds all nine members, so a new request has no null record and each list starts empty
        /// for permits, charges and items to be added. The public setters still allow any member to
        /// be replaced.
        /// </summary>
        public CashSalesPart2()
        {
            SkipJob = new CashSalesPart2SkipJob();
            Permits = new List<CashSalesPart2Permit>();
            SkipJobCharges = new List<CashSalesPart2SkipJobCharge>();
            Payment = new CashSalesPart2Payment();
            CreditCardTransaction = new CashSalesPart2CreditCardTransaction();
            Transaction = new CashSalesPart2Transaction();
            TransactionItems = new List<CashSalesPart2TransactionItem>();
            Invoice = new CashSalesPart2Invoice();
            InvoiceItems = new List<CashSalesPart2InvoiceItem>();
        }

        public CashSalesPart2SkipJob SkipJob { get; set; }
        public List<CashSalesPart2Permit> Permits { get; set; }
        public List<CashSalesPart2SkipJobCharge> SkipJobCharges { get; set; }
        public CashSalesPart2Payment Payment { get; set; }

        public CashSalesPart2CreditCardTransaction CreditCardTransaction { get; set; }

        public CashSalesPart2Transaction Transaction { get; set; }
        public List<CashSalesPart2TransactionItem> TransactionItems { get; set; }
        public CashSalesPart2Invoice Invoice { get; set; }
        public List<CashSalesPart2InvoiceItem> InvoiceItems { get; set; }
    }


    /// <summary>
    /// Skip job record. Its id fields are non-nullable longs, and it carries both OrderWid and
    /// OrderId. PaymentType and TimeType are ints, and PaymentNett is a decimal that is 0 unless
    /// set.
    /// </summary>
    public class CashSalesPart2SkipJob
    {
        public long SkipJobId { get; set; }
        public long ZalroniaId { get; set; }

        public int JobType { get; set; }
        public string UserName { get; set; }
        public DateTime Date { get; set; }
        public string Notes { get; set; }
        public string CustOrderNo { get; set; }
        public string SiteContact { get; set; }
        public string SiteTel { get; set; }
        public string RequestedByEmail { get; set; }
        public int PaymentType { get; set; }
        public int TimeType { get; set; }
        public long OrderWid { get; set; }
        public long OrderId { get; set; }
        public string WasteAllocation { get; set; }
        public string VehicleScheduleReg { get; set; }
        public decimal PaymentNett { get; set; }
    }

    /// <summary>
    /// Permit record. FromDate and ToDate are nullable, so either end of the period can be left
    /// out. PaymentId, SkipOrderId and SkipOrderChargeId are non-nullable and hold 0 unless set.
    /// PPU is optional, while Qty always has a value, defaulting to 0.
    /// </summary>
    public class CashSalesPart2Permit
    {
        public long PermitId { get; set; }
        public long ZalroniaId { get; set; }

        public long? AccountId { get; set; }
        public long? AddressId { get; set; }
        public int ZalroniaPermitAreaId { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public long PaymentId { get; set; }
        public long SkipOrderId { get; set; }
        public long SkipOrderChargeId { get; set; }
        public decimal? PPU { get; set; }
        public decimal Qty { get; set; }
        public bool Deleted { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public DateTime LastEdited { get; set; }
        public string EditedBy { get; set; }
    }

    /// <summary>
    /// Skip job charge. It holds a non-nullable PermitId and an optional SkipOrderChargeId.
    /// OverrideQty is an int?, so leaving it null is distinct from sending 0.
    /// </summary>
    public class CashSalesPart2SkipJobCharge
    {
        public long SkipJobChargeId { get; set; }
        public long ZalroniaId { get; set; }

        public int? OverrideQty { get; set; }
        public long PermitId { get; set; }
        public long? SkipOrderChargeId { get; set; }
        public int SkipJobId { get; set; }
        public bool Deleted { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public DateTime LastEdited { get; set; }
        public string EditedBy { get; set; }
    }

    /// <summary>
    /// Payment record. Success and Bounced are nullable bools, so each has an unset state besides
    /// true and false. Value is a non-nullable decimal, while BouncedValue is optional.
    /// </summary>
    public class CashSalesPart2Payment
    {
        public long PaymentId { get; set; }
        public long ZalroniaId { get; set; }

        public long SkipJobId { get; set; }
        public long AccountId { get; set; }
        public DateTime? Date { get; set; }
        public int? PaymentTypeId { get; set; }
        public string Name { get; set; }
        public string Reference { get; set; }
        public decimal Value { get; set; }
        public bool? Success { get; set; }
        public bool? Bounced { get; set; }
        public decimal? BouncedValue { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Card transaction record. Apart from Success, the ids and Created, its fields are strings, so
    /// status and check results travel as text without parsing. AccountId and PaymentId are
    /// non-nullable and hold 0 unless set.
    /// </summary>
    public class CashSalesPart2CreditCardTransaction
    {
        public long CreditCardTransactionId { get; set; }
        public long ZalroniaId { get; set; }

        public bool? Success { get; set; }
        public string Currency { get; set; }
        public string Firstname { get; set; }
        public string Surname { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string City { get; set; }
        public string Postcode { get; set; }
        public string Status { get; set; }
        public string StatusDetail { get; set; }
        public string StatusDBDetail { get; set; }
        public string VendorTxCode { get; set; }
        public string VPSTxId { get; set; }
        public string TxAuthNo { get; set; }
        public string SecurityKey { get; set; }
        public string ValidationErrors { get; set; }
        public string ThreeDSecureStatus { get; set; }
        public string AVSCV2Result { get; set; }
        public string AddressResult { get; set; }
        public string CV2Result { get; set; }
        public long AccountId { get; set; }
        public long PaymentId { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
    }

    /// <summary>
    /// Transaction record. It holds two separate address blocks, one for the collection address and
    /// one for the account address, each with its own county field, plus AddressId. EventTimeStamp
    /// is optional, but EventTypeId and TotalPrice default to 0.
    /// </summary>
    public class CashSalesPart2Transaction
    {
        public long TransactionId { get; set; }
        public long ZalroniaId { get; set; }

        public long AccountId { get; set; }
        public string AccountName { get; set; }
        public long AddressId { get; set; }
        public bool CashSale { get; set; }
        public string CollectionAddressName { get; set; }
        public string CollectionAddress1 { get; set; }
        public string CollectionAddress2 { get; set; }
        public string CollectionAddress3 { get; set; }
        public string CollectionAddressCounty { get; set; }
        public string CollectionAddressTown { get; set; }
        public string CollectionAddressPostcode { get; set; }
        public string AccountAddress1 { get; set; }
        public string AccountAddress2 { get; set; }
        public string AccountAddress3 { get; set; }
        public string AccountAddressCounty { get; set; }
        public string AccountAddressTown { get; set; }
        public string AccountAddressPostcode { get; set; }
        public string ContactName { get; set; }
        public string ContactTel { get; set; }
        public string CustomerOrderNo { get; set; }
        public DateTime? EventTimeStamp { get; set; }
        public int EventTypeId { get; set; }
        public string EWCCode { get; set; }
        public string Notes { get; set; }
        public long SkipJobId { get; set; }
        public long SkipOrderId { get; set; }
        public decimal TotalPrice { get; set; }
        public bool Deleted { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public DateTime LastEdited { get; set; }
        public string EditedBy { get; set; }
    }
}
