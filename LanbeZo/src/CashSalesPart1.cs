/*
 * Shapes the request body for the first part of a cash sale as plain data. CashSalesPart1 bundles
 * one account, address, portal user, contact and quote with its line items, plus one skip order
 * with its charges. The records refer to one another only through id fields, so a caller fills
 * those keys consistently before sending. Examples are Contact.AccountId and Contact.AddressId,
 * QuoteItem.QuoteId, SkipOrder.AccountAccountId, AddressAddressId and QuoteId, and
 * SkipOrderCharge.OrderId. Nothing here validates or computes anything, and CashSalesPart1Response
 * holds the matching reply.
 */
using System;
using System.Collections.Generic;

namespace LanbeZo
{
    /// <summary>
    /// 'Polymorphic' class for the Part 1 request
    /// </summary>
    public class CashSalesPart1
    {
        /// <summary>
        /// Creates all eight nested records and lists up front, so a new request has no null member
        /// and callers can set fields or Add items at once. An empty list means no quote items or
        /// no charges are sent. The setters stay public, so any member can still be replaced,
        /// including with null.
        /// </summary>
        public CashSalesPart1()
        {
            Account = new CashSalesPart1Account();
            Address = new CashSalesPart1Address();
            PortalUser = new CashSalesPart1PortalUser();
            Contact = new CashSalesPart1Contact();
            Quote = new CashSalesPart1Quote();
            QuoteItems = new List<CashSalesPart1QuoteItem>();
            SkipOrder = new CashSalesPart1SkipOrder();
            SkipOrderCharges = new List<CashSalesPart1SkipOrderCharge>();
        }

        public CashSalesPart1Account Account { get; set; }
        public CashSalesPart1Address Address { get; set; }
        public CashSalesPart1PortalUser PortalUser { get; set; }
        public CashSalesPart1Contact Contact { get; set; }
        public CashSalesPart1Quote Quote { get; set; }
        public List<CashSalesPart1QuoteItem> QuoteItems { get; set; }
        public CashSalesPart1SkipOrder SkipOrder { get; set; }
        public List<CashSalesPart1SkipOrderCharge> SkipOrderCharges { get; set; }
    }

    /// <summary>
    /// Account record. AccountId is a non-nullable long, so an unset id reads as 0 rather than
    /// null. The key fields on the address, contact, quote, quote item, skip order and charge
    /// records are nullable instead.
    /// </summary>
    public class CashSalesPart1Account
    {
        public long AccountId { get; set; }
        /// <summary>
        /// Each request type carries the portal's own key next to ZalroniaId; the Part 1 response
        /// returns both as PortalId and ZalroniaId so each sent record can be matched to its reply.
        /// </summary>
        public long ZalroniaId { get; set; }

