using System;
using System.Collections.Generic;
using FenbeNia;
using Xunit;
using Zalronia.Reporting.Modules.Trade;
using static FenbeNia.Modules.DutyOfCare.DutyofCareHelper;

namespace Zalronia.Tests.Reporting
{
    public class DutyOfCarePdfTests
    {
        [Fact]
        public void DutyOfCareNoteInLayout17ForAnItemWithoutProductsIsStillBuilt()
        {
            // The item has no products, only a doc reference and dates.
            var item = new PDFDutyofcareItem { DocRef = "DOC-1701", FromDate = new DateTime(2026, 1, 1), ToDate = new DateTime(2026, 12, 31) };
            item.InvoiceAddress.Name = "Harrow Building Supplies";
            var sender = new CompanyInformation { Name = "Zalronia Waste", ImgHeaderUrl = "", ImgDoCHeader = "" };

            var pdf = new PDFDutyofcareHelper17(10, 10, 10, 50, false).GeneratePDF("Duty of Care", new List<PDFDutyofcareItem> { item }, sender).ToArray();

            // The note prints "Doc Number: " followed by DocRef.
            Assert.Contains("Doc Number: DOC-1701", PdfText.Lines(pdf));
        }
    }
}
