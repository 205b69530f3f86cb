/*
 * Shapes the reply to the Part 1 request. It holds one account, address, contact, quote and skip
 * order, plus lists of quote items and skip order charges. Each is a small record with PortalId
 * and ZalroniaId and, for some, a returned number such as AccountNumber, AddressNo, QuoteNo or
 * OrderNo. The constructor creates all seven members, so a new response has empty lists and no
 * null records, and there is no portal user entry.
 */
using System.Collections.Generic;

namespace LanbeZo
{
    /// <summary>
    /// 'Polymorphic' class for the reponse to the Part 1 request
    /// </summary>
    public class CashSalesPart1Response
    {
        public CashSalesPart1Response()
        {
            Account = new CashSalesPart1ResponseAccount();
            Address = new CashSalesPart1ResponseAddress();
            Contact = new CashSalesPart1ResponseContact();
            Quote = new CashSalesPart1ResponseQuote();
            QuoteItems = new List<CashSalesPart1ResponseQuoteItem>();
            SkipOrder = new CashSalesPart1ResponseSkipOrder();
            SkipOrderCharges = new List<CashSalesPart1ResponseSkipOrderCharge>();
        }

        public CashSalesPart1ResponseAccount Account { get; set; }
        public CashSalesPart1ResponseAddress Address { get; set; }
        public CashSalesPart1ResponseContact Contact { get; set; }
        public CashSalesPart1ResponseQuote Quote { get; set; }
        public List<CashSalesPart1ResponseQuoteItem> QuoteItems { get; set; }
        public CashSalesPart1ResponseSkipOrder SkipOrder { get; set; }
        public List<CashSalesPart1ResponseSkipOrderCharge> SkipOrderCharges { get; set; }
    }

    /// <summary>
    /// PortalId and ZalroniaId are nullable here, unlike the plain long ZalroniaId on the request
    /// records, so a missing value reads as null rather than 0. The same holds for every response
    /// type in this file.
    /// </summary>
    public class CashSalesPart1ResponseAccount
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }
        public string AccountNumber { get; set; }
    }

    public class CashSalesPart1ResponseAddress
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }
        public string AddressNo { get; set; }
    }

    public class CashSalesPart1ResponseContact
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }
        public long SupplierWid { get; set; }
    }

    public class CashSalesPart1ResponseQuote
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }
        public int? QuoteNo { get; set; }
    }

    /// <summary>
    /// QuoteId is a long? here, wider than the int? QuoteId sent on the quote line.
    /// </summary>
    public class CashSalesPart1ResponseQuoteItem
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }
        public long? QuoteId { get; set; }
    }

    public class CashSalesPart1ResponseSkipOrder
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }
        public string OrderNo { get; set; }
    }

    public class CashSalesPart1ResponseSkipOrderCharge
    {
        public long? PortalId { get; set; }
        public long? ZalroniaId { get; set; }
        public long? SkipOrderWid { get; set; }
    }
}
