/*
 * Builds a landscape A4 PDF listing skip jobs in a ten-column table. GeneratePDF sets the report
 * title on PDFBase itself, which makes it state shared by every report. It then opens the document
 * and writes the static ReportDescription and each report parameter, followed by the job table
 * from GenerateReportData, and closes the document. The nested itsEvents handler renders the
 * header and footer on every page through RenderHeader and RenderFooter. The returned stream is
 * rewound only when the writer leaves it open.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

using System;
using System.IO;
using System.Collections.Generic;

using static FenbeNia.SkipJobHelper;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFSkipsTBC : PDFBase
	{
		/// <summary>
		/// The writer of this instance's document. The page events pass their own writer argument
		/// to RenderHeader.
		/// </summary>
		PdfWriter pdfWrite;
		public Dictionary<string, string> ReportParamaters { get; set; }

		/// <summary>
		/// Rotate swaps A4's width and height for landscape. Margins are passed to Document in
		/// left, right, top, bottom order.
		/// </summary>
		public PDFSkipsTBC(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
		{
			PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
			DocumentMemoryStream = new MemoryStream();
            ReportParamaters = new Dictionary<string, string>();

            //Page event handler to do Header
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            // When CloseStream is true, closing the document also closes the MemoryStream.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
		}

        /// <summary>
        /// reportParamaters must not be null, because Count is read on it below.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, Dictionary<string, string> reportParamaters)
        {
            PDFBase.ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;

            // open the stream
            PDFDocument.Open();

            if (!string.IsNullOrEmpty(PDFBase.ReportDescription))
			{
				PDFDocument.Add(new Paragraph(PDFBase.ReportDescription + "\n\n",
					FontFactory.GetFont("Helvetica",
						8,
						(int)System.Drawing.FontStyle.Regular)));
			}

			if (ReportParamaters.Count > 0)
			{
				foreach (KeyValuePair<string, string> item in ReportParamaters)
				{
					// Each parameter is an inline chunk followed by five spaces, so
					// {"Area":"North"} prints "Area : North     " on a shared line.
					PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ",
						FontFactory.GetFont("Helvetica",
							8,
							(int)System.Drawing.FontStyle.Regular)));
				}
			}

			// The gap line is added only when a description or a parameter was written above.
			if (!string.IsNullOrEmpty(PDFBase.ReportDescription) || ReportParamaters.Count > 0)
			{
				PDFDocument.Add(new Paragraph(" "));
			}   

            //Write report details
            GenerateReportData(data);

            //close the stream
			PDFDocument.Close();

            // A closed MemoryStream throws on setting Position, so the rewind happens only when
            // the stream stayed open; callers then read from the start.
            if (!CloseStream)
            {
				DocumentMemoryStream.Position = 0;
            }

			return DocumentMemoryStream;
        }

		private void GenerateReportData(List<SkipJobDetails> data)
		{
			try
			{
				//data row
				PDFDocument.Add(new Paragraph(" "));   
				// Ten relative widths that sum to 100, with the delivery address column taking 32.
				// The table spans 98% of the page width.
				PdfPTable table = CreateTable(new float[] { 
                    7f,
                    7f,
                    7f,
                    8f,
                    6f,
                    32f,
                    10f,
                    10f,
                    7f,
                    6f
                }, 4f, .4f, "black");
				table.WidthPercentage = 98;
				table.SetWidths(new float[] { 7f, 7f, 7f, 8f, 6f, 32f, 10f, 10f, 7f, 6f });
				// DefaultCell alignment applies only to cells added after it is set, so the
				// toggles between centre and left must stay in step with the column order.
				table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

				//headers
				table.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica",8,(int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));
				table.AddCell(new Phrase("Order No", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));
				table.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));

				table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
				table.AddCell(new Phrase("Account Code", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));
				table.AddCell(new Phrase("Address No", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));
				table.AddCell(new Phrase("Delivery", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));

				table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
				table.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));
				table.AddCell(new Phrase("Waste Type", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));
				table.AddCell(new Phrase("Zone", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));
				table.AddCell(new Phrase("Type", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));

				foreach (SkipJobDetails item in data)
				{
					Font valueFont = FontFactory.GetFont("Helvetica", 7, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK);

					table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
					table.AddCell(new Phrase(item.TicketNo, valueFont));
					table.AddCell(new Phrase(item.OrderNo, valueFont));
					// A null DateIn gives an empty cell; otherwise the short date follows the
					// current culture.
					table.AddCell(new Phrase(item.DateIn.HasValue ? item.DateIn.Value.ToShortDateString() : "", valueFont));

					table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
					table.AddCell(new Phrase(item.AccountNo, valueFont));
                    table.AddCell(new Phrase(item.DelliveryAddressNo, valueFont));

					// The address line is appended only when it is present, so "Yard" with "1 High
					// St" gives "Yard, 1 High St", and an empty line gives just "Yard".
					string deliveryAddress = item.DeliveryAddressName;
					if (!string.IsNullOrEmpty(item.DeliveryAddressLine1))
					{
						deliveryAddress += ", " + item.DeliveryAddressLine1;
					}
					table.AddCell(new Phrase(deliveryAddress, valueFont));

					table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
					table.AddCell(new Phrase(item.Product, valueFont));
					table.AddCell(new Phrase(item.WasteTypeCode, valueFont));
					table.AddCell(new Phrase(item.Zone, valueFont));
					table.AddCell(new Phrase(item.Type, valueFont));
				}

				//add tables to pdf
				PDFDocument.Add(table);

				PDFDocument.Add(new Paragraph(" "));   
				PDFDocument.Add(new Paragraph(" "));   
			}
			catch (Exception e)
			{ 
                // The exception is passed on to the caller.
                string errorMessage = e.Message;
                // The bare throw keeps the original stack trace. GeneratePDF has no handler, so
                // its Close call is not reached.
                throw;
			}
		}

		/// <summary>
		/// On every page start and end, the handler passes the page's document and writer to the
		/// header and footer renderers.
		/// </summary>
		public class itsEvents : PdfPageEventHelper
		{
			public override void OnStartPage(PdfWriter writer, Document document)
			{
				RenderHeader(document, writer);
			}

			public override void OnEndPage(PdfWriter writer, Document document)
			{
				RenderFooter(document, writer);
			}
		}
    }
}
