/*
 * Round-trips the cash sales portal messages through XmlSerializer. It checks the XML text and
 * that values, nullable ids and lists come back. The two helpers serialise to a string and read it
 * back with a new serializer for the same type.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using LanbeZo;
using Xunit;

namespace Zalronia.Tests.LanbeZo
{
    public class CashSalesSerialisationTests
    {
        private static string ToXml<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        private static T FromXml<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        [Fact]
        public void Part1RequestRoundTripsAsThePortalSendsIt()
        {
            // The constructor must create Account, Address and the lists, since the test sets
            // their members directly.
            var request = new CashSalesPart1();
            request.Account.AccountId = 0;
            request.Account.ZalroniaId = 1001;
            request.Account.AccountNumber = "CASH01";
            request.Account.CreditLimit = 250.50m;
            request.Account.CashSalesAc = true;
            // AddressId is nullable and must come back as null, not 0.
            request.Address.AddressId = null;
            request.Address.Postcode = "AB1 2CD";
            request.QuoteItems.Add(new CashSalesPart1QuoteItem { ProductId = 7, Quantity = 2, PricePerUnit = 95.00m, VatCode = "S" });

            string xml = ToXml(request);
            var back = FromXml<CashSalesPart1>(xml);

            // The text carries an XML declaration and uses the class name as the root element.
            Assert.StartsWith("<?xml", xml);
            Assert.Contains("<CashSalesPart1 ", xml);
            Assert.Contains("<AccountNumber>CASH01</AccountNumber>", xml);
            Assert.Equal(1001, back.Account.ZalroniaId);
            Assert.Equal(250.50m, back.Account.CreditLimit);
            Assert.True(back.Account.CashSalesAc);
            Assert.Null(back.Address.AddressId);
            Assert.Equal("AB1 2CD", back.Address.Postcode);
            var item = Assert.Single(back.QuoteItems);
            Assert.Equal(7, item.ProductId);
            Assert.Equal(95.00m, item.PricePerUnit);
            // An empty list travels as no items, not as null.
            Assert.NotNull(back.SkipOrderCharges);
            Assert.Empty(back.SkipOrderCharges);
        }

        [Fact]
        public void Part2ResponsePairsPortalAndZalroniaIds()
        {
            // SkipJob, Permits and Invoice already exist on a new response.
            var response = new CashSalesPart2Response();
            response.SkipJob.PortalId = 55;
            response.SkipJob.ZalroniaId = 9001;
            response.SkipJob.TicketNo = "T123";
            response.Permits.Add(new CashSalesPart2ResponsePermit { PortalId = 3, ZalroniaId = 4 });

            var back = FromXml<CashSalesPart2Response>(ToXml(response));

            Assert.Equal(55, back.SkipJob.PortalId);
            Assert.Equal(9001, back.SkipJob.ZalroniaId);
            Assert.Equal("T123", back.SkipJob.TicketNo);
            var permit = Assert.Single(back.Permits);
            Assert.Equal(3, permit.PortalId);
            Assert.Equal(4, permit.ZalroniaId);
            // An id that was never set stays null through the round trip.
            Assert.Null(back.Invoice.ZalroniaId);
        }
    }
}
