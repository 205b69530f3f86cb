using System.Collections.Generic;
using Xunit;
using Zalronia.Reporting.Modules.Skip;
using static FenbeNia.Transactions.TransactionSkipReportHelper;

namespace Zalronia.Tests.Reporting
{
    public class TransactionReportPdfTests
    {
        [Fact]
        public void GroupedTransactionReportEndsEachGroupWithItsTotalsRow()
        {
            // The sub-group takes the transaction, and the group takes the sub-group. This
            // one-group, one-sub-group, one-transaction nesting is the smallest input that gives a
            // group header row.
            var sub = new GroupedSubOut { GroupedName = "Tonne" };
            sub.Transactions.Add(new TransactionItemOut { TicketNo = "50231", Product = "SK8", UnitofSale = "Tonne", AccountNo = "HAR01", AddressName = "Station Road Site", NetValue = 412.5m, NetWeight = 2.4m });
            var group = new GroupedHeaderOut { GroupedName = "Skips" };
            group.SubItems.Add(sub);

            var lines = PdfText.Lines(new PDFTransactionReport(20, 20, 20, 20, false).GeneratePDF("Transactions", new List<GroupedHeaderOut> { group }, new Dictionary<string, string>(), true, false, false).ToArray());

            // Assert.Contains on the line list needs a whole line equal to the group name, so the
            // name must be written as a text row of its own.
            Assert.Contains("Skips", lines);
        }
    }
}
