/*
 * Defines the data passed into web-portal PDF ticket rendering. PDFTicket carries the transaction,
 * weight, price and signature fields, and CompanyInformation carries contact details plus logo,
 * footer and signature images. Image members are write-only URL properties: assigning one loads
 * the image through iTextSharp, scales it to 50%, and stores it in an internal field readable only
 * inside this assembly. PDFTicket's signature setters let load errors reach the caller.
 * CompanyInformation's setters ignore null and swallow load errors, leaving the image at its
 * previous value, which is null by default.
 */
using System;
using System.Collections.Generic;
using System.Web;
using iTextSharp.text;

namespace Zalronia.Reporting.WebPortal
{
    /// <summary>
    /// Adds no members of its own apart from the two nested data classes; everything else comes
    /// from PDFBase.
    /// </summary>
    public class WebPortalBase : PDFBase
    {
        public class PDFTicket
        {
            /// <summary>
            /// The addresses and the component list are created up front so callers can fill them
            /// in without null checks. The other reference properties start as null.
            /// </summary>
            public PDFTicket()
            {
                SiteAddress = new Address();
                AccountAddress = new Address();
                TransactionComponents = new List<RecycleData>();
            }

            public long Id { get; set; }
            public DateTime? Date { get; set; }
            public Address SiteAddress { get; set; }
            public Address AccountAddress { get; set; }
            public string TicketNo { get; set; }
            public string OutletCode { get; set; }
            public string OutletName { get; set; }
            public string SicCode { get; set; }
            public string ProductCode { get; set; }
            public string ProductDescription { get; set; }
            public string Qty { get; set; }
            public string UnitOfSaleCode { get; set; }
            public string Vehicle { get; set; }
            public string Driver { get; set; }
            public string Haulier { get; set; }
            public string HaulierDescription { get; set; }
            public string CustomerOrderNo { get; set; }
            public string SiteRefCode { get; set; }
            public string Notes { get; set; }
            public string WasteCarrierId { get; set; }

            public string Contents { get; set; }
            public string Ewc { get; set; }
            /// <summary>
            /// Weights, their timestamps and the price fields are nullable, so an absent value
            /// stays distinct from zero.
            /// </summary>
            public decimal? WeightGross { get; set; }
            public decimal? WeightTare { get; set; }
            public decimal? WeightNett { get; set; }
            public DateTime? GrossDateTime { get; set; }
            public DateTime? TareDateTime { get; set; }
            public string TippedAt { get; set; }
            public bool CashSale { get; set; }

            public decimal? Nett { get; set; }
            public decimal? Vatt { get; set; }
            public decimal? Total { get; set; }

            /// <summary>
            /// One line of the transaction's component breakdown, held in TransactionComponents.
            /// TransactionComponentsImg can carry an image alongside that list.
            /// </summary>
            public class RecycleData
            {
                public bool CanRecyle { get; set; }
                public string Product { get; set; }
                public decimal Percentage { get; set; }
                public decimal Weight { get; set; }
            }

            public List<RecycleData> TransactionComponents { get; set; }
            public iTextSharp.text.Image TransactionComponentsImg { get; set; }

            public string SignedBy1 { get; set; }
            internal iTextSharp.text.Image Signature1 { get; set; }
            /// <summary>
            /// Write-only. Assigning a URL loads the image and halves it with ScalePercent(50). A
            /// null or malformed value throws from new Uri, and load failures also propagate to the
            /// assigner.
            /// </summary>
            public string Signature1Url
            {
                set
                {
                    Signature1 = iTextSharp.text.Image.GetInstance(new Uri(value));
                    Signature1.ScalePercent(50.0f);
                }
            }
            public string SignedBy2 { get; set; }
            internal iTextSharp.text.Image Signature2 { get; set; }
            /// <summary>
            /// Same behaviour as Signature1Url, for the second signature.
            /// </summary>
            public string Signature2Url
            {
                set
                {
                    Signature2 = iTextSharp.text.Image.GetInstance(new Uri(value));
                    Signature2.ScalePercent(50.0f);
                }
            }

        }


        public class CompanyInformation
        {
            /// <summary>
            /// The text fields default to empty strings, so unset values concatenate as blanks
            /// rather than null.
            /// </summary>
            public string Name = "";
            public string Address1 = "";
            public string Address2 = "";
            public string Address3 = "";
            public string Town = "";
            public string Postcode = "";
            public string Phone = "";
            public string Email = "";
            public string Fax = "";
            public string VatNo = "";
            public string WebsiteUrl = "";

            /// <summary>
            /// Stays null until ImgUrl loads an image successfully.
            /// </summary>
            internal iTextSharp.text.Image Img = null;
            /// <summary>
            /// Null is ignored, and any error from URI parsing or loading is swallowed, so a bad
            /// URL leaves Img unchanged instead of failing the caller.
            /// </summary>
            public string ImgUrl
            {
                set
                {
                    if (value != null)
                    {
                        try
                        {
                            Img = iTextSharp.text.Image.GetInstance(new Uri(value));
                            Img.ScalePercent(50.0f, 50.0f);
                        }
                        catch 
                        {
                        }
                    }
                }
            }

            internal iTextSharp.text.Image ImgFooter = null;
            /// <summary>
            /// Same pattern as ImgUrl, filling ImgFooter at 50% scale.
            /// </summary>
            public string ImgFooterUrl
            {
                set
                {
                    if (value != null)
                    {
                        try
                        {
                            ImgFooter = iTextSharp.text.Image.GetInstance(new Uri(value));
                            ImgFooter.ScalePercent(50.0f, 50.0f);
                        }
                        catch 
                        {
                        }
                    }
                }
            }


            internal iTextSharp.text.Image ImgSignature = null;
            /// <summary>
            /// Same pattern as ImgUrl, filling ImgSignature at 50% scale.
            /// </summary>
            public string ImgSignatureUrl
            {
                set
                {
                    if (value != null)
                    {
                        try
                        {
                            ImgSignature = iTextSharp.text.Image.GetInstance(new Uri(value));
                            ImgSignature.ScalePercent(50.0f, 50.0f);
                        }
                        catch 
                        {
                        }
                    }
                }
            }


        }

    }
}
