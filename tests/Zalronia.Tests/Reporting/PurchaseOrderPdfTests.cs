using System.Collections.Generic;
using FenbeNia;
using Xunit;
using Zalronia.Reporting.Finance.PurchaseOrder;
using static FenbeNia.Finance.PurchaseOrderHelper;

namespace Zalronia.Tests.Reporting
{
    public class PurchaseOrderPdfTests
    {
        private static PurchaseOrderDetails Order(string poNumber)
        {
            var company = new CompanyInformation { Name = "Zalronia Waste" };
            return new PurchaseOrderDetails { CompanyFrom = company, CompanyTo = company, EndCompany = company, PONumber = poNumber, Date = "14/12/2026" };
        }

        [Fact]
        public void PurchaseOrderWithoutItemsIsPrintedAndTheNextOrderFollows()
        {
            var next = Order("PO-7702");
            next.Items.Add(new PurchaseOrderItemDetails { Product = "8 yard skip", UnitLong = "Delivery", Qty = "1", Price = "180.00" });

            var pdf = new PDFPurchaseOrder1(20, 20, 20, 20, false).GeneratePDF("Purchase Order", new List<PurchaseOrderDetails> { Order("PO-7701"), next }, new CompanyInformation { ImgHeaderUrl = "" }, "test").ToArray();
            var lines = PdfText.Lines(pdf);

            Assert.Contains("PO Number: PO-7701", lines);
            Assert.Contains("PO Number: PO-7702", lines);
            Assert.Contains("Delivery Date: 14/12/2026", lines);
        }
    }
}
