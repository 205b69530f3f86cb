/*
 * Renders round sheets as a PDF written to the caller's stream. GeneratePDF makes one bookmarked
 * chapter per date group and one section per round. OutputRoundSheet fills each section with a
 * title and header grid, a table of legs and their flagged collections, and a printed-on footer.
 * Every table starts from GetDefaultTable's full-width, borderless, left-aligned base and is then
 * adjusted per use. The doc and writer fields are replaced on each GeneratePDF call; the helpers
 * work only on the section passed to them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.Modules.Trade
{

    public class PDFRoundSheet
    {
        /// <summary>
        /// FontFamily is a const, so these field initializers can use it even though it is declared
        /// below them.
        /// </summary>
        private Font titleFont = FontFactory.GetFont(FontFamily, 20, Font.BOLD, BaseColor.BLACK);
        private Font defaultFont = FontFactory.GetFont(FontFamily, 10, Font.NORMAL, BaseColor.BLACK);
        private Font defaultFontBold = FontFactory.GetFont(FontFamily, 10, Font.BOLD, BaseColor.BLACK);
        private const string FontFamily = "Helvetica";
        /// <summary>
        /// Both are set fresh by each GeneratePDF call and hold the document open only until that
        /// call closes it.
        /// </summary>
        private Document doc;
        private PdfWriter writer;

        public void GeneratePDF(
            List<int> roundIds,
            Stream outputStream,
            bool landscape,
            IQueryable<IGrouping<DateTime?, RoundData>> dateGroups)
        {
            Rectangle pageSize = PageSize.A4;
            if (landscape)
            {
                // Rotate swaps width and height, turning portrait A4 into landscape A4.
                pageSize = pageSize.Rotate();
            }

            // Margins are 10 points on every side.
            doc = new Document(pageSize, 10, 10, 10, 10);

            writer = PdfWriter.GetInstance(doc, outputStream);
            // The document must be opened before anything is added to it.
            doc.Open();

            foreach (var dateGroup in dateGroups)
            {
                var dateChapter = new Chapter("", 0);
                // The bookmark shows the group's date, or "(No Date)" for rounds grouped under a
                // null date.
                dateChapter.BookmarkTitle = dateGroup.Key.HasValue ? dateGroup.Key.Value.ToShortDateString() : "(No Date)";
                foreach (var round in dateGroup)
                {
                    // Each round gets its own section, bookmarked by its description so it can be
                    // found under its date in the outline.
                    var s = dateChapter.AddSection("", 0);
                    s.BookmarkTitle = round.Description;
                    OutputRoundSheet(round, s);
                    // Starting a new page after every round keeps each round sheet on a fresh
                    // page.
                    dateChapter.NewPage();
                }
                // The chapter is added only after all its sections are built, so the whole date
                // group is written in one step.
                doc.Add(dateChapter);
            }

            // Closing the document finishes the PDF output to the stream.
            doc.Close();
        }

        private void OutputRoundSheet(RoundData round, Section section)
        {
            AddRoundInfo(round, section);
            AddLegs(round, section);
            AddFooter(section);
        }

        private void AddRoundInfo(RoundData round, Section s)
        {
            PdfPTable t = GetDefaultTable(1);
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            t.AddCell(new Phrase("Round Sheet", titleFont));
            s.Add(t);

            // Two columns, four cells: round and crew details fill the first row, and notes and
            // tip times fill the second.
            t = GetDefaultTable(2);
            t.AddCell(GetRoundTable(round));
            t.AddCell(GetCrewTable(round));
            t.AddCell(GetRoundNotesTable(round));
            t.AddCell(GetTippingTable(round));
            s.Add(t);
        }

        private PdfPTable GetRoundTable(RoundData round)
        {
            PdfPTable t = GetDefaultTable(2);
            t.DefaultCell.Border = PdfPCell.BOX;
            t.SetWidths(new[] { 28, 72 });
            t.AddCell(new Phrase("Round", defaultFontBold));
            t.AddCell(new Phrase(round.Description));
            t.AddCell(new Phrase("Vehicle", defaultFontBold));
            t.AddCell(new Phrase(round.VehicleRegistration));
            // A null date gives an empty cell rather than a placeholder.
            string dateString = round.Date.HasValue ? round.Date.Value.ToString("dd/MM/yyyy") : ""; ;
            t.AddCell(new Phrase("Date", defaultFontBold));
            t.AddCell(new Phrase(dateString));
            return t;
        }

        private PdfPTable GetCrewTable(RoundData round)
        {
            PdfPTable t = GetDefaultTable(2);
            t.DefaultCell.Border = PdfPCell.BOX;
            t.SetWidths(new[] { 28, 72 });
            t.AddCell(new Phrase("Driver", defaultFontBold));
            t.AddCell(new Phrase(round.DriverName));
            t.AddCell(new Phrase("Loader 1", defaultFontBold));
            t.AddCell(new Phrase(round.Driver1Name));
            t.AddCell(new Phrase("Loader 2", defaultFontBold));
            t.AddCell(new Phrase(round.Driver2Name));            
            return t;
        }

        /// <summary>
        /// The header row is the label plus T1 to T4. Each following row holds only a label, and
        /// CompleteRow pads it with four empty cells to be filled in by hand.
        /// </summary>
        private PdfPTable GetTippingTable(RoundData round)
        {
            PdfPTable t = GetDefaultTable(5);
            t.DefaultCell.Border = PdfPCell.BOX;
            t.WidthPercentage = 50;
            t.SetWidths(new[] { 28, 18, 18, 18, 18 });            
            t.AddCell(new Phrase("Tip Times", defaultFontBold));
            t.AddCell(new Phrase("T1", defaultFontBold));
            t.AddCell(new Phrase("T2", defaultFontBold));
            t.AddCell(new Phrase("T3", defaultFontBold));
            t.AddCell(new Phrase("T4", defaultFontBold));
            t.AddCell(new Phrase("Time In", defaultFontBold));
            t.CompleteRow();
            t.AddCell(new Phrase("Time Out", defaultFontBold));
            t.CompleteRow();
            t.AddCell(new Phrase("Tip Weight", defaultFontBold));
            t.CompleteRow();
            return t;
        }        

        private PdfPTable GetRoundNotesTable(RoundData round)
        {
            string roundNotes = GetRoundNotesString(round);
            PdfPTable t = GetDefaultTable(1);
            t.DefaultCell.Border = PdfPCell.BOX;
            t.AddCell(new Phrase("Round Notes", defaultFontBold));
            t.AddCell(new Phrase(roundNotes));            
            return t;
        }

        /// <summary>
        /// Each leg gets one row with blank Status and Exceptions cells, followed by one row per
        /// flagged collection. The blank first cell sets collection rows apart from the leg rows.
        /// </summary>
        private void AddLegs(RoundData round, Section s)
        {
            PdfPTable t = GetDefaultTable(5);
            t.DefaultCell.Border = PdfPCell.BOX;
            t.SetWidths(new[] { 5, 30, 15, 30, 20 });
            t.AddCell(new Phrase("Pos", defaultFontBold));
            t.AddCell(new Phrase("Leg / Address", defaultFontBold));
            t.AddCell(new Phrase("Status", defaultFontBold));
            t.AddCell(new Phrase("Notes", defaultFontBold));
            t.AddCell(new Phrase("Exceptions", defaultFontBold));
            foreach (var leg in round.RoundDataLegs)
            {
                string orderString = leg.Order.HasValue ? leg.Order.Value.ToString() : ""; ;
                t.AddCell(new Phrase(orderString));
                t.AddCell(new Phrase(leg.LegDescription));
                t.AddCell(new Phrase(""));
                t.AddCell(new Phrase(leg.Notes)); t.AddCell(new Phrase(""));
                // A collection is kept if it is assisted, or if it is highlighted and has an
                // address. Kept collections that share an AddressId collapse to the first one.
                // Example: A (assisted, address 7), B (highlighted, address 7) and C (highlighted,
                // no address) give one row, for A, because C fails the filter and B shares A's
                // address.
                var collections = (from c in leg.Collections
                    where (c.Assisted || (c.Highlight && c.AddressId != null))
                    group c by c.AddressId
                        into g
                        select g.First()
                    );
                foreach (var collection in collections)
                {
                    t.AddCell(new Phrase(""));
                    string addressString = GetAddressString(collection);
                    t.AddCell(new Phrase(addressString));                    
                    string statusString = GetStatusString(collection);
                    t.AddCell(new Phrase(statusString));
                    t.AddCell(new Phrase(collection.Notes));
                    t.AddCell(new Phrase(""));
                }
            }
            s.Add(t);
        }       

        private void AddFooter(Section s)
        {
            PdfPTable t = GetDefaultTable(2);
            // Uses the local time at render time, so the stamp records when the sheet was
            // generated.
            t.AddCell(new Phrase(String.Format("Printed on {0:dd/MM/yyyy} at {0:HH:mm}", DateTime.Now)));
            // The table has two columns but only one cell, so CompleteRow pads the row so that it
            // is rendered.
            t.CompleteRow();            
            s.Add(t);
        }

        private static PdfPTable GetDefaultTable(int numColumns)
        {
            PdfPTable table = new PdfPTable(numColumns)
            {
                WidthPercentage = 100,
                HorizontalAlignment = Element.ALIGN_LEFT
            };
            table.DefaultCell.Border = PdfPCell.NO_BORDER;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            // The minimum height keeps empty cells, such as the blank tip-time slots, tall enough
            // to write in.
            table.DefaultCell.MinimumHeight = 15f;
            table.SpacingBefore = 5f;
            table.SpacingAfter = 5f;
            return table;
        }

        /// <summary>
        /// Each note is followed by a line break, so every note starts on its own line in the notes
        /// cell.
        /// </summary>
        private static string GetRoundNotesString(RoundData round)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var note in round.RoundDataNotes)
            {
                sb.AppendLine(note.Note);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Joins the name and first address line with a comma only when both are present. Example:
        /// "Depot" and "Unit 4" give "Depot, Unit 4". With an empty name the result is just "Unit
        /// 4".
        /// </summary>
        private static string GetAddressString(CollectionData collection)
        {
            string addressString = collection.AddressName;
            if (!String.IsNullOrEmpty(collection.AddressLine1))
            {
                if (!String.IsNullOrEmpty(addressString))
                    addressString += ", ";
                addressString += collection.AddressLine1;
            }
            return addressString;
        }

        /// <summary>
        /// A collection that is both assisted and highlighted gets "Assisted &amp; Highlighted".
        /// With neither flag the result is an empty string.
        /// </summary>
        private static string GetStatusString(CollectionData collection)
        {
            string statusString = "";
            if (collection.Assisted)
            {
                statusString = "Assisted";
            }
            if (collection.Highlight)
            {
                if (statusString.Length > 0)
                    statusString += " & ";                
                statusString += "Highlighted";
            }
            return statusString;
        }
    }
}
