/*
 * Renders one image file as a bordered, scaled picture on a landscape A4 PDF page built in a
 * memory stream. The constructor binds a writer to the document and the stream. PrintLabel opens
 * the document, writes the optional description and parameter pairs, and calls GenerateLabels to
 * place the image read from LabelPath plus LabelName. It then closes the document and returns the
 * stream. Both path properties must be set before PrintLabel runs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing.Imaging;

using iTextSharp.text;
using iTextSharp.text.pdf;


namespace Zalronia.Reporting.Modules.Haz.Labels
{
    public class PDFLabels : PDFBase
    {
        /// <summary>
        /// Each instance has its own writer; the page events here draw nothing.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Joined to LabelName by plain concatenation, so it must end with its own directory
        /// separator.
        /// </summary>
        public string LabelPath { get; set; }
        public string LabelName { get; set; }

        public Dictionary<string, string> ReportParamaters { get; set; }

        public PDFLabels(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Rotating A4 gives a landscape page; Document takes margins as left, right, top,
            // bottom, so the arguments are reordered to match.
            this.PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new System.IO.MemoryStream();
            ReportParamaters = new Dictionary<string, string>();
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When true, the writer closes the memory stream along with the document, so the
            // returned stream is already closed; when false, it stays open and is rewound at the
            // end of PrintLabel.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public void LoadLabel()
        {
        }

        public MemoryStream PrintLabel(string labels)
        {
            // Trim throws on a null argument; whitespace-only input becomes empty and skips the
            // description paragraph.
            ReportDescription = labels.Trim();

            PDFDocument.Open();

            // Report Description Below Header
            if (!string.IsNullOrEmpty(ReportDescription))
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));

            // Report Paramaters Below Header
            if (ReportParamaters.Count > 0)
            {
                // Chunks added straight to the document run on along the line, kept apart only by
                // the five trailing blanks.
                foreach (KeyValuePair<string, string> pair in ReportParamaters)
                    PDFDocument.Add(new Chunk(pair.Key + " : " + pair.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // A blank paragraph closes the chunk run and leaves a gap before the image, but only
            // when something was written above it.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                PDFDocument.Add(new Paragraph(" "));

            // Report data
            GenerateLabels();

            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws, so the rewind happens only when
            // the writer left the stream open.
            if (this.CloseStream == false)
                this.DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Loads the file through System.Drawing and hands it to iTextSharp as JPEG; a missing or
        /// unreadable file throws out of PrintLabel.
        /// </summary>
        private void GenerateLabels()
        {
            // From Path
            var sigFromCustomerImage = iTextSharp.text.Image.GetInstance(
                            System.Drawing.Image.FromFile(this.LabelPath + this.LabelName),
                            System.Drawing.Imaging.ImageFormat.Jpeg
                        );

            // Images taller than wide are fitted to 700 points high and all others to 540 points
            // wide; a square image takes the width branch.
            if (sigFromCustomerImage.Height > sigFromCustomerImage.Width)
            {
                float percentage = 0.0f;

                // Height is a float, so this is a real division: a 1400-high, 1000-wide image
                // gives 0.5, ScalePercent(50), and a 700 by 500 picture.
                percentage = 700 / sigFromCustomerImage.Height;

                sigFromCustomerImage.ScalePercent(percentage * 100);
            }
            else
            {
                float percentage = 0.0f;

                percentage = 540 / sigFromCustomerImage.Width;

                sigFromCustomerImage.ScalePercent(percentage * 100);
            }

            sigFromCustomerImage.Border = iTextSharp.text.Rectangle.BOX;
            sigFromCustomerImage.BorderColor = iTextSharp.text.BaseColor.BLACK;
            sigFromCustomerImage.BorderWidth = 3f;

            this.PDFDocument.Add(sigFromCustomerImage);

            this.PDFDocument.NewPage();
        }

        // PAGE EVENTS
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Both handlers are empty, so label pages carry no header or footer.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }
        }
    }
}
