/*
 * Builds a portrait A4 PDF in memory that holds one ticket per job record. Each ticket is a run of
 * tables: a ticket header, account and delivery addresses, payment details for cash sales, charges
 * and status flags, vehicle and notes, an item grid, signatures and photos. GeneratePDF sets the
 * title and opens the document. GenerateReportData then adds the jobs in list order, after which
 * the document is closed and the stream rewound unless the writer closed it. The writer created in
 * the constructor shares the document and stream, and its page event draws the header and footer
 * on every page.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing.Imaging;

using iTextSharp.text;
using iTextSharp.text.pdf;

using static FenbeNia.MaterialJobHelper;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    public class PDFMaterialTicket1 : PDFBase
    {
        /// <summary>
        /// The writer for this instance's document; the page event uses the writer it is given.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;

        public PDFMaterialTicket1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Unlike the landscape reports, this page is portrait A4; margins go to Document as
            // left, right, top, bottom.
            this.PDFDocument = new Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // True has the writer close the memory stream on Close; false keeps it open so
            // GeneratePDF can rewind it.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// A null list throws as soon as the loop enumerates it; an empty list adds no body
        /// content.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<MaterialJobDetails> data)
        {
            // Stored before Open so it is in place before any page event draws the header.
            ReportTitle = reportTitle;

            PDFDocument.Open();

            // Report data
            GenerateReportData(data);

            PDFDocument.Close();

            // Setting Position on a closed stream throws, so the rewind runs only when the stream
            // was left open.
            if (this.CloseStream == false)
                this.DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<MaterialJobDetails> data)
        {

            // Any failure while laying out a job is passed on to the caller.
            try
            {
                // Font Styles
                Font normalfont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                // Two fonts cover the whole ticket: 7-point plain for values and 9-point bold for
                // titles and grid headings.
                Font boldFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
                // A single table variable is reused; each block builds a new table, adds it to the
                // document, and the variable is then overwritten.
                iTextSharp.text.pdf.PdfPTable _table;
                iTextSharp.text.pdf.PdfPCell _cell;

                // Jobs follow one another with no page break, so a ticket can begin part-way down
                // a page after the previous one.
                foreach (var d in data)
                {
                    // Main Box
                    _table = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    // Four equal relative widths give each column a quarter of the table.
                    _table.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    _table.AddCell(new Phrase("Ticket No: " + d.TicketNo, boldFont));
                    _table.AddCell(new Phrase("Order No: " + d.OrderNo, boldFont));
                    _table.AddCell(new Phrase("Date: " + d.Date, boldFont));
                    // CashSale prints as Yes or No; the same flag decides below whether the
                    // payment block appears.
                    _table.AddCell(new Phrase("Cash Sale: " + (d.CashSale == true ? "Yes" : "No"), boldFont));

                    PDFDocument.Add(_table);

                    PDFDocument.Add(new Paragraph(" "));

                    _table = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    _table.SetWidths(new float[] { 50f, 50f });
                    // The two labels fill the first row, and the two address blocks below fill the
                    // second.
                    _table.AddCell(new Phrase("Account Address:", boldFont));
                    _table.AddCell(new Phrase("Delivery Address:", boldFont));
                    // string.Format writes a null field as an empty string, so the account block
                    // always has six lines even when address parts are missing.
                    _table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                                                                d.AccountName,
                                                                d.AccountAddressLine1,
                                                                d.AccountAddressLine2,
                                                                d.AccountAddressLine3,
                                                                d.AccountAddressLine4,
                                                                d.AccountAddressPostcode), normalfont)
                        );

                    // This block has seven lines: the delivery number and name come before the
                    // four address lines and the postcode.
                    _table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                                                                d.DelliveryAddressNo,
                                                                d.DeliveryAddressName,
                                                                d.DeliveryAddressLine1,
                                                                d.DeliveryAddressLine2,
                                                                d.DeliveryAddressLine3,
                                                                d.DeliveryAddressLine4,
                                                                d.DeliveryAddressPostcode), normalfont)
                        );

                    PDFDocument.Add(_table);

                    PDFDocument.Add(new Paragraph(" "));

                    // Non-cash tickets skip the payment block and go straight from addresses to
                    // charges.
                    if (d.CashSale)
                    {
                        _table = CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                        _table.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f });

                        // Six headings followed by six values make exactly two rows, so the values
                        // must stay in heading order.
                        _table.AddCell(new Phrase("Payment Type", normalfont));
                        _table.AddCell(new Phrase("Payment Nett", normalfont));
                        _table.AddCell(new Phrase("Payment Vatt", normalfont));
                        _table.AddCell(new Phrase("Payment Gross", normalfont));
                        _table.AddCell(new Phrase("Handheld Type", normalfont));
                        _table.AddCell(new Phrase("Handheld Total", normalfont));

                        _table.AddCell(new Phrase(d.PaymentTypeString, normalfont));
                        // {0:C} uses the current culture's currency symbol and decimals; for
                        // example, 12.5 prints as 12.50 with that symbol.
                        _table.AddCell(new Phrase(string.Format("{0:C}", d.PaymentNett), normalfont));
                        _table.AddCell(new Phrase(string.Format("{0:C}", d.PaymentVatt), normalfont));
                        _table.AddCell(new Phrase(string.Format("{0:C}", d.PaymentGross), normalfont));
                        _table.AddCell(new Phrase(d.PaymentHandheldType, normalfont));
                        _table.AddCell(new Phrase(string.Format("{0:C}", d.PaymentHandheldTotal), normalfont));

                        PDFDocument.Add(_table);

                        PDFDocument.Add(new Paragraph(" "));
                    }

                    _table = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    _table.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    // Null or empty reads as No; otherwise Convert.ToBoolean accepts only "True"
                    // or "False" in any case. Other text such as "1" throws FormatException and
                    // stops the whole PDF.
                    _table.AddCell(new Phrase("Waiting Time: " + (!string.IsNullOrEmpty(d.WaitingTime) ? (Convert.ToBoolean(d.WaitingTime) == true ? "Yes" : "No") : "No"), normalfont));
                    // An empty charge prints as zero currency; otherwise the text is parsed with
                    // the current culture, so "12.5" shows 12.50, and unparsable text throws
                    // FormatException.
                    _table.AddCell(new Phrase("Waiting Time Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(d.WaitingTimeCharge) ? 0 : Convert.ToDecimal(d.WaitingTimeCharge))), normalfont));
                    _table.AddCell(new Phrase("Customer Order No: " + d.CustomerOrderNo, normalfont));
                    _table.AddCell(new Phrase("Haulier Ref: " + d.HaulierCode, normalfont));

                    PDFDocument.Add(_table);

                    PDFDocument.Add(new Paragraph(" "));


                    _table = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    _table.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    // Same rules as waiting time: empty means No, and text that is not a boolean
                    // throws.
                    _table.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(d.ParkingTicket) ? (Convert.ToBoolean(d.ParkingTicket) == true ? "Yes" : "No") : "No"), normalfont));
                    _table.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(d.ParkingTicketValue) ? 0 : Convert.ToDecimal(d.ParkingTicketValue))), normalfont));
                    _table.AddCell(new Phrase("Cancelled: " + (d.Cancelled == true ? "Yes" : "No"), normalfont));
                    _table.AddCell(new Phrase("Cancelled Reason: " + d.CancelledReason, normalfont));

                    PDFDocument.Add(_table);

                    PDFDocument.Add(new Paragraph(" "));

                    // A single column puts vehicle, driver and notes each on its own full-width
                    // row.
                    _table = CreateTable(new float[] { 100f }, 4f, 0f, "none");

                    _table.AddCell(new Paragraph("Vehicle: " + d.Vehicle, normalfont));
                    _table.AddCell(new Paragraph("Driver: " + d.Driver, normalfont));
                    _table.AddCell(new Paragraph("Notes: " + d.Notes, normalfont));

                    PDFDocument.Add(_table);

                    PDFDocument.Add(new Paragraph(" "));


                    // ==============================================================
                    // ITEM FORMAT
                    // ==============================================================
                    _table = CreateTable(new float[] { 10f, 5f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f }, 4f, 0.4f, "black");
                    // Eleven relative widths that sum to 105; the unit column gets half the share
                    // of each of the others.
                    _table.SetWidths(new float[] { 10f, 5f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f });

                    // Eleven headings fill the first row exactly. Each item adds eleven cells, so
                    // every item is one row, and the widths, headings and per-item cells must
                    // change together.
                    _table.AddCell(new Paragraph("Product", boldFont));
                    _table.AddCell(new Paragraph("Unit", boldFont));
                    _table.AddCell(new Paragraph("Outlet", boldFont));
                    _table.AddCell(new Paragraph("Qty", boldFont));
                    _table.AddCell(new Paragraph("Tare W", boldFont));
                    _table.AddCell(new Paragraph("Tare DT", boldFont));
                    _table.AddCell(new Paragraph("T Tally", boldFont));
                    _table.AddCell(new Paragraph("Gross W", boldFont));
                    _table.AddCell(new Paragraph("Gross DT", boldFont));
                    _table.AddCell(new Paragraph("G Tally", boldFont));
                    _table.AddCell(new Paragraph("Net W", boldFont));

                    // With no items only the heading row is printed; a null item list throws.
                    foreach (MaterialJobItemOut r in d.JobItems)
                    {
                        // The product and Ewc codes share one cell on two lines.
                        _table.AddCell(new Paragraph(r.ProductCode + "\n" + r.EwcCode, normalfont));
                        _table.AddCell(new Paragraph(r.UnitOfSale, normalfont));
                        _table.AddCell(new Paragraph(r.Outlet, normalfont));

                        _table.AddCell(new Paragraph(r.QtyRecorded.ToString(), normalfont));

                        _table.AddCell(new Paragraph(r.TareWeight.ToString(), normalfont));
                        // The cast runs only after the null check; a null date leaves an empty
                        // cell so the row keeps eleven cells. ToShortDateString drops the time and
                        // uses the current culture's date format.
                        _table.AddCell(new Paragraph(r.TareDateTime != null ? ((DateTime)r.TareDateTime).ToShortDateString() : "", normalfont));
                        _table.AddCell(new Paragraph(r.TareTally.ToString(), normalfont));

                        _table.AddCell(new Paragraph(r.GrossWeight.ToString(), normalfont));
                        // Same handling as the tare date: blank when missing, otherwise the short
                        // date only.
                        _table.AddCell(new Paragraph(r.GrossDateTime != null ? ((DateTime)r.GrossDateTime).ToShortDateString() : "", normalfont));
                        _table.AddCell(new Paragraph(r.GrossTally.ToString(), normalfont));

                        _table.AddCell(new Paragraph(r.NetWeight.ToString(), normalfont));
                    }

                    PDFDocument.Add(_table);

                    PDFDocument.Add(new Paragraph(" "));


                    // DRIVERS AND SIGNATURES
                    _table = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    _table.SetWidths(new float[] { 50f, 50f });

                    // Names fill one row and images or blanks the next, first for the from pair
                    // and again for the to pair.
                    _table.AddCell(new Phrase("From Customer: " + d.FromCustomerSignedBy, normalfont));
                    _table.AddCell(new Phrase("From Driver: " + d.FromDriverSignedBy, normalfont));

                    // A missing signature still gets an empty cell; otherwise the next cell would
                    // slide into this column and shift every later row.
                    if (d.PdfFromCustomerSignature != null)
                    {
                        // The System.Drawing image is re-encoded as PNG for iTextSharp and added
                        // unscaled.
                        _table.AddCell(iTextSharp.text.Image.GetInstance(d.PdfFromCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        _table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (d.PdfFromDriverSignature != null)
                    {
                        _table.AddCell(iTextSharp.text.Image.GetInstance(d.PdfFromDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        _table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    // The to pair repeats the from layout: a row of names, then a row of
                    // signatures or blanks.
                    _table.AddCell(new Phrase("To Customer: " + d.ToCustomerSignedBy, normalfont));
                    _table.AddCell(new Phrase("To Driver: " + d.ToDriverSignedBy, normalfont));

                    if (d.PdfToCustomerSignature != null)
                    {
                        _table.AddCell(iTextSharp.text.Image.GetInstance(d.PdfToCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        _table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (d.PdfToDriverSignature != null)
                    {
                        _table.AddCell(iTextSharp.text.Image.GetInstance(d.PdfToDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        _table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }


                    PDFDocument.Add(_table);

                    PDFDocument.Add(new Paragraph(" "));


                    // PHOTOS
                    _table = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    _table.SetWidths(new float[] { 50f, 50f });
                    _table.AddCell(new Phrase("Photo 1: ", normalfont));
                    _table.AddCell(new Phrase("Photo 2: ", normalfont));

                    if (d.PdfPhoto1 != null)
                    {
                        var i = iTextSharp.text.Image.GetInstance(d.PdfPhoto1, System.Drawing.Imaging.ImageFormat.Png);
                        // Photos are shrunk to 60 percent of their natural size before being
                        // placed, unlike the signatures.
                        i.ScalePercent(60f);
                        _table.AddCell(i);
                    }
                    else
                    {
                        // The blank cell keeps the photo row at two cells when a photo is absent.
                        _table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (d.PdfPhoto2 != null)
                    {
                        var i = iTextSharp.text.Image.GetInstance(d.PdfPhoto2, System.Drawing.Imaging.ImageFormat.Png);
                        i.ScalePercent(60f);
                        _table.AddCell(i);
                    }
                    else
                    {
                        _table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    // No spacer follows the photos, so the next job's header table comes straight
                    // after.
                    PDFDocument.Add(_table);
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                throw;
            }
        }

        // PAGE EVENTS
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer of the document being built.
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Runs as each page ends, drawing the footer through the same writer.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
