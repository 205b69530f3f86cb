/*
 * Defines the data an invoice PDF is built from, plus per-run display settings. A thread-static
 * list holds PDFInvoiceItem records. Each record carries invoice-level account, VAT and address
 * values, a list of Product lines, and several ticket lists. ExtraSettings holds layout choices
 * and an optional footer image, and it can fill product tokens into a template string. Most
 * members only store values. The logic is limited to the computed NetExcludingTax, the footer
 * image loading and the token replacement.
 */
using System;
using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Web;
using FenbeNia;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Derives from PDFBase and adds only nested types and the shared item list, so all rendering
    /// behaviour comes from the base class.
    /// </summary>
    public class PDFInvoiceBase : PDFBase
    {
        /// <summary>
        /// This field is static per thread, so one list is shared by every PDFInvoiceBase instance
        /// and every caller on the same thread. Setting or clearing it affects all of them.
        /// </summary>
        [ThreadStatic]
        public static List<PDFInvoiceItem> _reportItems;

        /// <summary>
        /// Does no work of its own beyond running the base constructor.
        /// </summary>
        public PDFInvoiceBase() : base() { }

        #region PDF invoice form items - constructs the list of invoice forms

        /// <summary>
        /// Values of PDFInvoiceItem.OutputGrouping, the invoice's Zalronia.Core.Invoice.OutputGrouping.
        /// </summary>
        public static class OutputGroupingType
        {
            /// <summary>
            /// Each constant is the integer value of a Zalronia.Core.Invoice.OutputGrouping member,
            /// so it can be compared directly with PDFInvoiceItem.OutputGrouping.
            /// </summary>
            public const int None = (int)Zalronia.Core.Invoice.OutputGrouping.None;
            public const int ProductOnly = (int)Zalronia.Core.Invoice.OutputGrouping.Merged;
            public const int ProductAndDate = (int)Zalronia.Core.Invoice.OutputGrouping.MergedByDate;
            /// <summary>
            /// This has the same value as ProductOnly, and GroupByDateAndShowFirstTicketOnly has
            /// the same value as ProductAndDate. A stored value cannot tell them apart, and C# will
            /// not compile a switch that uses both names of one pair as case labels.
            /// </summary>
            public const int GroupByShowFirstTicketOnly = (int)Zalronia.Core.Invoice.OutputGrouping.Merged;
            public const int GroupByDateAndShowFirstTicketOnly = (int)Zalronia.Core.Invoice.OutputGrouping.MergedByDate;
        }

        /// <summary>
        /// One invoice or credit note to be printed, holding invoice-level totals and addresses,
        /// its Product lines and the ticket lists attached to it.
        /// </summary>
        public class PDFInvoiceItem
        {
            public int? GroupingLevel1 { get; set; }
            public bool GroupingLevel2 { get; set; }

            public long Id { get; set; }
            public long? InvoiceNo { get; set; }
            public long? PurchaseOrderNo { get; set; }
            public long InvoiceId { get; set; }
            public string EmailTo { get; set; }
            public string CreditingDocumentId { get; set; }
            public int? OriginalInvoiceDocumentId { get; set; }

            public DateTime InvoiceDate { get; set; }
            public DateTime FromDate { get; set; }
            public DateTime ToDate { get; set; }

            public char? GroupType { get; set; }

            public char? ItemGroupType { get; set; }

            public string ContractNo { get; set; }
            public bool DirectDebit { get; set; }

            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AccountInvoiceTerms { get; set; }

            public bool? CashAccount { get; set; }
            public int AccountInvoiceTermsDays { get; set; }
            // invoice-level address variables
            public string AddressName { get; set; }

            /// <summary>
            /// Stored as a plain int rather than the enum, so it is meant to be compared against
            /// the OutputGroupingType constants.
            /// </summary>
            public int OutputGrouping { get; set; }

            public int? OutputGroupingTrade { get; set; }

            public string OrderNo { get; set; }
            public string OutletCode { get; set; }

            public decimal Nett { get; set; }
            public decimal Vat { get; set; }
            public decimal VatRate { get; set; }
            public string VatRegNo { get; set; }

            public bool? CashSale { get; set; }

            public string VatCode { get; set; }
            public decimal Total { get; set; }

            public InvoiceType InvType { get; set; }

            public int? InvoiceFrequency { get; set; }

            /// <summary>
            /// Stays null until assigned, because the constructor creates only the two addresses.
            /// </summary>
            public List<Product> Products { get; set; }

            public Address InvoiceAddress { get; set; }
            public Address DeliveryAddress { get; set; }

            /// <summary>
            /// Defaults to false, so an item counts as an invoice rather than a credit note unless
            /// CreditNote is set.
            /// </summary>
            bool _creditNote = false;
            public bool CreditNote
            {
                get
                {
                    return _creditNote;
                }
                set
                {
                    _creditNote = value;
                }
            }

            public string CreditReason { get; set; }
            public string CreditReasonLookup { get; set; }
            public string InvoiceRunMessage { get; set; }
            public string HaulierVatRegNo { get; set; }

            public string ProductFreeFormText { get; set; }
            public bool ProductFreeForm { get; set; }

            /// <summary>
            /// These ticket and questionnaire lists are not created by the constructor and stay
            /// null until a caller assigns them.
            /// </summary>
            public List<TransactionSkipReportHelper.TransactionItemOut> TicketsItems { get; set; }
            public List<TransactionSkipReportHelper.TransactionOut> TicketDetails { get; set; }
            public List<SkipJobHelper.SkipJobDetails> SkipTickets { get; set; }
            public List<MaterialJobHelper.MaterialJobDetails> MaterialTickets { get; set; }
            public List<RollPrinterHelper.PdfTicket> WeighbridgeTickets { get; set; }
            public List<QuestionnaireHelper.Questionnaire> questions { get; set; }

            /// <summary>
            /// Both addresses are created here so code can set their fields straight away without a
            /// null check, while every other reference property starts null.
            /// </summary>
            public PDFInvoiceItem()
            {
                this.InvoiceAddress = new Address();
                this.DeliveryAddress = new Address();
            }

            public bool? IncludeExternalTickets { get; set; }

            public class Product
            {
                public Product()
                {
                    this.TicketNo = "";
                }

                public string Id { get; set; }

                public string TicketNo { get; set; }
                public long? TicketNoNumeric { get; set; }
                public string TippTicketNo { get; set; }
                public string TipOutletCode { get; set; }
                public string TipOutletName { get; set; }
                public string TipOutletAddress1 { get; set; }
                public string TipOutletAddress2 { get; set; }
                public string TipOutletAddress3 { get; set; }
                public string TipOutletTown { get; set; }
                public string TipOutletPostcode { get; set; }
                public string TipOutletLicenseIssuedBy { get; set; }
                public string TipOutletWasteCode { get; set; }
                public string WeighbridgeBatchTicketNo { get; set; }
                public string TransactionId { get; set; }
                public int? EventTypeId { get; set; }
                public int? EventItemTypeId { get; set; }
                public DateTime Date { get; set; }
                public bool DateConsolidated { get; set; }
                public string OrderNo { get; set; }
                public string CustomerOrderNo { get; set; }
                public string ItemCustomerOrderNo { get; set; }
                public string Vehicle { get; set; }
                public string ProductName { get; set; }
                public string ProductCode { get; set; }
                public bool? IsProductExchange { get; set; }
                public string TempPEOriginalProductCode { get; set; }
                public bool IsProductNonFerrous { get; set; }
                public string WasteType { get; set; }
                public string WasteTypeDesc { get; set; }
                public string WasteTypeConfirmed { get; set; }
                public string WasteTypeConfirmedDesc { get; set; }
                public string Unit { get; set; }
                public string UnitDesc { get; set; }
                public decimal NoOfUnit { get; set; }
                public decimal Qty { get; set; }

                /// <summary>
                /// DefaultValue is only metadata for serializers and designers. It does not set the
                /// property, so NetWeight, GrossWeight and WeighbridgeNetWeight still start as
                /// null.
                /// </summary>
                [System.ComponentModel.DefaultValue(0)]
                public decimal? NetWeight { get; set; }

                [System.ComponentModel.DefaultValue(0)]
                public decimal? GrossWeight { get; set; }

                [System.ComponentModel.DefaultValue(0)]
                public decimal? WeighbridgeNetWeight { get; set; }

                public decimal? QtyDivider { get; set; }
                public decimal UnitPrice { get; set; }
                public decimal Net { get; set; }
                public decimal Tax { get; set; }
                /// <summary>
                /// Recomputed on every read from the current values. For example, with Net 120 and
                /// Tax 20 it returns 100.
                /// </summary>
                public decimal NetExcludingTax { get { return this.Net - this.Tax; } }
                public decimal HaulageSell { get; set; }

                public decimal GoodsSell { get; set; }

                public decimal? MinPrice { get; set; }

                public decimal? MaxPrice { get; set; }

                public decimal? OriginalUnitPrice { get; set; }

                public bool PricePerUnitModifiedAtWeighbridge { get; set; }

                public decimal? TonnageOverTNS { get; set; }

                public string CollectionAddressName { get; set; }
                public string CollectionAddress1 { get; set; }
                public string CollectionAddress2 { get; set; }
                public string CollectionAddress3 { get; set; }
                public string CollectionAddress4 { get; set; }
                public string CollectionPostcode { get; set; }
                public string CollectionTown { get; set; }
                public string BinsOnSite { get; set; }
                public string CollectionsPerFreq { get; set; }
                public string VatCode { get; set; }
                public string HaulierRef { get; set; }
                public string HaulierFrom { get; set; }
                public string HaulierFromName { get; set; }
                public string HaulierTo { get; set; }
                public string HaulierToDesc { get; set; }
                public string HaulierCode { get; set; }
                public decimal VatRate { get; set; }
                public string InvoiceNotes { get; set; }
                public string ZoneCode { get; set; }
                public string OutletCode { get; set; }
                public string OutletName { get; set; }
                public string LocationCode { get; set; }

                /// <summary>
                /// As with the weights, this attribute does not initialise the property, so
                /// CashSale starts as null, not false.
                /// </summary>
                [System.ComponentModel.DefaultValue(false)]
                public bool? CashSale { get; set; }

                public string ItemNotes { get; set; }
                public string ShortNotes { get; set; }
                public string Notes { get; set; }
                public string BatchNotes { get; set; }
                public string PermitArea { get; set; }
                public decimal Vat { get; set; }
                public string CollectionFrequency { get; set; }
                public DateTime LastGroupedTicketDate { get; set; }

                /// <summary>
                /// Not created by the constructor. FirstAssociatedTicketNo is a separate string and
                /// is not derived from this list anywhere in this class.
                /// </summary>
                public List<AssTicketNo> AssociatedTicketNos { get; set; }
                public string FirstAssociatedTicketNo { get; set; }

                public string ContractItemOrderNo { get; set; }

                public bool FreeTextInvoiceDesc { get; set; }

                public class AssTicketNo
                {
                    public bool? Location { get; set; }
                    public string Value { get; set; }
                }

                /// <summary>
                /// A recursive structure: each result can hold a list of further
                /// QuestionnaireResults, so it can describe a tree of any depth.
                /// </summary>
                public class QuestionnaireResults
                {
                    public int SystemId { get; set; }
                    public int QuestionnaireId { get; set; }

                    public List<QuestionnaireResults> QuestionnaireResultItems { get; set; }
                }
            }
        }

        #endregion PDF Invoice item form

        #region Extra Settings

        /// <summary>
        /// Display options for one invoice run, set by the caller before rendering.
        /// </summary>
        public class ExtraSettings
        {
            public string ContractServicesHeaderMessage { get; set; }

            /// <summary>
            /// Set only through the FooterSubImgUrl setter, which has no getter. The loaded image
            /// can therefore be read only from inside the assembly.
            /// </summary>
            internal iTextSharp.text.Image FooterSubImg = null;
            public string FooterSubImgUrl
            {
                set
                {
                    // A null value skips loading and leaves any image from an earlier assignment
                    // in place.
                    if (value != null)
                    {
                        try
                        {
                            // new Uri throws for a relative or malformed string, and GetInstance
                            // throws if the image cannot be loaded. The empty catch below absorbs
                            // either exception, so the previous image is kept when the failure
                            // happens before assignment.
                            FooterSubImg = iTextSharp.text.Image.GetInstance(new Uri(value));
                            // Halves both the width and the height of the image, keeping its
                            // aspect ratio.
                            FooterSubImg.ScalePercent(50f, 50f);
                        }
                        catch { }
                    }
                }
            }

            /// <summary>
            /// Defaults place the address on the right and the invoice title at the top. Callers
            /// only set these when they need a different layout.
            /// </summary>
            public ExtraSettings()
            {
                this.AddressPosition = AddressPosition.Right;
                this.InvoiceTitlePosition = InvoiceTitlePosition.Top;
            }

            public AddressPosition AddressPosition { get; set; }
            public InvoiceTitlePosition InvoiceTitlePosition { get; set; }
            public string FooterMessage { get; set; }
            public string ProductDescriptionTradePayByWeight { get; set; }

            public static string ReplaceProductDetailsString(PDFInvoiceBase.PDFInvoiceItem.Product product, string replacementString)
            {
                // Both null and empty templates return an empty string, never null.
                if (string.IsNullOrEmpty(replacementString))
                    return "";

                // The replacements run in this fixed order on the growing result. A product value
                // that itself contains a later token, such as a name containing "@unitcode", will
                // have that token replaced as well.
                replacementString = replacementString.Replace("@productcode", product.ProductCode);
                // Passing a null product field to Replace removes the token rather than throwing,
                // so missing values come out as blank text.
                replacementString = replacementString.Replace("@productname", product.ProductName);
                replacementString = replacementString.Replace("@ticketno", product.TicketNo);

                replacementString = replacementString.Replace("@unitcode", product.Unit);
                replacementString = replacementString.Replace("@unitdesc", product.UnitDesc);
                replacementString = replacementString.Replace("@wastetypecode", product.WasteType);
                replacementString = replacementString.Replace("@wastetypedesc", product.WasteTypeDesc);
                // A null TonnageOverTNS becomes 0 and prints as "0". The number is formatted with
                // the current culture.
                replacementString = replacementString.Replace("@tonnageovertns", product.TonnageOverTNS.GetValueOrDefault().ToString());
                // A null weighbridge weight also becomes 0. The formatted number then goes through
                // StringHelper.RemoveAppendingZerosAndDot before it is inserted.
                replacementString = replacementString.Replace("@netweight", StringHelper.RemoveAppendingZerosAndDot(product.WeighbridgeNetWeight.GetValueOrDefault().ToString()));

                return replacementString;
            }
        }

        #endregion
    }
}
