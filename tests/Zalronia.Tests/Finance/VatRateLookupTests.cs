/*
 * Checks the VAT rate lookup when the address VAT code only has a rate starting after the job
 * date. In that case VATCodeHelper.GetVATRate uses the product code's rate, and
 * FinanceHelper.GetVatRate reads the same rate for the product code alone.
 */
using System;
using FenbeNia;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Finance
{
    public class VatRateLookupTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public VatRateLookupTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void AddressCodeWithNoRateInForceGivesWayToTheProductRate()
        {
            string connection = standIn.ConnectionString("VatRateNotYetInForce");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            DateTime jobDate = new DateTime(2026, 3, 2);
            using (var dc = new ZalroniaDataContext(connection))
            {
                var addressCode = new VATCode { Code = "NEW", Description = "Starts later" };
                var productCode = new VATCode { Code = "STD", Description = "Standard" };
                // Rates are added to the codes' collections, so inserting the codes also inserts
                // the rates. The address rate begins a month after the job and the product rate a
                // year before it.
                addressCode.VATRates.Add(new VATRate { DateFrom = jobDate.AddMonths(1), Rate = 5m });
                productCode.VATRates.Add(new VATRate { DateFrom = jobDate.AddYears(-1), Rate = 20m });
                dc.VATCodes.InsertOnSubmit(addressCode);
                dc.VATCodes.InsertOnSubmit(productCode);
                dc.SubmitChanges();

                // The address code has no rate in force on the job date, so the product code's 20
                // comes back, rather than its 5 or the 17.5 passed in.
                Assert.Equal(20m, VATCodeHelper.GetVATRate(addressCode.Id, productCode.Id, null, jobDate, 17.5m, dc));
                Assert.Equal(20m, FinanceHelper.GetVatRate(productCode.Id, "", jobDate, dc));
            }
        }
    }
}
