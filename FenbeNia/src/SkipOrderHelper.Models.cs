/*
 * Nested data types for the SkipOrderHelper partial class. They hold the messages from an order
 * check, flags for which skip jobs may be booked, an outstanding ticket balance, job payment
 * details, and flat shapes for order details, on-site products and grouped product lists.
 * Behaviour is limited to a few computed read-only properties: some join message lists with HTML
 * line breaks, one counts days since the last job, and others turn a stored job type number into
 * text through SkipJobHelper.GetJobType. Constructors that exist start list properties as empty
 * lists so callers can add to them at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class SkipOrderHelper
    {
        /// <summary>
        /// Collects order-check messages in three severities, and each Full property joins its list
        /// with "&lt;br/&gt;" for display. For example, ["A", "B"] gives "A&lt;br/&gt;B", one item
        /// gives that item alone, and an empty list gives an empty string.
        /// </summary>
        public class OrderCheckResult
        {
            /// <summary>
            /// Creating the lists here lets callers Add messages and read the Full properties
            /// without null checks. The setters are public, so if a list is later replaced with
            /// null, the matching Full getter throws from string.Join.
            /// </summary>
            public OrderCheckResult()
            {
                InfoMessages = new List<string>();
                WarningMessages = new List<string>();
                StopMessages = new List<string>();
            }

            public List<string> InfoMessages { get; set; }

            public string FullInfoMessage
            {
                get
                {
                    return string.Join("<br/>", InfoMessages);
                }
            }

            public List<string> WarningMessages { get; set; }

            public string FullWarningMessage
            {
                get
                {
                    return string.Join("<br/>", WarningMessages);
                }
            }

            public List<string> StopMessages { get; set; }

            public string FullStopMessage
            {
                get
                {
                    return string.Join("<br/>", StopMessages);
                }
            }
        }

        /// <summary>
        /// One boolean per kind of skip job, with a StopMessage alongside. No constructor sets
        /// defaults, so every flag starts false and StopMessage starts null.
        /// </summary>
        public class SkipJobLinks
        {
            public bool Delivery { get; set; }
            public bool Collection { get; set; }
            public bool Exchange { get; set; }
            public bool Reposition { get; set; }
            public bool WaitAndLoad { get; set; }
            public string StopMessage { get; set; }
        }

        /// <summary>
        /// Both values are kept as strings exactly as passed to the constructor. OutstandingBalance
        /// is therefore text here and is not parsed or checked as a number.
        /// </summary>
        public class SkipOrderOutstandingTicketPayment
        {
            public SkipOrderOutstandingTicketPayment(string ticketNo, string outstandingBalance)
            {
                TicketNo = ticketNo;
                OutstandingBalance = outstandingBalance;
            }

            public string TicketNo { get; set; }
            public string OutstandingBalance { get; set; }
        }

        /// <summary>
        /// Every property is nullable or a reference, so each starts null. Only SurchargeNett has a
        /// public setter; the rest can be set only from the same assembly. Payments is not
        /// initialised, so it stays null until assigned.
        /// </summary>
        public class SkipJobInfo
        {
            public decimal? SurchargeNett { get; set; }
            public int? VATCodeId { get; internal set; }
            public List<Payment> Payments { get; internal set; }
            public decimal? PaymentsSum { get; internal set; }
            public decimal? PaymentTotal { get; internal set; }
            public Product Product { get; internal set; }
            public decimal? VATRate { get; internal set; }
            public string TicketNo { get; internal set; }
        }

        /// <summary>
        /// With default enum numbering, Product is 0 and Account is 1, so a defaulted field of this
        /// type means Product.
        /// </summary>
        public enum SkipsOnSiteGrouping { Product, Account };

        /// <summary>
        /// Flat order details for output. Date is kept as a string, and the prices are nullable
        /// decimals so a missing price stays null instead of becoming 0. The CH-prefixed prices run
        /// parallel to the plain ones, one per job kind. The constructor starts ExtraCharges empty.
        /// </summary>
        public class OrderDetailsOut
        {
            public OrderDetailsOut()
            {
                ExtraCharges = new List<ExtraCharge>();
            }

            public long Id { get; set; }
            public string OrderNo { get; set; }
            public string Date { get; set; }
            public string OrderedByName { get; set; }
            public string OrderedByTel { get; set; }
            public string OrderedByEmail { get; set; }
            public string SiteContactName { get; set; }
            public string SiteContactTel { get; set; }
            public string SiteContactEmail { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressFull { get; set; }
            public string CustomerOrderNo { get; set; }
            public string ProductCode { get; set; }
            public string ProductDescription { get; set; }
            public string WasteTypeCode { get; set; }
            public string WasteTypeDescription { get; set; }
            public string OutletCode { get; set; }
            public string OutletName { get; set; }
            public string Area { get; set; }
            public string SupplierName { get; set; }
            public string ContainerNo { get; set; }
            public bool CashSale { get; set; }
            public string PrivateNotes { get; set; }
            public string Notes { get; set; }
            public string ExtRef1 { get; set; }
            public string ExtRef2 { get; set; }
            public string ExtRef3 { get; set; }
            public string LastJobTicketNo { get; set; }
            public DateTime? LastJobDateTaken { get; set; }
            public int? LastJobTypeIn { get; set; }
            public string LastJobType
            {
                get
                {
                    // Gives an empty string when no job type is stored, and otherwise the text of
                    // whatever GetJobType returns for the stored number.
                    return LastJobTypeIn.HasValue ? SkipJobHelper.GetJobType(LastJobTypeIn.Value).ToString() : "";                    
                }
            }
            public string LastJobStatus { get; set; }
            public decimal? DeliveryPrice { get; set; }
            public decimal? ExchangePrice { get; set; }
            public decimal? CollectionPrice { get; set; }
            public decimal? WaitNLoadPrice { get; set; }
            public decimal? RepositionPrice { get; set; }
            public bool ShowCrossHire { get; set; }
            public decimal? CHDeliveryPrice { get; set; }
            public decimal? CHExchangePrice { get; set; }
            public decimal? CHCollectionPrice { get; set; }
            public decimal? CHWaitNLoadPrice { get; set; }
            public decimal? CHRepositionPrice { get; set; }            
            public List<ExtraCharge> ExtraCharges { get; set; }
        }

        /// <summary>
        /// One row describing a product on site. Here LastJobTypeIn is a plain int, unlike in
        /// OrderDetailsOut, so it defaults to 0 and LastJobType always calls GetJobType, even when
        /// no job type was set.
        /// </summary>
        public class SkipOrderProduct
        {
            public long Id { get; set; }
            public string OrderNo { get; set; }
            // Account
            public int? AccountId { get; set; }
            // Address
            public int? AddressId { get; set; }
            public string AddressNo { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string DeliveryName { get; set; }
            public string DeliveryLine1 { get; set; }
            public string DeliveryPostCode { get; set; }
            // PO Product
            public string Product { get; set; }
            public int? WasteTypeId { get; set; }
            public string WasteTypeCode { get; set; }
            public string Outlet { get; set; }
            public string Area { get; set; }
            public string Supplier { get; set; }
            public string ContainerNo { get; set; }
            public string ExtRef1 { get; set; }
            public string ExtRef2 { get; set; }
            public string ExtRef3 { get; set; }
            public bool PermitRequired { get; set; }
            public string BackColour { get; set; }

            // Last LastJob information
            public string LastJobTicketNo { get; set; }
            public DateTime? LastJobDateTaken { get; set; }
            /// <summary>
            /// Days since last job
            /// </summary>
            public string DaysOld
            {
                get
                {
                    // Counts whole days from the local DateTime.Now, with any part day dropped. A
                    // job taken 3 days and 20 hours ago gives "3". A null date gives "". A date in
                    // the future gives "0" or a negative count.
                    return LastJobDateTaken.HasValue ? (DateTime.Now - LastJobDateTaken.Value).Days.ToString() : "";
                }
            }

            public int LastJobTypeIn { get; set; }
            /// <summary>
            /// Worked out again on every read from LastJobTypeIn; nothing is cached.
            /// </summary>
            public string LastJobType { get { return SkipJobHelper.GetJobType(LastJobTypeIn).ToString(); } }

            public int LastJobStatusId { get; set; }
            public string LastJobStatus { get; set; }

            // Jobs possible
            public bool Delivery { get; set; }
            public bool Exchange { get; set; }
            public bool Collection { get; set; }

            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }

            public decimal? Price { get; set; }
            public decimal? PriceExVat { get; set; }
            public decimal? VatAmount { get; set; }

            public string RentalChargeShow { get; set; }
            public string RentalChargeLastDate { get; set; }

            /// <summary>
            /// Whether has a collection job or not
            /// </summary>
            public bool NextColJob { get; set; }
            /// <summary>
            /// The date of the collection job
            /// </summary>
            public DateTime? NextColJobDate { get; set; }

            public string SalesRep { get; set; }
        }

        /// <summary>
        /// A group of products for listing or mapping. Items is not initialised here, so it is null
        /// until set. Products is a separate stored count and is not derived from Items, so the two
        /// can differ.
        /// </summary>
        public class SkipOrderProductsOut
        {
            public List<SkipOrderProduct> Items { get; set; }
            public int Products { get; set; }
            public string ProductName { get; set; }
            public string MapColour { get; set; }
            public string MapForeColour { get; set; }
        }

        /// <summary>
        /// Holds optional price overrides for one product and waste type, one price per job kind.
        /// Every field is nullable, so an unset price stays null rather than 0.
        /// </summary>
        public class TempSkipOrderPE
        {
            public int? TempPEProductId { get; set; }
            public int? TempPEWasteTypeId { get; set; }
            public decimal? TempPECollectionPrice { get; set; }
            public decimal? TempPEDeliveryPrice { get; set; }
            public decimal? TempPEExchangePrice { get; set; }
            public decimal? TempPERepositionPrice { get; set; }
            public decimal? TempPEWaitandLoadPrice { get; set; }
        }
    }
}