        public string AccountNumber { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Money fields are decimal rather than double, so amounts such as 0.10 are held exactly.
        /// CreditLimit, NotInvoiced and NotPosted hold 0 unless set.
        /// </summary>
        public decimal CreditLimit { get; set; }
        public bool OnStop { get; set; }
        public decimal NotInvoiced { get; set; }
        public decimal NotPosted { get; set; }
        public string NominalAcDefault { get; set; }
        public string NominalCCDefault { get; set; }
        public string NominalDeptDefault { get; set; }
        public string Terms { get; set; }
        public bool GenerateInvoices { get; set; }
        public bool Internal { get; set; }
        public bool DirectDebit { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// LastEdited is a non-nullable DateTime, so if it is never set it holds DateTime.MinValue.
        /// The same is true of every LastEdited and Created field in this file.
        /// </summary>
        public DateTime LastEdited { get; set; }
        public string EditedBy { get; set; }
        public bool CashSalesAc { get; set; }
        public string CompanyId { get; set; }

        public string Mobile { get; set; }
    }

    /// <summary>
    /// Address record. AddressId may be left null, and AreaId and ZoneId are optional ints, while
    /// Live is a plain bool that is false unless set.
    /// </summary>
    public class CashSalesPart1Address
    {
        public long? AddressId { get; set; }
        public long ZalroniaId { get; set; }

        public string AddressNo { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Town { get; set; }
        public string Postcode { get; set; }
        public int? AreaId { get; set; }
        public int? ZoneId { get; set; }
        public bool Live { get; set; }
        public DateTime LastEdited { get; set; }
        public string EditedBy { get; set; }
    }

    /// <summary>
    /// Carries only the portal user's id. The Part 1 response has no matching portal user record,
    /// so nothing comes back for it.
    /// </summary>
    public class CashSalesPart1PortalUser
    {
        public long PortalUserId { get; set; }
    }

    /// <summary>
    /// Contact record. AccountId and AddressId are non-nullable longs that hold 0 unless set, while
    /// ContactId and ContactTypeId may be null.
    /// </summary>
    public class CashSalesPart1Contact
    {
        public long? ContactId { get; set; }
        public long ZalroniaId { get; set; }

        public long AccountId { get; set; }
        public long AddressId { get; set; }
        public int? ContactTypeId { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        public string FirstName { get; set; }
        public string JobTitle { get; set; }
        public string MobileTel { get; set; }
        public bool MonthlyAccountSalesReport { get; set; }
        public bool MonthlyAccountWasteReport { get; set; }
        public string OfficeTel { get; set; }
        public bool ReceiveEmailInvoices { get; set; }
        public bool ReceiveMarketingInfo { get; set; }
        public string Surname { get; set; }
        public string Title { get; set; }
        public bool Deleted { get; set; }
        public DateTime LastEdited { get; set; }
        public string EditedBy { get; set; }
    }

    /// <summary>
    /// Quote record. It keeps its own copy of the delivery address (name, three lines, town,
    /// postcode) next to an optional DeliveryAddressId, so those values are sent even when no
    /// address id is given. JobDate and CollectionDate are nullable.
    /// </summary>
    public class CashSalesPart1Quote
    {
        public int? QuoteId { get; set; }
        public long ZalroniaId { get; set; }

        public int? QuoteNo { get; set; }
        public DateTime? JobDate { get; set; }
        public DateTime? CollectionDate { get; set; }
        public bool CashQuote { get; set; }
        public string ContactEmail { get; set; }
        public string ContactName { get; set; }
        public string ContactTel { get; set; }
        public long? DeliveryAddressId { get; set; }
        public string DeliveryAddressLine1 { get; set; }
        public string DeliveryAddressLine2 { get; set; }
        public string DeliveryAddressLine3 { get; set; }
        public string DeliveryAddressName { get; set; }
        public string DeliveryAddressPostcode { get; set; }
        public string DeliveryAddressTown { get; set; }
        public string QuoteType { get; set; }
        public string Status { get; set; }
        public int? ZalroniaZoneId { get; set; }
        public bool Deleted { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public DateTime LastEdited { get; set; }
        public string EditedBy { get; set; }

        /// <summary>
        /// A nullable bool with three states: true, false, or null when unset.
        /// </summary>
        public bool? PermitEnableYesNoAnswer { get; set; }
        public string SiteContactEmail { get; set; }
        public string SiteContactName { get; set; }
        public string SiteContactTel { get; set; }
    }

    /// <summary>
    /// Quote line. Prices, totals and VAT are nullable decimals, so a line can be sent without
    /// them. ProductId, Quantity, Outletid, UnitOfSaleId and WasteTypeProductId are non-nullable
    /// ints that default to 0. QuoteId is an int?, the same type as CashSalesPart1Quote.QuoteId.
    /// </summary>
    public class CashSalesPart1QuoteItem
    {
        public int? QuoteItemId { get; set; }
        public long ZalroniaId { get; set; }

        public int? QuoteId { get; set; }
        public string CustomerOrderNo { get; set; }
        public bool Converted { get; set; }
        public decimal? Nett { get; set; }
        public int Outletid { get; set; }
        public decimal? PricePerUnit { get; set; }
        public int ProductId { get; set; }
        public decimal? ProductPrice { get; set; }
        public int Quantity { get; set; }
        public decimal? Total { get; set; }
        public int UnitOfSaleId { get; set; }
        public decimal? VatAmount { get; set; }
        public string VatCode { get; set; }
        public int WasteTypeProductId { get; set; }
        public bool Deleted { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public DateTime LastEdited { get; set; }
        public string EditedBy { get; set; }
    }

    /// <summary>
    /// Skip order record. The delivery, exchange, collection, wait-and-load and reposition prices
    /// are non-nullable decimals, so each is 0 unless set. AccountAccountId, AddressAddressId and
    /// QuoteId are non-nullable too, whereas OutletZalroniaId is optional.
    /// </summary>
    public class CashSalesPart1SkipOrder
    {
        public long? OrderId { get; set; }
        public long ZalroniaId { get; set; }

        public string OrderNo { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public string DeliveryTime { get; set; }
        public string Notes { get; set; }

        public bool CashSale { get; set; }
        public string ContactEmail { get; set; }
        public bool ContactEmailSend { get; set; }
        public string ContactMobile { get; set; }
        public string ContactName { get; set; }
        public bool ContactSMSSend { get; set; }
        public string ContactTel { get; set; }
        public string ContainerNo { get; set; }
        public string CustOrderNo { get; set; }
        public string DeliveryAddressName { get; set; }
        public string DeliveryAddressNo { get; set; }
        public string DeliveryAddress1 { get; set; }
        public string DeliveryAddress2 { get; set; }
        public string DeliveryAddress3 { get; set; }
        public string DeliveryAddressTown { get; set; }
        public string DeliveryAddressPostCode { get; set; }
        public decimal DeliveryPrice { get; set; }
        public decimal ExchangePrice { get; set; }
        public decimal CollectionPrice { get; set; }
        public decimal WaitAndLoadPrice { get; set; }
        public decimal RepositionPrice { get; set; }
        public string Directions { get; set; }
        public string OrderedBy { get; set; }
        public string OrderedByEmail { get; set; }
        public bool OrderedByEmailSend { get; set; }
        public bool OrderedBySMSSend { get; set; }
        public string OrderedByTel { get; set; }
        public long? OutletZalroniaId { get; set; }
        public bool PermitRequired { get; set; }
        public string ShortNotes { get; set; }
        /// <summary>
        /// Status and TimeType are plain ints here, while the quote's Status is a string.
        /// </summary>
        public int Status { get; set; }
        public int TimeType { get; set; }
        public int ProductZalroniaId { get; set; }
        public int WasteTypeZalroniaId { get; set; }
        public long AccountAccountId { get; set; }
        public long AddressAddressId { get; set; }
        public int ZoneCodeTypeId { get; set; }
        public int AreaCodeTypeId { get; set; }
        public int QuoteId { get; set; }
        public bool Deleted { get; set; }
        public DateTime LastEdited { get; set; }
        public string EditedBy { get; set; }
    }

    /// <summary>
    /// Charge line on the skip order. Most value fields are nullable, including the flags
    /// PreviousSystemPermit and RequiredCharge, so a charge can be sent with only the values it
    /// has.
    /// </summary>
    public class CashSalesPart1SkipOrderCharge
    {
        public long? SkipOrderChargeId { get; set; }
        public long ZalroniaId { get; set; }

        public long? OrderId { get; set; }
        public long? ProductId { get; set; }
        public DateTime? AssociatedDate { get; set; }
        public decimal? CHPPU { get; set; }
        public string LookupCode { get; set; }
        public long? OutletId { get; set; }
        public decimal? PPU { get; set; }
        public bool? PreviousSystemPermit { get; set; }
        /// <summary>
        /// Qty is a decimal, so fractional quantities can be sent, unlike the int Quantity on a
        /// quote line.
        /// </summary>
        public decimal? Qty { get; set; }
        public string Ref { get; set; }
        public bool? RequiredCharge { get; set; }
        public decimal? Total { get; set; }
        public long? UnitOfSaleId { get; set; }
        public bool Deleted { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public DateTime LastEdited { get; set; }
        public string EditedBy { get; set; }
    }
}
