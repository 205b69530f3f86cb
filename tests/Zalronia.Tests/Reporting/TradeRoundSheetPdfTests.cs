using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;
using Xunit;
using Zalronia.Reporting.Modules.Trade;

namespace Zalronia.Tests.Reporting
{
    public class TradeRoundSheetPdfTests
    {
        private static PDFRoundSheetHelper0 SheetWithRow(params object[] row)
        {
            var sheet = new PDFRoundSheetHelper0(10, 10, 10, 10);
            var table = new DataTable();
            for (int c = 0; c < 8; c++)
            {
                table.Columns.Add("C" + c);
            }
            table.Rows.Add(row);
            sheet.Data.Report.Tables.Add(table);
            sheet.Data.HeaderWidths = new float[] { 1, 1, 1, 1, 1, 1, 1, 1 };
            sheet.Data.HeaderTitles = new[] { "Pos", "Customer", "Address", "Bin", "Lifts", "Notes", "Status", "Time" };
            return sheet;
        }

        [Fact]
        public void RoundSheetShowsAPlainValueHoldingTColonAsItIs()
        {
            var sheet = SheetWithRow("1", "Harrow Building Supplies", "Depot: North", "1100", "2", "", "Done", "08:10");

            var lines = PdfText.Lines(sheet.GeneratePDF("Round Sheet", "RS", "").ToArray());

            Assert.Contains("Depot: North", lines);
            Assert.Contains("08:10", lines);
        }

        [Fact]
        public void RoundSheetShowsTheColumnsAfterASpanningCell()
        {
            var sheet = SheetWithRow("t:m6:Gate code 4471", "", "", "", "", "", "Done", "08:10");

            var lines = PdfText.Lines(sheet.GeneratePDF("Round Sheet", "RS", "").ToArray());

            Assert.Contains("Gate code 4471", lines);
            Assert.Contains("Done", lines);
        }

        [Fact]
        public void RoundSheetAskedForPortraitIsPortrait()
        {
            var round = new RoundData { Date = new DateTime(2026, 3, 4), Description = "Monday North", RoundDataLegs = new List<RoundDataLeg>(), RoundDataNotes = new List<RoundDataNote>() };
            var output = new MemoryStream();

            new PDFRoundSheet().GeneratePDF(new List<int> { 1 }, output, false, new[] { round }.AsQueryable().GroupBy(r => r.Date));

            var size = new PdfReader(output.ToArray()).GetPageSizeWithRotation(1);
            Assert.True(size.Height > size.Width);
        }
    }
}
