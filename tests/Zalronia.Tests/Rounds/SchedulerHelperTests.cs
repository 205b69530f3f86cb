/*
 * Tests of SchedulerHelper's date handling for SQL Agent style schedules: moving a past start date
 * forward by the schedule's interval, picking a day of the month, and finding the last chosen
 * weekday of the current week. Expected values are built from DateTime.Today, so the tests hold on
 * whatever day they run.
 */
using System;
using System.Globalization;
using FenbeNia;
using Zalronia.Core;
using Xunit;

namespace Zalronia.Tests.Rounds
{
    public class SchedulerHelperTests
    {
        // Weekday bits of a SQL Agent weekly schedule: Sunday 1, Monday 2, Tuesday 4 ... Saturday 64.
        private const int Sunday = 1;
        private const int Monday = 2;
        private const int Wednesday = 8;

        private static DateTime MondayOfThisWeek
        {
            // Steps back to Monday: DayOfWeek counts Sunday as 0, so on a Sunday (0 + 6) % 7 = 6
            // days are taken off and on a Monday (1 + 6) % 7 = 0.
            get { return DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7)); }
        }

        [Fact]
        public void AFortnightlyScheduleStartedInThePastMovesOnInTwoWeekStepsToThisWeek()
        {
            DateTime fourWeeksAgo = DateTime.Today.AddDays(-28);

            // A weekly schedule with the 2 of the fortnight: 28 days back is exactly two 14-day
            // steps, so the adjusted start is expected to land on today.
            DateTime? start = SchedulerHelper.AdjustStartDateForFuture(fourWeeksAgo, (int)SQLSchedulerFrequencyType.Weekly, 2, Sunday, 1, Sunday);

            Assert.Equal(DateTime.Today, start);
        }

        [Fact]
        public void AScheduleRunningEveryWeekKeepsItsStartDate()
        {
            DateTime fourWeeksAgo = DateTime.Today.AddDays(-28);

            Assert.Equal(fourWeeksAgo, SchedulerHelper.AdjustStartDateForFuture(fourWeeksAgo, (int)SQLSchedulerFrequencyType.Weekly, 1, Sunday, 1, Sunday));
            Assert.Equal(fourWeeksAgo, SchedulerHelper.AdjustStartDateForFuture(fourWeeksAgo, (int)SQLSchedulerFrequencyType.Daily, 0, 1, 1, 0));
        }

        [Fact]
        public async System.Threading.Tasks.Task AScheduleThatRunsOnceOrEveryZeroDaysKeepsItsPastStartDate()
        {
            DateTime fourWeeksAgo = DateTime.Today.AddDays(-28);

            // The calls run on a worker task and race a 10-second delay, so a call that never
            // returns fails the test instead of hanging the run.
            var start = System.Threading.Tasks.Task.Run(() => new[]
            {
                SchedulerHelper.AdjustStartDateForFuture(fourWeeksAgo, (int)SQLSchedulerFrequencyType.Once, 2, 1, 1, 1),
                SchedulerHelper.AdjustStartDateForFuture(fourWeeksAgo, (int)SQLSchedulerFrequencyType.Daily, 2, 0, 1, 0)
            });

            // WhenAny returns whichever task finished first; it must be the helper calls, not the
            // delay.
            Assert.Same(start, await System.Threading.Tasks.Task.WhenAny(start, System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.Equal(new DateTime?[] { fourWeeksAgo, fourWeeksAgo }, await start);
        }

        [Fact]
        public void AMonthlyScheduleStartsOnItsDayOfTheMonthOrKeepsTheDateWhereTheMonthHasNoSuchDay()
        {
            DateTime nextYear = new DateTime(DateTime.Today.Year + 1, 4, 10);
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // The day of the month is written day-month-year and read back in the current
                // culture, as on the UK servers the product runs on.
                CultureInfo.CurrentCulture = new CultureInfo("en-GB");

                // Day 20 moves the April start to the 20th; day 31 does not exist in April, so the
                // start date is kept as given.
                Assert.Equal(new DateTime(nextYear.Year, 4, 20), SchedulerHelper.AdjustStartDateForFuture(nextYear, (int)SQLSchedulerFrequencyType.Monthly, 3, 1, 20, 0));
                Assert.Equal(nextYear, SchedulerHelper.AdjustStartDateForFuture(nextYear, (int)SQLSchedulerFrequencyType.Monthly, 3, 1, 31, 0));
                // A relative monthly schedule is expected to start on the 1st of the same month.
                Assert.Equal(new DateTime(nextYear.Year, 4, 1), SchedulerHelper.AdjustStartDateForFuture(nextYear, (int)SQLSchedulerFrequencyType.MonthlyRelative, 3, 1, 1, 0));
            }
            finally
            {
                // Restored in finally so later tests in the same process see the culture they
                // started with.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TheLastChosenWeekdayOfTheWeekCountsWithSundayLast()
        {
            // Monday and Wednesday bits give Wednesday, two days after Monday; adding Sunday gives
            // the Sunday six days on, since Sunday counts as the week's last day; no bits at all
            // gives today.
            Assert.Equal(MondayOfThisWeek.AddDays(2), SchedulerHelper.GetLastDayOfWeekFromIntervalType(Monday | Wednesday));
            Assert.Equal(MondayOfThisWeek.AddDays(6), SchedulerHelper.GetLastDayOfWeekFromIntervalType(Monday | Sunday));
            Assert.Equal(DateTime.Today, SchedulerHelper.GetLastDayOfWeekFromIntervalType(0));
        }
    }
}
