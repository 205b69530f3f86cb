/*
 * Holds one quote's header details (contacts, sales rep, account and delivery addresses) together
 * with its item lines. The money totals are not stored; each one is recomputed from QuoteItems
 * every time it is read, so it always matches the list's current contents. Two helpers turn the
 * account or delivery address fields into multi-line text, leaving out blank parts.
 */
using Zalronia.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zalronia.Reporting.Quotes
{
    public class QuoteData
    {
        /// <summary>
        /// Starts as an empty list, so every total on a new quote reads 0 rather than failing on a
        /// null list.
        /// </summary>
        public List<QuoteItemData> QuoteItems = new List<QuoteItemData>();

        public int Id;
        public int? QuoteNumber;
        public string QuoteType;
        public string Status;
        public DateTime? StartDate;
        public bool CashQuote;

        public int? SalesRepId;
        public string SalesRepName;
        public string SalesRepTelephone;
        public string SalesRepEmail;

        public string QuoteContactName;
        public string QuoteContactTel;
        public string QuoteContactEmail;

        public int? AccountId;
        public string AccountAddressName;
        public string AccountAddressLine1;
        public string AccountAddressLine2;
        public string AccountAddressLine3;
        public string AccountAddressTown;
        public string AccountAddressPostcode;

        public int? DeliveryAddressId;
        public string DeliveryAddressName;
        public string DeliveryAddressLine1;
        public string DeliveryAddressLine2;
        public string DeliveryAddressLine3;
        public string DeliveryAddressTown;
        public string DeliveryAddressPostcode;

        public string SiteContactName;
        public string SiteContactTel;
        public string SiteContactEmail;

        /// <summary>
        /// Sums the Goods of every item on each read. For example, items with Goods 10.00 and 5.50
        /// give 15.50, and an empty list gives 0.
        /// </summary>
        public decimal GoodsTotal
        {
            get { return QuoteItems.Sum(q => q.Goods); }
        }

        public decimal NettTotal
        {
            get { return QuoteItems.Sum(q => q.Nett); }
        }

        public decimal TaxTotal
        {
            get { return QuoteItems.Sum(q => q.TaxAmount); }
        }

        public decimal VATTotal
        {
            get { return QuoteItems.Sum(q => q.VATAmount); }
        }

        public decimal Total
        {
            get { return QuoteItems.Sum(q => q.Total); }
        }

        /// <summary>
        /// Appends each non-empty part followed by a line terminator, in name-to-postcode order.
        /// The result therefore ends with a newline; for example, only a name "A" and a postcode
        /// "B" give "A", newline, "B", newline. When all parts are blank it returns an empty
        /// string.
        /// </summary>
        public string GetAccountAddressString()
        {
            StringBuilder strAddress = new StringBuilder();
            if (!string.IsNullOrEmpty(AccountAddressName)) strAddress.AppendLine(AccountAddressName);
            if (!string.IsNullOrEmpty(AccountAddressLine1)) strAddress.AppendLine(AccountAddressLine1);
            if (!string.IsNullOrEmpty(AccountAddressLine2)) strAddress.AppendLine(AccountAddressLine2);
            if (!string.IsNullOrEmpty(AccountAddressLine3)) strAddress.AppendLine(AccountAddressLine3);
            if (!string.IsNullOrEmpty(AccountAddressTown)) strAddress.AppendLine(AccountAddressTown);
            if (!string.IsNullOrEmpty(AccountAddressPostcode)) strAddress.AppendLine(AccountAddressPostcode);
            return strAddress.ToString();
        }

        /// <summary>
        /// Works the same way as GetAccountAddressString but uses the delivery fields; the site
        /// contact fields are not included.
        /// </summary>
        public string GetDeliveryAddressString()
        {
            StringBuilder strAddress = new StringBuilder();
            if (!string.IsNullOrEmpty(DeliveryAddressName)) strAddress.AppendLine(DeliveryAddressName);
            if (!string.IsNullOrEmpty(DeliveryAddressLine1)) strAddress.AppendLine(DeliveryAddressLine1);
            if (!string.IsNullOrEmpty(DeliveryAddressLine2)) strAddress.AppendLine(DeliveryAddressLine2);
            if (!string.IsNullOrEmpty(DeliveryAddressLine3)) strAddress.AppendLine(DeliveryAddressLine3);
            if (!string.IsNullOrEmpty(DeliveryAddressTown)) strAddress.AppendLine(DeliveryAddressTown);
            if (!string.IsNullOrEmpty(DeliveryAddressPostcode)) strAddress.AppendLine(DeliveryAddressPostcode);
            return strAddress.ToString();
        }
    }
}
