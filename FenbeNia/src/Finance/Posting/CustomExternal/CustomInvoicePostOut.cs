/*
 * Holds one invoice or credit note flattened for posting to an external system: account and
 * delivery addresses, references, VAT totals, credentials and lists of item and nominal lines.
 * Computed properties derive type labels from RunType, a period-end date from InvoiceDate and VAT
 * summaries from the items, so they reflect whatever values are set at the moment they are read.
 * ExternalXmlPostingTemplate reads these properties by name through reflection when filling an XML
 * template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.XPath;
namespace FenbeNia.Finance.Posting.CustomExternal
{
    public class CustomInvoicePostOut
    {
        /// <summary>
        /// Both lists start empty, so ItemCount, VatCodes and the merge loops that enumerate them
        /// work on a new instance; assigning null through the setters would make those reads throw.
        /// </summary>
        public CustomInvoicePostOut()
        {
            InvoiceItems = new List<CustomInvoiceItem>();
            InvoiceNominals = new List<CustomInvoiceNominals>();
        }
        /// <summary>
        /// Always "1", whatever the invoice holds.
        /// </summary>
        public String LineNumber { get { return "1"; } }
        public long Id { get; set; }
        public long? DocumentId { get; set; }
        public long? OriginalDocumentId { get; set; }

        public string CustomerOrderNo { get; set; }
        public string TicketNo { get; set; }

        public Int32? AccountId { get; set; }
        public String AccountCode { get; set; }
        public String AccountName { get; set; }

        public String AccountAddressLine1 { get; set; }
        public String AccountAddressLine2 { get; set; }
        public String AccountAddressTown { get; set; }
        public String AccountAddressCounty { get; set; }
        public String AccountAddressPostcode { get; set; }

        public String AccountContact { get; set; }
        public String AccountTel { get; set; }

        public String DeliveryAddressName { get; set; }

        public String DeliveryAddressLine1 { get; set; }
        public String DeliveryAddressLine2 { get; set; }
        public string DeliveryAddressLine3 { get; set; }
        public String DeliveryAddressTown { get; set; }
        public String DeliveryAddressCounty { get; set; }
        public String DeliveryAddressPostcode { get; set; }

        public decimal Nett { get; set; }

        public string VatCode { get; set; }
        public decimal VatRate { get; set; }
        public string ThirdPartyVATCode { get; set; }
        public decimal Vat { get; set; }
        public decimal Gross { get; set; }

        public String AccountReference1 { get; set; }
        public String AccountReference2 { get; set; }
        public String AccountReference3 { get; set; }
        public String AccountReference4 { get; set; }
        public String AccountExternalReference1 { get; set; }
        public String AccountExternalReference2 { get; set; }
        public String AccountExternalReference3 { get; set; }
        public String AccountExternalReference4 { get; set; }

        public String AddressExternalReference1 { get; set; }
        public String AddressExternalReference2 { get; set; }
        public String AddressExternalReference3 { get; set; }
        public String AddressExternalReference4 { get; set; }

        /// <summary>
        /// Joins with a dot only when both parts are non-blank: contract "C1" and reference "R9"
        /// give "C1.R9"; otherwise the contract number is returned as it is, possibly null or
        /// blank.
        /// </summary>
        public string ThirdPartyContractNoDotAccRef1
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(ThirdPartyContractNo) && !string.IsNullOrWhiteSpace(AccountReference1))
                {
                    return ThirdPartyContractNo+"."+AccountReference1;
                }
                return ThirdPartyContractNo;
            }
        }

        public DateTime? InvoiceDate { get; set; }
        public DateTime? InvoiceDueDate { get; set; }

        /// <summary>
        /// Gives the last day of the invoice's month at midnight, dropping the time of day; any
        /// invoice date in February of a leap year yields the 29th. Null when there is no invoice
        /// date.
        /// </summary>
        public DateTime? FinacialPeriod
        {
            get
            {
                if (InvoiceDate.HasValue)
                {
                    var totalDays = DateTime.DaysInMonth(InvoiceDate.Value.Year, InvoiceDate.Value.Month);
                    return new DateTime(InvoiceDate.Value.Year, InvoiceDate.Value.Month, totalDays);
                }
                else
                {
                    return null;
                }
            }
        }
        public string RunType { get; set; }
        public string CommercialType { get; set; }


        public string  Username { get; set; }
        public string Password { get; set; }
        public string User { get; set; }

        public string Invoice3rdPartyAccountNo { get; set; }
        public string ThirdPartyContractNo { get; set; }
        public string ThirdPartyUsername { get; set; }
        public string ThirdPartyPassword { get; set; }

        /// <summary>
        /// Only the exact, case-sensitive RunType "C" marks a credit note; null, "c" or any other
        /// value counts as an invoice. The next two properties use the same test.
        /// </summary>
        public string InvoiceType
        {
            get
            {
                if (RunType == "C")
                {
                    return "Credit Note";
                }
                return "Commercial Invoice";
            }
        }

        public string InvoiceTypeShort
        {
            get
            {
                if (RunType == "C")
                {
                    return "CRN";
                }
                return "INV";
            }
        }

        public string COINSInvoiceType
        {
            get
            {
                if (RunType == "C")
                {
                    return "SCRN";
                }
                return "SINV";
            }
        }

        public System.Collections.Generic.List<CustomInvoiceItem> InvoiceItems { get; set; }

        public int ItemCount
        {
            get
            {
                return InvoiceItems.Count();
            }
        }

        /// <summary>
        /// Distinct codes in the order first seen among the items; a null code on any item appears
        /// as one null entry.
        /// </summary>
        public List<string> VatCodes
        {
            get
            {
                return (from ii in InvoiceItems select ii.VatCode).Distinct().ToList();
            }
        }

        /// <summary>
        /// Counts items whose VatCode equals the argument exactly; null counts items with no code,
        /// and an unused code gives 0.
        /// </summary>
        public int LinesAtVatRate(string vatCode)
        {
            return (from ii in InvoiceItems where ii.VatCode == vatCode select ii).Count();
        }

        public List<CustomInvoiceNominals> InvoiceNominals { get; set; }
    }
}
