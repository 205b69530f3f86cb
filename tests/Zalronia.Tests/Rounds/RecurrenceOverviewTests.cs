/*
 * Checks the yearly recurrence overview. Each test saves one enabled monthly recurrence in its own
 * database and asserts which days the overview marks as booked.
 */
using System;
using System.Linq;
using FenbeNia.Recurrences;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Rounds
{
    public class RecurrenceOverviewTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public RecurrenceOverviewTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Forces the recurrence on and saves it so that it gets an Id. It then asks for the
        /// overview of the tested year for that Id within the same context.
        /// </summary>
        private RecurrenceHelper.RecurrenceOverview Overview(string database, Recurrence recurrence)
        {
            string connection = standIn.ConnectionString(database);
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                recurrence.Enabled = true;
                dc.Recurrences.InsertOnSubmit(recurrence);
                dc.SubmitChanges();

                return RecurrenceHelper.GetRecurrenceOverview(new RecurrenceHelper.RecurrenceArguments { Year = 2030, RecurrenceId = recurrence.Id }, dc);
            }
        }

        /// <summary>
        /// Entries flagged Buffer are ignored. A day counts only when its date matches and its
        /// status is BOOKED.
        /// </summary>
        private static bool Booked(RecurrenceHelper.RecurrenceOverview overview, int month, int day)
        {
            return overview.DayInfoList.Any(d => !d.Buffer && d.Date == new DateTime(2030, month, day) && d.Status == ScheduleStatus.BOOKED);
        }

        [Fact]
        public void AMonthlyRecurrenceOnTheFifteenthEveryTwoMonthsBooksEveryOtherMonth()
        {
            var overview = Overview("RecurrenceOverviewMonthlyFactor", new Recurrence
            {
                RecurrenceType = (short)RecurrenceType.MONTHLY,
                MonthlyRelative = false,
                MonthlyDay = 15,
                RecurrenceFactor = 2,
                StartDate = new DateTime(2030, 1, 1),
                EndDate = new DateTime(2030, 7, 1)
            });

            // With a factor of 2 from the first month, the 15th is booked in months one, three and
            // five and skipped in months two and four.
            Assert.True(Booked(overview, 1, 15));
            Assert.False(Booked(overview, 2, 15));
            Assert.True(Booked(overview, 3, 15));
            Assert.False(Booked(overview, 4, 15));
            Assert.True(Booked(overview, 5, 15));
        }

        [Fact]
        public void ARelativeMonthlyRecurrenceOnTheLastDayBooksTheLastDayOfEachMonth()
        {
            var overview = Overview("RecurrenceOverviewLastDay", new Recurrence
            {
                RecurrenceType = (short)RecurrenceType.MONTHLY_RELATIVE,
                MonthlyRelative = true,
                MonthlyDay = 8,
                MonthlyRelativeInterval = 16,
                RecurrenceFactor = 1,
                StartDate = new DateTime(2030, 1, 1),
                EndDate = new DateTime(2030, 4, 1)
            });

            // The month-end days of months one and two (31 and 28) are expected. Day 16 must stay
            // unbooked, although 16 is also the interval value.
            Assert.True(Booked(overview, 1, 31));
            Assert.True(Booked(overview, 2, 28));
            Assert.False(Booked(overview, 1, 16));
        }
    }
}
