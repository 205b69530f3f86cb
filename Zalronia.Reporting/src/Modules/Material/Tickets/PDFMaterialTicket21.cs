/*
 * Builds an A4 PDF of material tickets in a memory stream with iTextSharp. The constructor binds a
 * PdfWriter to the document and the stream. GeneratePDF opens the document, lets
 * GenerateReportData lay out the content, closes the document and returns the stream. For each
 * ticket, each job item gets a sender header and logo, three address columns, job details beside a
 * weighbridge block, notes, a signature row and a footer, followed by a page break. A ticket's
 * attached images go on a further page as a two-column grid. An error inside one ticket is logged,
 * and the remaining tickets are still rendered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.DataVisualization.Charting;
using System.IO;
using FenbeNia;
using Zalronia.Core;
using Zalronia.Reporting.Modules.Material;
using Zalronia.Reporting.Properties;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.Modules.Material.Tickets {
	/// <summary>
	/// Ticket generator built on PDFBase, which supplies PDFDocument, DocumentMemoryStream,
	/// CloseStream, ReportTitle and CreateTable. Each instance owns one document and one stream.
	/// GeneratePDF opens and closes that document in a single call, so each instance is meant to
	/// produce one PDF.
	/// </summary>
	public class PDFMaterialTicket21 : PDFBase {
		/// <summary>
		/// Per instance, so each ticket generator keeps the writer for its own document and stream.
		/// </summary>
		private PdfWriter pdfWrite;

		/// <summary>
		/// Optional statement printed above the terms line. It is used only on tickets whose
		/// OutletCode is "ARO", and only when the statement is not blank. It is trimmed before use.
		/// </summary>
		public string MatDelStatement { get; set; }

		BaseColor textColor = BaseColor.BLACK;
		/// <summary>
		/// Regular 9pt face used for values throughout the ticket. The bold variant below is used
		/// for labels and for the footer text.
		/// </summary>
		Font _font1 = FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK);
		Font _font1Bold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
		Font _font1LargeBold = FontFactory.GetFont("Helvetica", 12, Font.BOLD, BaseColor.BLACK);
		Font _font1Smaller = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
		Font _font1SmallerBold = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);

		/// <summary>
		/// The margins are passed to Document in the order left, right, top, bottom, which differs
		/// from the order of this constructor's parameters. closeWriterOpen becomes CloseStream.
		/// When it is true, the writer closes the memory stream as the document closes. When it is
		/// false, the stream stays open for the caller to read.
		/// </summary>
		public PDFMaterialTicket21(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen) {
			PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
			DocumentMemoryStream = new MemoryStream();
			// The writer must be attached before PDFDocument.Open in GeneratePDF. Otherwise
			// nothing is written into DocumentMemoryStream.
			pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
			pdfWrite.PageEvent = new itsEvents();
			CloseStream = closeWriterOpen;
			pdfWrite.CloseStream = CloseStream;
		}

		/// <summary>
		/// ReportTitle is set before Open so it is in place before any page is written. Exceptions
		/// thrown outside the per-ticket handling in GenerateReportData leave this method before
		/// Close.
		/// </summary>
		public MemoryStream GeneratePDF(string reportTitle, List<MaterialJobHelper.MaterialJobDetails> data, CompanyInformation Sender) {
			ReportTitle = reportTitle;

			PDFDocument.Open();
			GenerateReportData(data, Sender);
			PDFDocument.Close();

			// The stream is rewound only when it is still open, so the caller can read from the
			// start. A closed stream cannot be repositioned.
			if (!CloseStream) DocumentMemoryStream.Position = 0;
			return DocumentMemoryStream;
		}

		/// <summary>
		/// Lays out every ticket in data on the open document. It mixes flowing content added
		/// through PDFDocument.Add with the logo drawn through the writer's DirectContent. An empty
		/// list adds no content.
		/// </summary>
		private void GenerateReportData(List<MaterialJobHelper.MaterialJobDetails> data, CompanyInformation Sender) {
			// Used only in the Quantity cell for LOAD sales, to show the net weight in tonnes.
			int kilogramsPerTonne = 1000;
			try {
				// The logo is resolved once from the sender's ticket image URL and reused on every
				// page. When it comes back null, pages are produced without a logo.
				var backgroundImage = TransalateImageUrlToImage(Sender.ImgTicketUrl);
				PdfContentByte cb = pdfWrite.DirectContent;
				ColumnText ct = new ColumnText(cb);

				foreach (var item in data) {
					var ticketNo = item.TicketNo;
					// ticketNo is captured outside this try so the catch can name the failing
					// ticket. Content already added for that ticket stays in the document.
					try {

						foreach (var jobItem in item.JobItems) {
							//logo
							if (backgroundImage != null) {
								// The logo is placed at a fixed position on the current page
								// through the direct content layer, not in the text flow. Each job
								// item ends with NewPage, so each job page gets its own copy.
								backgroundImage.SetAbsolutePosition(370f, 723f);
								backgroundImage.ScaleToFit(150f, 412f);
								cb.AddImage(backgroundImage);
							}

							PDFDocument.Add(new Paragraph(Environment.NewLine));

							// Joins the sender address, adding ", " before each optional part that
							// is not blank. For example, Address1 "Unit 4", a blank Address2,
							// Address3 "Leeds" and Postcode "LS1" give "Unit 4, Leeds, LS1".
							string add = string.Format("{0}{1}{2}{3}",
								Sender.Address1,
								!string.IsNullOrWhiteSpace(Sender.Address2) ? ", " + Sender.Address2 : "",
								!string.IsNullOrWhiteSpace(Sender.Address3) ? ", " + Sender.Address3 : "",
								!string.IsNullOrWhiteSpace(Sender.Postcode) ? ", " + Sender.Postcode : "");
							string phn = string.Format("Tel: {0}", Sender.Phone);
							string eml = string.Format("Email: {0}", Sender.Email);
							string web = string.Format("Web: {0}", Sender.Website);
							// Six-column header. Each row's colspans must add up to six, so every
							// row is filled. Name (4) plus a blank cell (2) make one row, and the
							// contact block (4) plus a blank cell (2) make the next.
							PdfPTable tbl0 = CreateTable(new float[] { 12, 20, 12, 20, 12, 30 }, 4, 0, "none");
							tbl0.SetWidths(new float[] { 12, 20, 12, 20, 12, 30 });
							tbl0.DefaultCell.Colspan = 4;
							tbl0.AddCell(new Phrase(Sender.Name, FontFactory.GetFont("Helvetica", 14, Font.BOLD, BaseColor.BLACK)));
							tbl0.DefaultCell.Colspan = 2;
							tbl0.AddCell("");
							tbl0.DefaultCell.Colspan = 4;
							tbl0.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}", add, phn, eml, web), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
							tbl0.DefaultCell.Colspan = 2;
							tbl0.AddCell("");

							// At colspan 6, each of the three blank cells fills a whole row. This
							// gives three spacer rows between the contact block and the ticket
							// details.
							tbl0.DefaultCell.Colspan = 6;
							tbl0.AddCell("");
							tbl0.AddCell("");
							tbl0.AddCell("");

							// Ticket row: label, value, label, value and two blank cells, which is
							// six columns. Date row: label, value, label (1+1+1) and the haulier
							// name spanning 3, which also totals six.
							tbl0.DefaultCell.Colspan = 1;
							tbl0.AddCell(new Phrase("Ticket No: ", _font1Bold));
							tbl0.AddCell(new Phrase(item.TicketNo, _font1));
							tbl0.AddCell(new Phrase("Vehicle: ", _font1Bold));
							tbl0.AddCell(new Phrase(item.Vehicle, _font1));
							tbl0.AddCell(new Phrase("", _font1));
							tbl0.AddCell(new Phrase("", _font1));
							tbl0.AddCell(new Phrase("Date: ", _font1Bold));
							// The date is converted and printed in the current culture's short
							// date format.
							tbl0.AddCell(new Phrase(Convert.ToDateTime(item.Date).ToShortDateString(), _font1));
							tbl0.AddCell(new Phrase("Haulier: ", _font1Bold));
							tbl0.DefaultCell.Colspan = 3;
							tbl0.AddCell(new Phrase(item.SupplierName, _font1));

							PDFDocument.Add(tbl0);

							PDFDocument.Add(new Paragraph(" "));
							PDFDocument.Add(new Paragraph(" "));

							// The array passed here only sets the column count (three). SetWidths
							// then makes the columns equal, because 35/35/35 are relative widths.
							PdfPTable tblo = CreateTable(new float[3], 4, 0, "none");
							tblo.SetWidths(new float[] { 35, 35, 35 });
							var Depinfo = new Chunk("Delivery Address: ", _font1Bold);
							var DepinfoValue = new Chunk(item.DelliveryAddressNo, _font1);
							tblo.AddCell(new Phrase() { Depinfo, DepinfoValue });

							var Accinfo = new Chunk("Account Address: ", _font1Bold);
							var AccinfoValue = new Chunk(item.AccountNo, _font1);
							tblo.AddCell(new Phrase() { Accinfo, AccinfoValue });

							var Outinfo = new Chunk("Outlet: ", _font1Bold);
							var OutinfoValue = new Chunk(item.OutletCode, _font1);
							tblo.AddCell(new Phrase() { Outinfo, OutinfoValue });

							// Builds the delivery address one line per part, skipping blank parts.
							// Line1 is also skipped when it repeats the name. For example, name
							// "North Yard", Line1 "North Yard" and Line2 "Mill Lane" print as two
							// lines.
							List<string> DelAddresses = new List<string>();
							if (!string.IsNullOrWhiteSpace(item.DeliveryAddressName))
								DelAddresses.Add(item.DeliveryAddressName);
							if (!string.IsNullOrWhiteSpace(item.DeliveryAddressLine1) && item.DeliveryAddressName != item.DeliveryAddressLine1)
								DelAddresses.Add(item.DeliveryAddressLine1);
							if (!string.IsNullOrWhiteSpace(item.DeliveryAddressLine2))
								DelAddresses.Add(item.DeliveryAddressLine2);
							if (!string.IsNullOrWhiteSpace(item.DeliveryAddressLine3))
								DelAddresses.Add(item.DeliveryAddressLine3);
							if (!string.IsNullOrWhiteSpace(item.DeliveryAddressLine4))
								DelAddresses.Add(item.DeliveryAddressLine4);
							if (!string.IsNullOrWhiteSpace(item.DeliveryAddressPostcode))
								DelAddresses.Add(item.DeliveryAddressPostcode);
							tblo.AddCell(new Phrase(string.Join(Environment.NewLine, DelAddresses), _font1));

							// The account address has no repeat check, so a name equal to Line1
							// prints twice.
							List<string> AccAddresses = new List<string>();
							if (!string.IsNullOrWhiteSpace(item.AccountName))
								AccAddresses.Add(item.AccountName);
							if (!string.IsNullOrWhiteSpace(item.AccountAddressLine1))
								AccAddresses.Add(item.AccountAddressLine1);
							if (!string.IsNullOrWhiteSpace(item.AccountAddressLine2))
								AccAddresses.Add(item.AccountAddressLine2);
							if (!string.IsNullOrWhiteSpace(item.AccountAddressLine3))
								AccAddresses.Add(item.AccountAddressLine3);
							if (!string.IsNullOrWhiteSpace(item.AccountAddressLine4))
								AccAddresses.Add(item.AccountAddressLine4);
							if (!string.IsNullOrWhiteSpace(item.AccountAddressPostcode))
								AccAddresses.Add(item.AccountAddressPostcode);
							tblo.AddCell(new Phrase(string.Join(Environment.NewLine, AccAddresses), _font1));

							// The outlet address skips Address1 when it equals OutletName. The
							// postcode is printed in upper case.
							List<string> OutletAddresses = new List<string>();
							if (!string.IsNullOrWhiteSpace(item.OutletName))
								OutletAddresses.Add(item.OutletName);
							if (!string.IsNullOrWhiteSpace(item.OutletAddress1) && item.OutletAddress1 != item.OutletName)
								OutletAddresses.Add(item.OutletAddress1);
							if (!string.IsNullOrWhiteSpace(item.OutletAddress2))
								OutletAddresses.Add(item.OutletAddress2);
							if (!string.IsNullOrWhiteSpace(item.OutletAddress3))
								OutletAddresses.Add(item.OutletAddress3);
							if (!string.IsNullOrWhiteSpace(item.OutletTown))
								OutletAddresses.Add(item.OutletTown);
							if (!string.IsNullOrWhiteSpace(item.OutletPostCode))
								OutletAddresses.Add(item.OutletPostCode.ToUpper());
							tblo.AddCell(new Phrase(string.Join(Environment.NewLine, OutletAddresses), _font1));

							PDFDocument.Add(tblo);

							PDFDocument.Add(new Paragraph(" "));

							// Two-column label/value table for job details. It becomes the left
							// half of TopTable. Every label must be paired with a value cell to
							// keep rows aligned.
							PdfPTable tbl1 = CreateTable(new float[] { 20f, 30f }, 4, 0, "none");
							tbl1.SetWidths(new float[] { 20f, 30f });

							tbl1.AddCell(new Phrase("Contact:", _font1Bold));
							// The job item's own contact takes precedence. An empty one falls back
							// to the ticket's site contact.
							tbl1.AddCell(new Phrase(jobItem != null && !string.IsNullOrEmpty(jobItem.Contact) ? jobItem.Contact : item.SiteContact, _font1));
							tbl1.AddCell(new Phrase("Tel:", _font1Bold));
							tbl1.AddCell(new Phrase(item.SiteContactNo, _font1));
							tbl1.AddCell(new Phrase("Customer Order No:", _font1Bold));
							tbl1.AddCell(new Phrase(item.CustomerOrderNo, _font1));
							tbl1.AddCell(new Phrase("Waste Producers SIC Code:", _font1Bold));
							tbl1.AddCell(new Phrase(jobItem != null ? jobItem.SICCode : "", _font1));
							tbl1.AddCell(new Phrase("Unit of Sale:", _font1Bold));
							tbl1.AddCell(new Phrase(jobItem != null ? jobItem.UnitOfSaleDesc : "", _font1));
							tbl1.AddCell(new Phrase("Product:", _font1Bold));
							tbl1.AddCell(new Phrase(jobItem != null ? jobItem.ProductCode + " - " + jobItem.Product : "", _font1));
							// The Container value is chosen in this order: the container
							// description, then the vehicle type description, then a fixed default
							// text. Each is prefixed "Loose ".
							if (jobItem != null) {
								if (!string.IsNullOrWhiteSpace(jobItem.ContainerDescription)) {
									tbl1.AddCell(new Phrase("Container:", _font1Bold));
									tbl1.AddCell(new Phrase(jobItem != null ? "Loose " + jobItem.ContainerDescription : "", _font1));
								} else if (!string.IsNullOrWhiteSpace(jobItem.VehicleTypeDescription)) {
									tbl1.AddCell(new Phrase("Container:", _font1Bold));
									tbl1.AddCell(new Phrase(jobItem != null ? "Loose " + jobItem.VehicleTypeDescription : "", _font1));
								} else {
									tbl1.AddCell(new Phrase("Container:", _font1Bold));
									tbl1.AddCell(new Phrase("Loose 8 Wheel Tipper", _font1));
								}
							} else {
								// With no job item, two empty cells keep the two-column
								// label/value pairing in step.
								tbl1.AddCell("");
								tbl1.AddCell("");
							}
							tbl1.AddCell(new Phrase("Quantity:", _font1Bold));
							// For LOAD sales with a recorded net weight, Quantity shows the net
							// weight divided by kilogramsPerTonne (1000) to three decimals, so a net weight of
							// 12500 prints as 12.500. Otherwise the raw Qty is shown. jobItem is
							// dereferenced here without a null check, so a null job item throws
							// and the catch below skips the rest of the ticket.
							if (jobItem.UnitOfSale == "LOAD" && !jobItem.NetWeight.IsNullOrZero()) {
								tbl1.AddCell(new Phrase(jobItem != null ? string.Format("{0:N3}", Convert.ToDecimal(jobItem.NetWeight / kilogramsPerTonne)) : "", _font1));
							} else {
								tbl1.AddCell(new Phrase(jobItem != null ? Convert.ToString(jobItem.Qty) : "", _font1));
							}
							tbl1.AddCell(new Phrase("Time on site:", _font1Bold));
							tbl1.AddCell(new Phrase(jobItem != null ? jobItem.TimeOnSite : "", _font1));
							tbl1.AddCell(new Phrase("Time off site:", _font1Bold));
							tbl1.AddCell(new Phrase(jobItem != null ? jobItem.TimeOffSite : "", _font1));

							// Three-column weighbridge block. The narrow first column is left
							// blank on every detail row, which indents the labels. Header rows
							// span all three columns and are centred.
							PdfPTable weightTable = CreateTable(new float[] { 10f, 40f, 50f }, 4, 0, "none");
							weightTable.SetWidths(new float[] { 10f, 40f, 50f });
							weightTable.DefaultCell.Padding = 5f;
							weightTable.DefaultCell.Colspan = 3;
							weightTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
							weightTable.AddCell(new Phrase("WEIGHBRIDGE DETAILS", _font1Bold));

							weightTable.DefaultCell.Colspan = 1;
							weightTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
							weightTable.AddCell(new Phrase("", _font1Bold));
							weightTable.AddCell(new Phrase("Ticket No.:", _font1Bold));
							weightTable.AddCell(new Phrase(item.TicketNo, _font1));
							weightTable.AddCell(new Phrase("", _font1Bold));
							// Row layout: blank, "Ticket No.:" and value fill one row. Blank,
							// "EWC:" and code fill the next.
							weightTable.DefaultCell.Colspan = 1;
							weightTable.AddCell(new Phrase("EWC:", _font1Bold));
							weightTable.AddCell(new Phrase(jobItem != null ? jobItem.EwcCode : "", _font1));

							// At colspan 3, the empty phrase is a full-width spacer row and
							// "WEIGHTS" is a centred heading row.
							weightTable.DefaultCell.Colspan = 3;
							weightTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
							weightTable.AddCell(new Phrase("", _font1));
							weightTable.AddCell(new Phrase("WEIGHTS", _font1Bold));

							weightTable.DefaultCell.Colspan = 1;
							weightTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
							weightTable.AddCell(new Phrase("", _font1Bold));
							weightTable.AddCell(new Phrase("Gross:", _font1Bold));
							// Gross, tare and net are all blanked together when the net weight is
							// null or zero. A ticket without a net weight therefore shows no
							// weights at all, even if gross or tare are set.
							weightTable.AddCell(new Phrase(jobItem.NetWeight.IsNullOrZero() ? "" : jobItem.GrossWeight.ToString(), _font1));
							weightTable.AddCell(new Phrase("", _font1Bold));
							weightTable.AddCell(new Phrase("Tare:", _font1Bold));
							weightTable.AddCell(new Phrase(jobItem.NetWeight.IsNullOrZero() ? "" : jobItem.TareWeight.ToString(), _font1));
							weightTable.AddCell(new Phrase("", _font1Bold));
							weightTable.AddCell(new Phrase("Net:", _font1Bold));
							weightTable.AddCell(new Phrase(jobItem.NetWeight.IsNullOrZero() ? "" : jobItem.NetWeight.ToString(), _font1));

							// A single-column table that holds the weighbridge block as one cell.
							// This lets it sit as the right half of TopTable.
							PdfPTable tblBorderWeights = CreateTable(new float[] { 100f }, 4, 0.7f, "black");
							tblBorderWeights.SetWidths(new float[] { 100f });
							tblBorderWeights.AddCell(weightTable);

							// Places the details table and the weighbridge block side by side. The
							// notes then follow at colspan 2 across both halves.
							PdfPTable TopTable = CreateTable(new float[] { 50f, 50f }, 0, 0, "none");
							TopTable.SetWidths(new float[] { 50f, 50f });
							TopTable.AddCell(tbl1);
							TopTable.AddCell(tblBorderWeights);
							TopTable.DefaultCell.Colspan = 2;
							TopTable.AddCell(new Phrase(" "));
							// Padding is raised only for the notes cell and reset afterwards, so
							// the blank rows that follow stay tight.
							TopTable.DefaultCell.Padding = 4f;
							var tn10 = new Chunk("Notes: ", _font1Bold);
							var tn11 = new Chunk(item.Notes, _font1);
							TopTable.AddCell(new Phrase() { tn10, tn11 });
							TopTable.DefaultCell.Padding = 0f;

							TopTable.AddCell(new Phrase(" "));
							TopTable.AddCell(new Phrase(" "));
							PDFDocument.Add(TopTable);

							// Three equal signature columns in three rows: headings, "Signed By"
							// names, then the signature images or empty cells.
							PdfPTable sigTable = CreateTable(new float[3], 4, 0, "none");
							sigTable.SetWidths(new float[] { 35, 35, 35 });
							sigTable.AddCell(new Phrase("Driver Signature", _font1Bold));
							sigTable.AddCell(new Phrase("Customer Signature", _font1Bold));
							sigTable.AddCell(new Phrase("Weighbridge Signature", _font1Bold));

							// Both branches test the same four signatures in a different order.
							// The flag is therefore true whenever any signature image is present,
							// whatever the traffic direction.
							bool skipSignatureBoxSpace = item.TrafficDirection == "IN" ?
								item.Signatures.PdfFromEmployeeSignature != null || item.Signatures.PdfToOtherSignature != null || item.Signatures.PdfFromOtherSignature != null || item.Signatures.PdfToEmployeeSignature != null :
								item.Signatures.PdfToEmployeeSignature != null || item.Signatures.PdfFromOtherSignature != null || item.Signatures.PdfToOtherSignature != null || item.Signatures.PdfFromEmployeeSignature != null;

							// For "IN" tickets, the driver column shows the from-employee
							// signature, falling back to the to-other signature. The customer
							// column shows from-other, and the weighbridge column shows
							// to-employee. Any other direction swaps these roles.
							if (item.TrafficDirection == "IN") {
								if (item.Signatures.PdfFromEmployeeSignature != null) {
									sigTable.AddCell(new Phrase("Signed By: " + item.Signatures.FromEmployeeSignatureSignedBy, _font1Bold));
								} else {
									sigTable.AddCell(new Phrase("Signed By: " + item.Signatures.ToOtherSignatureSignedBy, _font1Bold));
								}
								sigTable.AddCell(new Phrase("Signed By: " + item.Signatures.FromOtherSignatureSignedBy, _font1Bold));
								// When the weighbridge signer's name is blank, the ticket's
								// weighbridge user is shown instead.
								sigTable.AddCell(new Phrase("Signed By: " + (!string.IsNullOrWhiteSpace(item.Signatures.ToEmployeeSignatureSignedBy) ?
										item.Signatures.ToEmployeeSignatureSignedBy :
										item.WeighbridgeUser
									), _font1Bold));

								if (item.Signatures.PdfFromEmployeeSignature != null) {
									// Each signature image is placed with a white background
									// colour, scaled to exactly 150 by 80 points, and put in a
									// borderless cell.
									var img1 = iTextSharp.text.Image.GetInstance(item.Signatures.PdfFromEmployeeSignature, BaseColor.WHITE);
									img1.ScaleAbsolute(150f, 80f);
									PdfPCell holder1 = new PdfPCell(img1);
									holder1.Border = 0;
									sigTable.AddCell(new PdfPCell(holder1));
								} else if (item.Signatures.PdfToOtherSignature != null) {
									var img1 = iTextSharp.text.Image.GetInstance(item.Signatures.PdfToOtherSignature, BaseColor.WHITE);
									img1.ScaleAbsolute(150f, 80f);
									PdfPCell holder1 = new PdfPCell(img1);
									holder1.Border = 0;
									sigTable.AddCell(new PdfPCell(holder1));
								} else {
									sigTable.AddCell("");
								}
								if (item.Signatures.PdfFromOtherSignature != null) {
									var img1 = iTextSharp.text.Image.GetInstance(item.Signatures.PdfFromOtherSignature, BaseColor.WHITE);
									img1.ScaleAbsolute(150f, 80f);
									PdfPCell holder1 = new PdfPCell(img1);
									holder1.Border = 0;
									sigTable.AddCell(new PdfPCell(holder1));
								} else {
									sigTable.AddCell("");
								}
								if (item.Signatures.PdfToEmployeeSignature != null) {
									var img1 = iTextSharp.text.Image.GetInstance(item.Signatures.PdfToEmployeeSignature, BaseColor.WHITE);
									img1.ScaleAbsolute(150f, 80f);
									PdfPCell holder1 = new PdfPCell(img1);
									holder1.Border = 0;
									sigTable.AddCell(new PdfPCell(holder1));
								} else {
									sigTable.AddCell("");
								}
							} else {
								if (item.Signatures.PdfToEmployeeSignature != null) {
									sigTable.AddCell(new Phrase("Signed By: " + item.Signatures.ToEmployeeSignatureSignedBy, _font1Bold));
								} else {
									sigTable.AddCell(new Phrase("Signed By: " + item.Signatures.FromOtherSignatureSignedBy, _font1Bold));
								}
								sigTable.AddCell(new Phrase("Signed By: " + item.Signatures.ToOtherSignatureSignedBy, _font1Bold));
								sigTable.AddCell(new Phrase("Signed By: " + (!string.IsNullOrWhiteSpace(item.Signatures.FromEmployeeSignatureSignedBy) ?
										item.Signatures.FromEmployeeSignatureSignedBy :
										item.WeighbridgeUser
									), _font1Bold));

								if (item.Signatures.PdfToEmployeeSignature != null) {
									var img1 = iTextSharp.text.Image.GetInstance(item.Signatures.PdfToEmployeeSignature, BaseColor.WHITE);
									img1.ScaleAbsolute(150f, 80f);
									PdfPCell holder1 = new PdfPCell(img1);
									holder1.Border = 0;
									sigTable.AddCell(new PdfPCell(holder1));
								} else if (item.Signatures.PdfFromOtherSignature != null) {
									var img1 = iTextSharp.text.Image.GetInstance(item.Signatures.PdfFromOtherSignature, BaseColor.WHITE);
									img1.ScaleAbsolute(150f, 80f);
									PdfPCell holder1 = new PdfPCell(img1);
									holder1.Border = 0;
									sigTable.AddCell(new PdfPCell(holder1));
								} else {
									sigTable.AddCell("");
								}
								if (item.Signatures.PdfToOtherSignature != null) {
									var img1 = iTextSharp.text.Image.GetInstance(item.Signatures.PdfToOtherSignature, BaseColor.WHITE);
									img1.ScaleAbsolute(150f, 80f);
									PdfPCell holder1 = new PdfPCell(img1);
									holder1.Border = 0;
									sigTable.AddCell(new PdfPCell(holder1));
								} else {
									sigTable.AddCell("");
								}
								if (item.Signatures.PdfFromEmployeeSignature != null) {
									var img1 = iTextSharp.text.Image.GetInstance(item.Signatures.PdfFromEmployeeSignature, BaseColor.WHITE);
									img1.ScaleAbsolute(150f, 80f);
									PdfPCell holder1 = new PdfPCell(img1);
									holder1.Border = 0;
									sigTable.AddCell(new PdfPCell(holder1));
								} else {
									sigTable.AddCell("");
								}
							}
							PDFDocument.Add(sigTable);

							// With no signature images, five blank lines leave room below the
							// signature headings for signing by hand.
							if (!skipSignatureBoxSpace) {
								PDFDocument.Add(new Phrase(Environment.NewLine));
								PDFDocument.Add(new Phrase(Environment.NewLine));
								PDFDocument.Add(new Phrase(Environment.NewLine));
								PDFDocument.Add(new Phrase(Environment.NewLine));
								PDFDocument.Add(new Phrase(Environment.NewLine));
							}
							// A ticket with no notes gets one extra blank line before the footer.
							if (string.IsNullOrWhiteSpace(item.Notes)) {
								PDFDocument.Add(new Phrase(Environment.NewLine));
							}

							// Footer layout: a centred block spanning two of the three columns,
							// then a left-aligned block in the last column. The column spans total
							// three.
							PdfPTable tbl2 = CreateTable(new float[] { 30f, 30f, 40f }, 4, 0, "none");
							tbl2.SetWidths(new float[] { 30f, 30f, 40f });
							tbl2.DefaultCell.Colspan = 2;
							tbl2.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
							Phrase warningLine = new Phrase();

							Chunk chunk1 = new Chunk();
							// Only "ARO" outlet tickets with a statement get it above the terms
							// line. Other tickets get an extra line in the document, and their
							// terms line ends with two line breaks instead of one.
							if (!string.IsNullOrWhiteSpace(MatDelStatement) && item.OutletCode == "ARO") {
								var beforeTermsLine = new Chunk(MatDelStatement.Trim() + Environment.NewLine, _font1Bold);
								warningLine.Add(beforeTermsLine);

								chunk1 = new Chunk("All transactions are subject to Brackenford Terms and Conditions" + Environment.NewLine, _font1Bold);
								// The anchor turns the terms line into a hyperlink in the PDF.
								chunk1.SetAnchor("http://www.brackenford.example/skiphire/index.php?route=information/information&information_id=5");
							} else {
								PDFDocument.Add(new Phrase(Environment.NewLine));
								chunk1 = new Chunk("All transactions are subject to Brackenford Terms and Conditions" + Environment.NewLine + Environment.NewLine, _font1Bold);
								chunk1.SetAnchor("http://www.brackenford.example/skiphire/index.php?route=information/information&information_id=5");
							}
							warningLine.Add(chunk1);
							// The enquiries line reuses the sender's phone number from the header.
							warningLine.Add(new Chunk("For all enquiries regarding this ticket please call: " + Sender.Phone + Environment.NewLine + Environment.NewLine, _font1Bold));

							warningLine.Add(new Chunk("Permit Numbers:  Eastmoor Pit: EPR/AB1234CD" + Environment.NewLine +
								"                                  Westcombe Hill: EPR/EF5678GH" + Environment.NewLine + Environment.NewLine,
															 _font1));
							warningLine.Add(new Chunk(string.Format("VAT No: {0}         WCL No. {1}", Sender.VatNo, Sender.WasteCarrierNo), _font1Bold));
							tbl2.AddCell(warningLine);

							Chunk wasteHierarchyNote = new Chunk("I confirm that I have fulfilled my duty to apply the waste hierarchy " +
								"as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", _font1Bold);
							tbl2.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
							tbl2.DefaultCell.Colspan = 1;
							// The chunk is concatenated into the string, so its text appears
							// inside this one phrase in _font1Bold.
							tbl2.AddCell(new Phrase("Transferee SIC Codes: 38.10/38.20/38.30/39.00/41.1/41.2/42.1/42.2/42.9/43.1/43.2/43.3/43.9/49.4" + Environment.NewLine +
								wasteHierarchyNote, _font1Bold));

							PDFDocument.Add(tbl2);
							// Ends the page, so each job item's ticket starts fresh and the logo
							// is drawn again on the next one.
							PDFDocument.NewPage();
						}

						// Attached images for the ticket are laid out after all of its job items,
						// two per row, in a table of their own.
						if (item.AssociatedImagesRaw != null && item.AssociatedImagesRaw.Any()) {
							const int xNumImagesAcross = 2;
							int imagesAcross = 0;
							PdfPTable tblImages = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
							foreach (var imageRaw in item.AssociatedImagesRaw) {
								tblImages.AddCell(iTextSharp.text.Image.GetInstance(imageRaw));
								imagesAcross++;
							}

							// Padding keeps the last row complete. For example, three images give
							// 3 % 2 = 1, so one blank cell is added to finish the second row.
							if (imagesAcross % xNumImagesAcross != 0) { //don't leave a zero length cell at the end
								tblImages.AddCell(new Phrase(" ", _font1));
							}

							PDFDocument.Add(tblImages);
							PDFDocument.NewPage();
						}
					} catch (Exception ex) {
						// Only the message is logged, with the ticket number. The loop then moves
						// on to the next ticket.
						LogHelper.LogErrorTo4Net(string.Format("Error printing Material Ticket {0}, error: {1}", ticketNo, ex.Message));
					}
				}
			} catch (Exception) {
				// Failures outside the per-ticket handling, such as resolving the logo or reading
				// the writer's content, go back to GeneratePDF's caller.
				throw;
			}
		}

		/// <summary>
		/// Page event handler attached in the constructor. Both overrides are empty, so page starts
		/// and ends add no content.
		/// </summary>
		public class itsEvents : PdfPageEventHelper {
			public override void OnStartPage(PdfWriter writer, Document document) {
			}

			public override void OnEndPage(PdfWriter writer, Document document) {
			}
		}
	}
}
