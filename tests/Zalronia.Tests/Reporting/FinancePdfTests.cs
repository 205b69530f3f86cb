using System.Collections.Generic;
using System.Data;
using FenbeNia;
using FenbeNia.Finance.Payment;
using Xunit;
using Zalronia.Reporting.Finance;
using Zalronia.Reporting.Finance.Payment;

namespace Zalronia.Tests.Reporting
{
    public class FinancePdfTests
    {
        [Fact]
        public void ReceiptBuiltWhileAnotherIsPendingKeepsItsOwnHeader()
        {
            var payments = new List<PaymentHelper.PaymentOut>
            {
                new PaymentHelper.PaymentOut { Id = 5012, Type = "Card Payment", Value = "£84.00", Name = "Harrow Building Supplies", TicketNo = "T-7731" }
            };
            var company = new CompanyInformation { Name = "Zalronia Waste", Address1 = "4 Mill Lane" };

            // PaymentReceiptHelper builds one receipt per payment; a second one may be created
            // before the first is written.
            var first = new PDFPayment1(10, 15, 10, 0, false);
            var second = new PDFPayment1(10, 15, 10, 0, false);
            // Only the first receipt is written; the second exists only so that it is built in
            // between.
            var lines = PdfText.Lines(first.GeneratePDF("Payment Receipt", payments, company).ToArray());

            Assert.Contains("Payment Receipt", lines);
            Assert.Contains("T-7731", lines);
        }

        [Fact]
        public void LedgerRowWithMergedCellKeepsItsLastColumn()
        {
            var table = new DataTable();
            // Seven columns, matching the seven header widths and titles below.
            for (int i = 0; i < 7; i++)
            {
                table.Columns.Add("c" + i);
            }
            // The first row's leading cell carries the "t:m6:" prefix the ledger report reads; its
            // last column, 120.00, must still be printed.
            table.Rows.Add("t:m6:Brought forward", "", "", "", "", "", "120.00");
            // An ordinary row after it: 30.00 plus 60.00 gives the 90.00 balance.
            table.Rows.Add("A100", "Smith", "01/12/2026", "INV-1", "30.00", "60.00", "90.00");
            var data = new DataSet();
            data.Tables.Add(table);

            var report = new PDFLedgerOustanding(20, 40, 20, 40, false);
            report.Data = new PDFLedgerOustanding.ReportData
            {
                Report = data,
                HeaderWidths = new float[] { 1, 1, 1, 1, 1, 1, 1 },
                HeaderTitles = new[] { "Account", "Name", "Date", "Invoice", "30 Days", "60 Days", "Balance" }
            };
            var lines = PdfText.Lines(report.GeneratePDF("Ledger Outstanding", "", null, null, "").ToArray());

            Assert.Contains("120.00", lines);
            Assert.Contains("90.00", lines);
        }
    }
}
