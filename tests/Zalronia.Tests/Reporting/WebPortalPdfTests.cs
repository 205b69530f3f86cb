using System;
using System.Collections.Generic;
using Xunit;
using Zalronia.Reporting.WebPortal;

namespace Zalronia.Tests.Reporting
{
    public class WebPortalPdfTests
    {
        [Fact]
        public void TicketWhoseComponentsWeighNothingShowsNoRecycledShare()
        {
            var ticket = new WebPortalBase.PDFTicket { TicketNo = "70415", Date = new DateTime(2024, 3, 5), OutletCode = "NTH" };
            ticket.TransactionComponents.Add(new WebPortalBase.PDFTicket.RecycleData { Product = "Mixed construction", Weight = 0m, CanRecyle = true });
            // A 1 × 1 image with one 8-bit component needs one byte of data. It stands in for the
            // components chart.
            ticket.TransactionComponentsImg = iTextSharp.text.Image.GetInstance(1, 1, 1, 8, new byte[] { 0 });
            var company = new WebPortalBase.CompanyInformation { Name = "Zalronia Waste" };

            var lines = PdfText.Lines(new PDFTicket1(20, 20, 20, 20, false).GeneratePDF("Ticket", new List<WebPortalBase.PDFTicket> { ticket }, company).ToArray());

            // All component weights are zero, so the recycled share must print 0% rather than
            // failing on the division.
            Assert.Contains("Total Recycled: 0% - 0kg recycled of 0kg", lines);
        }
    }
}
