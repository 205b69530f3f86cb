/*
 * Renders one skip order as an A4 PDF into an in-memory stream. The constructor ties a PdfWriter
 * and the nested itsEvents page handler to the document. GeneratePDF stores the sender's company
 * details in the per-thread CompInfo field, opens the document, has GenerateReportData lay out the
 * order, account, price and extra-charge tables, and then closes it. At every page start,
 * itsEvents reads CompInfo to draw a letterhead at fixed page positions: a logo fetched by URL,
 * the non-empty address lines and a "Skip Order" title.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using static FenbeNia.SkipOrderHelper;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Skip
{
    /// <summary>
    /// Gets PDFDocument, DocumentMemoryStream and CreateTable from PDFBase; every table in this
    /// class is built through CreateTable with relative column widths.
    /// </summary>
    public class PDFSkipOrder : PDFBase
	{
		/// <summary>
		/// Holds the writer made in the constructor; the page events use the writer argument they
		/// are given instead.
		/// </summary>
		PdfWriter pdfWrite;
		private static BaseColor fontColour = BaseColor.BLACK;
		private static float fontSize = 10;
		private static float fontSizeLarge = 12;
		/// <summary>
		/// The fonts are static, so all instances share them: 10pt normal and bold for the body,
		/// 12pt variants, and an 8pt red font for error text.
		/// </summary>
		private static Font font = FontFactory.GetFont("Helvetica", fontSize, Font.NORMAL, fontColour);
		private static Font fontBold = FontFactory.GetFont("Helvetica", fontSize, Font.BOLD, fontColour);
		private static Font fontLarger = FontFactory.GetFont("Helvetica", fontSizeLarge, Font.NORMAL, fontColour);
		private static Font fontLargerBold = FontFactory.GetFont("Helvetica", fontSizeLarge, Font.BOLD, fontColour);
		private static Font ErrorFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.RED);
		/// <summary>
		/// Static so the nested page-event class can read it. It is kept per thread, so the last
		/// GeneratePDF call on a thread decides the letterhead drawn for that thread's document.
		/// </summary>
		[ThreadStatic]
		private static CompanyInformation CompInfo;

		public PDFSkipOrder(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
		{
			// Document takes margins in the order left, right, top, bottom, so the constructor's
			// arguments are reordered here.
			PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
			DocumentMemoryStream = new MemoryStream();

			//Page event handler to do Header
			pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
			// The handler must be attached before the document opens so that the first page's
			// OnStartPage draws the letterhead.
			pdfWrite.PageEvent = new itsEvents();
			// With CloseStream false, closing the document leaves the MemoryStream open so
			// GeneratePDF can return it readable.
			pdfWrite.CloseStream = false;
		}

		public MemoryStream GeneratePDF(OrderDetailsOut data, CompanyInformation sender)
		{
			// CompInfo is set before Open so the page events find the current sender when pages
			// start.
			CompInfo = sender;

			// open the stream
			PDFDocument.Open();

			//Write report details
			GenerateReportData(data);

			//close the stream
			PDFDocument.Close();

			// The stream position is not reset here, so a caller reading from the start must
			// rewind first.
			return DocumentMemoryStream;
		}

		private void GenerateReportData(OrderDetailsOut data)
		{
			try
			{		
				// Two columns at 35:65. Cells fill left to right, so each label and value pair
				// becomes one row, and each group of four empty cells adds two blank spacer rows.
				PdfPTable mainOrderDetailsTable = CreateTable(new float[] { 35f, 65f }, 2f, 0f, "white");
				mainOrderDetailsTable.WidthPercentage = 100;
				mainOrderDetailsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

				mainOrderDetailsTable.AddCell(new Phrase("Order No:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.OrderNo, font));
				mainOrderDetailsTable.AddCell(new Phrase("Cust Order No:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.CustomerOrderNo, font));
				mainOrderDetailsTable.AddCell(new Phrase("Date:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.Date, font));
				mainOrderDetailsTable.AddCell("");
				mainOrderDetailsTable.AddCell("");
				mainOrderDetailsTable.AddCell("");
				mainOrderDetailsTable.AddCell("");
				mainOrderDetailsTable.AddCell(new Phrase("Ordered By:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.OrderedByName, font));
				mainOrderDetailsTable.AddCell(new Phrase("Ordered By Tel:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.OrderedByTel, font));
				mainOrderDetailsTable.AddCell(new Phrase("Ordered By Email:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.OrderedByEmail, font));
				mainOrderDetailsTable.AddCell(new Phrase("Site Contact:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.SiteContactName, font));
				mainOrderDetailsTable.AddCell(new Phrase("Site Contact Tel:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.SiteContactTel, font));
				mainOrderDetailsTable.AddCell(new Phrase("Site Contact Email:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.SiteContactEmail, font));
				mainOrderDetailsTable.AddCell("");
				mainOrderDetailsTable.AddCell("");
				mainOrderDetailsTable.AddCell("");
				mainOrderDetailsTable.AddCell("");
				mainOrderDetailsTable.AddCell(new Phrase("Outlet:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.OutletCode + " - " + data.OutletName, font));
				mainOrderDetailsTable.AddCell(new Phrase("Supplier:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.SupplierName, font));
				mainOrderDetailsTable.AddCell(new Phrase("Product:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.ProductDescription, font));
				mainOrderDetailsTable.AddCell(new Phrase("WasteType:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.WasteTypeDescription, font));
				mainOrderDetailsTable.AddCell(new Phrase("Container No:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.ContainerNo, font));
				mainOrderDetailsTable.AddCell(new Phrase("Area:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.Area, font));
				mainOrderDetailsTable.AddCell(new Phrase("Cash Sale:", fontBold));
				mainOrderDetailsTable.AddCell(new Phrase(data.CashSale ? "Yes" : "No", font));

				// Colspan 2 on the default cell makes every cell a full-width row, so "Account:"
				// and its value stack vertically and each empty cell is one blank row.
				PdfPTable accountDetailsTable = CreateTable(new float[] { 30f, 70f }, 2f, 0f, "white");
				accountDetailsTable.WidthPercentage = 100;
				accountDetailsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
				accountDetailsTable.DefaultCell.Colspan = 2;

				accountDetailsTable.AddCell(new Phrase("Account:", fontBold));
				accountDetailsTable.AddCell(new Phrase(data.AccountNo + " - " + data.AccountName, font));
				accountDetailsTable.AddCell("");
				accountDetailsTable.AddCell("");
				accountDetailsTable.AddCell(new Phrase("Address:", fontBold));
				accountDetailsTable.AddCell(new Phrase(data.AddressFull, font));
				accountDetailsTable.AddCell("");
				accountDetailsTable.AddCell("");
				accountDetailsTable.AddCell("");
				accountDetailsTable.AddCell("");
				accountDetailsTable.AddCell(new Phrase("Last Job Details:", fontBold));

				// Colspan goes back to 1 so the last-job label and value pairs sit side by side at
				// 30:70.
				accountDetailsTable.DefaultCell.Colspan = 1;

				accountDetailsTable.AddCell(new Phrase("Ticket No:", fontBold));
				accountDetailsTable.AddCell(new Phrase(data.LastJobTicketNo, font));
				accountDetailsTable.AddCell(new Phrase("Date:", fontBold));
				// A null LastJobDateTaken gives an empty cell; otherwise the short date follows
				// the current culture.
				accountDetailsTable.AddCell(new Phrase(data.LastJobDateTaken.HasValue ? data.LastJobDateTaken.Value.ToShortDateString() : "", font));
				accountDetailsTable.AddCell(new Phrase("Type:", fontBold));
				accountDetailsTable.AddCell(new Phrase(data.LastJobType, font));
				accountDetailsTable.AddCell(new Phrase("Status:", fontBold));
				accountDetailsTable.AddCell(new Phrase(data.LastJobStatus, font));

				// Nests the two detail tables side by side, order details in the wider 60% column
				// and account details in the 40% one.
				PdfPTable topTable = CreateTable(new float[] { 60f, 40f }, 5f, 0f, "white");
				topTable.WidthPercentage = 100;
				topTable.AddCell(mainOrderDetailsTable);
				topTable.AddCell(accountDetailsTable);

				//add tables to pdf
				PDFDocument.Add(topTable);
				// A paragraph holding one space adds a line of vertical gap between blocks.
				PDFDocument.Add(new Paragraph(" "));
                

                // Five equal columns: the first row holds the headings and the second holds the
                // matching prices.
                PdfPTable priceTable = CreateTable(new float[] { 50f, 50f, 50f, 50f, 50f }, 2f, 0f, "white");
                priceTable.WidthPercentage = 100;
                priceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                priceTable.AddCell(new Phrase("Delivery", fontBold));
                priceTable.AddCell(new Phrase("Exchange", fontBold));
                priceTable.AddCell(new Phrase("Collection", fontBold));
                priceTable.AddCell(new Phrase("Wait and Load", fontBold));
                priceTable.AddCell(new Phrase("Reposition", fontBold));

                // {0:C2} formats as currency with two decimals in the current culture; for
                // example, 45.5 under en-GB prints £45.50.
                priceTable.AddCell(new Phrase(string.Format("{0:C2}", data.DeliveryPrice), font));
                priceTable.AddCell(new Phrase(string.Format("{0:C2}", data.ExchangePrice), font));
                priceTable.AddCell(new Phrase(string.Format("{0:C2}", data.CollectionPrice), font));
                priceTable.AddCell(new Phrase(string.Format("{0:C2}", data.WaitNLoadPrice), font));
                priceTable.AddCell(new Phrase(string.Format("{0:C2}", data.RepositionPrice), font));

                // A single-column wrapper holds the whole price grid in one cell. It is the only
                // table here created with "black" and a non-zero third argument.
                PdfPTable borderTable = CreateTable(new float[] { 100f }, 5f, 0.5f, "black");
                borderTable.WidthPercentage = 100;
                borderTable.AddCell(priceTable);

                PDFDocument.Add(borderTable);
                PDFDocument.Add(new Paragraph(" "));



                Chunk underline = new Chunk("Extra Charges", fontBold);
                // The underline is 1pt thick and sits 3pt below the baseline.
                underline.SetUnderline(1.0f, -3.0f);
                PDFDocument.Add(new Paragraph(underline));
                PDFDocument.Add(new Phrase(""));

				// A null ExtraCharges makes Any throw, and the catch below then prints the message
				// instead of the table.
				if (data.ExtraCharges.Any())
				{
					// Eight relative widths summing to 100, with Lookup taking 30. HeaderRows = 1
					// repeats the heading row on each page the table spills onto.
					PdfPTable extraTable = CreateTable(new float[] { 10f, 10f, 10f, 30f, 10f, 10f, 10f, 10f }, 2f, 0f, "white");
					extraTable.WidthPercentage = 100;
					extraTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
					extraTable.HeaderRows = 1;

					extraTable.AddCell(new Phrase("Product", fontBold));
					extraTable.AddCell(new Phrase("Unit", fontBold));
					extraTable.AddCell(new Phrase("Outlet", fontBold));
					extraTable.AddCell(new Phrase("Lookup", fontBold));
					extraTable.AddCell(new Phrase("Ref", fontBold));
					extraTable.AddCell(new Phrase("Qty", fontBold));
					extraTable.AddCell(new Phrase("PPU", fontBold));
					extraTable.AddCell(new Phrase("Total", fontBold));

					foreach (ExtraCharge ec in data.ExtraCharges)
					{
						extraTable.AddCell(new Phrase(ec.Product, font));
						extraTable.AddCell(new Phrase(ec.Unit, font));
						extraTable.AddCell(new Phrase(ec.Outlet, font));
						extraTable.AddCell(new Phrase(ec.Lookup, font));
						extraTable.AddCell(new Phrase(ec.Ref, font));
						// Qty prints with two fixed decimals, so 3 becomes "3.00". PPU is
						// currency-formatted, and Total is already a string and is printed as it
						// stands.
						extraTable.AddCell(new Phrase(string.Format("{0:F2}", ec.Qty), font));
						extraTable.AddCell(new Phrase(string.Format("{0:C2}", ec.PPU), font));
						extraTable.AddCell(new Phrase(ec.Total, font));
					}
					PDFDocument.Add(extraTable);
				}
				else
				{
					PDFDocument.Add(new Paragraph("No extra charges", font));
				}
			}
			catch (Exception e)
			{
				string errorMessage = e.Message;
				PDFDocument.Add(new Phrase(errorMessage, ErrorFont));
			}
		}

		/// <summary>
		/// The writer invokes this page handler; it draws the letterhead straight onto the page
		/// canvas at each page start.
		/// </summary>
		public class itsEvents : PdfPageEventHelper
        {
			/// <summary>
			/// Returns null for a null or empty URL and for any exception from parsing the Uri or
			/// loading the image, so callers only need a null check. A loaded image is first scaled
			/// to 50%.
			/// </summary>
			public iTextSharp.text.Image TransalateImageUrlToImage(string url)
			{
				try
				{
					if (!string.IsNullOrEmpty(url))
					{
						iTextSharp.text.Image var = iTextSharp.text.Image.GetInstance(new Uri(url));
						if (var != null)
						{
							var.ScalePercent(50f,50f);
						}
						return var;
					}

					return null;
				}
				catch (Exception)
				{
					return null;
				}
			}

			/// <summary>
			/// PageSize.Top is the page height in points, and each vertical position below is
			/// measured down from it.
			/// </summary>
			public override void OnStartPage(PdfWriter writer, Document document)
			{
				var pageHeight = document.PageSize.Top;

				var table = new PdfPTable(2);
				table.DefaultCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
				table.DefaultCell.Padding = 5;
				table.DefaultCell.PaddingBottom = 20;
				table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
				// Every default cell is 100pt high, and the logo is later fitted within this
				// height.
				table.DefaultCell.FixedHeight = 100;

				//get image from url
				iTextSharp.text.Image img = TransalateImageUrlToImage(CompInfo.ImgHeaderUrl);
				if (img != null)
				{
					// ScaleToFit keeps the aspect ratio: an 800×200 image becomes 200×50, since
					// 200/800 is the smaller of the two ratios.
					img.ScaleToFit(200, table.DefaultCell.FixedHeight);
					// WriteSelectedRows needs a total width. The first column takes the logo's
					// scaled width and the address column takes 200pt.
					table.SetTotalWidth(new float[] { img.ScaledWidth, 200f });
					table.AddCell(img);
				}
				else
				{
					// Without a logo the first column has zero width, so the address sits at the
					// left offset.
					table.SetTotalWidth(new float[] { 0f, 200f });
					table.AddCell(new Phrase(""));
				}

				var addressList = new List<string>();

				// Null or empty fields are skipped, so no blank lines appear. For example, only
				// Name "A" and Town "B" being set gives "A\nB".
				if (!string.IsNullOrEmpty(CompInfo.Name))
				{
					addressList.Add(CompInfo.Name);
				}
				if (!string.IsNullOrEmpty(CompInfo.Address1))
				{
					addressList.Add(CompInfo.Address1);
				}
				if (!string.IsNullOrEmpty(CompInfo.Address2))
				{
					addressList.Add(CompInfo.Address2);
				}
				if (!string.IsNullOrEmpty(CompInfo.Address3))
				{
					addressList.Add(CompInfo.Address3);
				}
				if (!string.IsNullOrEmpty(CompInfo.Town))
				{
					addressList.Add(CompInfo.Town);
				}
				if (!string.IsNullOrEmpty(CompInfo.Postcode))
				{
					addressList.Add(CompInfo.Postcode);
				}

				table.AddCell(string.Join("\n", addressList.ToArray()));

				// Writes row 0 at 20pt from the left and 15pt below the top, on the direct
				// content. This is outside the document flow, so body text is placed only by the
				// top margin.
				table.WriteSelectedRows(0, 1, 20, pageHeight - 15, writer.DirectContent);

				// A4 is 595pt wide, so x = 570 right-aligns the title about 25pt from the right
				// edge, 30pt below the top.
				AddBoldTextBlock(writer, "Skip Order", 570, pageHeight - 30, Element.ALIGN_RIGHT);
			}

			public override void OnEndPage(PdfWriter writer, Document document)
			{
			}

			/// <summary>
			/// Text on the direct content needs the font set between BeginText and EndText. The
			/// size comes from the outer class's static fontSize of 10.
			/// </summary>
			private void AddTextBlock(PdfWriter writer, string text, float left, float top, int align)
			{
				PdfContentByte cb = writer.DirectContent;
				cb.BeginText();
				cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED), fontSize);
				cb.ShowTextAligned(align, text, left, top, 0);
				cb.EndText();
			}

			private void AddBoldTextBlock(PdfWriter writer, string text, float left, float top, int align)
			{
				PdfContentByte cb = writer.DirectContent;
				cb.BeginText();
				cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.CP1252, BaseFont.NOT_EMBEDDED), fontSize);
				cb.ShowTextAligned(align, text, left, top, 0);
				cb.EndText();
			}

			/// <summary>
			/// AddImage places the image at whatever absolute position has been set on it.
			/// </summary>
			private void AddImageBlock(PdfWriter writer, iTextSharp.text.Image img)
			{
				PdfContentByte cb = writer.DirectContent;
				cb.AddImage(img);
			}
		}
    }
}
