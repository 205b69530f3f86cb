/*
 * A view-model for one transaction's SmartWaste posting state. Along with the stored fields, it
 * builds a failure tooltip and relative links to the transaction, account and address pages, using
 * the row's Id, AccountId and AddressId.
 */
using System;

namespace FenbeNia.Models.Lookups.SmartWaste
{
    public class TransactionVM
    {
        public long Id { get; set; }
        public long TransactionId { get; set; }
        public string TicketNo { get; set; }
        public string EventTimestamp { get; set; }
        public Nullable<long> AccountId { get; set; }
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
        public Nullable<long> AddressId { get; set; }
        public string AddressNo { get; set; }
        public string AddressName { get; set; }
        public Nullable<int> ProductId { get; set; }
        public string ProductCode { get; set; }
        public string WasteTypeCode { get; set; }
        public bool Invoiced { get; set; }
        public string InvoicedText { get; set; }
        public string SmartWasteId { get; set; }
        public string SmartWastePosted { get; set; }
        public string SmartWasteFailedMessage { get; set; }
        public string SmartWasteFailedInfo
        {
            get
            {
                // A null, empty or whitespace-only message gives an empty string, so no hint text
                // appears when nothing failed.
                if (!string.IsNullOrWhiteSpace(SmartWasteFailedMessage))
                {
                    // Two CRLF pairs leave a blank line between the message and the hint. For
                    // example, "Timeout" becomes "Timeout", then an empty line, then "Click for
                    // more information".
                    return SmartWasteFailedMessage + "\r\n\r\nClick for more information";
                }
                return "";
            }
        }
        public bool ForPosting { get; set; }
        public bool Waiting { get; set; }
        public bool Failed { get; set; }
        public bool Posted { get; set; }

        public string TransactionDetailsUrl
        {
            get
            {
                return "/Transactions/TransactionItemDetails.aspx?id=" + Id.ToString();
            }
        }

        public string AccountDetailsUrl
        {
            get
            {
                // ToString on a nullable that has a value gives the plain number. For example,
                // AccountId 42 gives "…AccountDetails.aspx?accountId=42".
                if (AccountId.HasValue)
                {
                    return "/Customers/Accounts/AccountDetails.aspx?accountId=" + AccountId.ToString();
                }
                else
                {
                    // "#" gives a link that stays on the current page when the transaction has no
                    // account.
                    return "#";
                }
            }
        }

        public string AddressDetailsUrl
        {
            get
            {
                // Built the same way as AccountDetailsUrl, with "#" as the fallback when there is
                // no address.
                if (AddressId.HasValue)
                {
                    return "/Customers/Addresses/AddressDetails.aspx?addressId=" + AddressId.ToString();
                }
                else
                {
                    return "#";
                }
            }
        }
    }
}
