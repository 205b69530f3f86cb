/*
 * Pins down two behaviours of the invoice-run helper. The first is the date GetNewDate returns for
 * a start date and cycle, read and written as day-first British strings. The second is that the
 * invoiceruninprogress setting is cleared when CompleteRun is given a tracker id that no row has.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using FenbeNia;
using FenbeNia.Finance.Invoice;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Finance
{
    public class InvoiceRunHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public InvoiceRunHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// GetNewDate takes and returns strings, so the thread culture decides how they parse. It
        /// is set to en-GB only around the call and restored in finally, so later tests on the same
        /// thread keep their own culture.
        /// </summary>
        private static string NewDateInBritishCulture(string startDate, int cycle)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                return InvoiceRunHelper.GetNewDate(startDate, 0, 0, 0, 2, cycle);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AQuarterOfCycleThreeStartingInJanuaryEndsOnTheLastDayOfFebruary()
        {
            // A mid-January start with cycle 3 lands on the last day of February.
            Assert.Equal("28/02/2025", NewDateInBritishCulture("15/01/2025", 3));
        }

        [Fact]
        public void AQuarterOfCycleTwoStartingInDecemberEndsAtTheEndOfJanuaryOfTheNextYear()
        {
            // A December start with cycle 2 crosses into January of the following year.
            Assert.Equal("31/01/2026", NewDateInBritishCulture("15/12/2025", 2));
        }

        [Fact]
        public void CompletingARunOfAnUnknownTrackerWithEmailsStillResetsTheInProgressSetting()
        {
            string main = standIn.ConnectionString("InvoiceRunUnknownTracker");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(main))
            {
                // The setting is raised first so the test can see CompleteRun lower it.
                SettingsHelper.SaveSetting("invoiceruninprogress", "1", dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // No tracker row was inserted for 4711. CompleteRun returns null and must still
                // reset the setting.
                Assert.Null(InvoiceRunHelper.CompleteRun(4711, false, 0, true, "tester", dc));
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                Assert.Equal("0", SettingsHelper.LoadSetting("invoiceruninprogress", dc));
            }
        }
    }
}
