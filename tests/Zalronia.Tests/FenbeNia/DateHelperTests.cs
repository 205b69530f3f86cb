/*
 * Pins the calendar arithmetic of DateHelper with fixed dates, so each expected value can be
 * checked against a calendar. It covers weekday positions within a month, ISO week numbers and
 * week starts, and quarters. It also covers a Monday-to-Sunday day numbering, quarter-hour
 * rounding of typed times, merging edited date, hour and minute text, and two fixed text layouts.
 */
using System;
using FenbeNia;
using Xunit;

namespace Zalronia.Tests.FenbeNia
{
    public class DateHelperTests
    {
        [Fact]
        public void MonthlyRecurrencesLandOnTheRightWeekdays()
        {
            // March 2024 starts on a Friday.
            Assert.Equal(new DateTime(2024, 3, 5), DateHelper.FirstDayOfWeekInMonth(2024, 3, DayOfWeek.Tuesday));
            // The second Tuesday is seven days after the first: 5 + 7 = 12.
            Assert.Equal(new DateTime(2024, 3, 12), DateHelper.XthDayOfWeekInMonth(2024, 3, DayOfWeek.Tuesday, 2));
            Assert.Equal(new DateTime(2024, 3, 1), DateHelper.FirstDayOfWeekInMonth(2024, 3, DayOfWeek.Friday));
            // The last Friday is 29 March, because 29 + 7 would pass the 31st.
            Assert.Equal(new DateTime(2024, 3, 29), DateHelper.LastDayOfWeekInMonth(2024, 3, DayOfWeek.Friday, new DateTime(2024, 1, 1)));
            // 31 March is itself a Sunday, so the month's last day is returned.
            Assert.Equal(new DateTime(2024, 3, 31), DateHelper.LastDayOfWeekInMonth(2024, 3, DayOfWeek.Sunday, new DateTime(2024, 1, 1)));
        }

        [Fact]
        public void ReportPeriodsUseIsoWeeksAndCalendarQuarters()
        {
            // 31 December 2024 belongs to ISO week 1 of 2025, which starts on 30 December.
            Assert.Equal(1, DateHelper.GetWeekOfYear(new DateTime(2024, 12, 31)));
            // 3 January 2021 is a Sunday that still falls in ISO week 53 of 2020, so the week
            // number can belong to the previous year.
            Assert.Equal(53, DateHelper.GetWeekOfYear(new DateTime(2021, 1, 3)));
            Assert.Equal(new DateTime(2024, 12, 30), DateHelper.FirstDateOfWeek(2025, 1));
            // 14 March 2024 is a Thursday in ISO week 11, whose Monday is 11 March; this chains
            // GetWeekOfYear into FirstDateOfWeek.
            Assert.Equal(new DateTime(2024, 3, 11), DateHelper.FirstDateOfWeek(2024, DateHelper.GetWeekOfYear(new DateTime(2024, 3, 14))));
            Assert.Equal("Q1", DateHelper.GetQuarterAsString(3));
            Assert.Equal("Q4", DateHelper.GetQuarterAsString(10));
            // Months 1 to 12 map to Q1 to Q4; 13 is outside that range.
            Assert.Throws<ArgumentOutOfRangeException>(() => DateHelper.GetQuarterAsString(13));
        }

        [Fact]
        public void ScheduleDayNumbersRunFromMondayToSunday()
        {
            Assert.Equal(DayOfWeek.Monday, DateHelper.GetDayOfWeek(1));
            // 7 maps to Sunday, unlike DayOfWeek where Sunday is 0; 6 gives Saturday in both
            // numberings.
            Assert.Equal(DayOfWeek.Sunday, DateHelper.GetDayOfWeek(7));
            Assert.Equal(DayOfWeek.Saturday, DateHelper.GetDayOfWeek(6));
            Assert.Throws<ArgumentOutOfRangeException>(() => DateHelper.GetDayOfWeek(0));
        }

        [Fact]
        public void DroppedJobTimesSnapToTheNearestQuarterHourAndEditedTimesMerge()
        {
            // 7 minutes past is below the 7.5 minute midpoint and rounds down; 8 minutes rounds
            // up.
            Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), DateHelper.ConvertToDateTimeNearest15("2024-05-01 10:07"));
            Assert.Equal(new DateTime(2024, 5, 1, 10, 15, 0), DateHelper.ConvertToDateTimeNearest15("2024-05-01 10:08"));
            // Rounding 23:55 up carries into the next day.
            Assert.Equal(new DateTime(2024, 5, 2, 0, 0, 0), DateHelper.ConvertToDateTimeNearest15("2024-05-01 23:55"));
            // Text that does not parse as a date gives null rather than an exception.
            Assert.Null(DateHelper.ConvertToDateTimeNearest15("soon"));

            var kept = new DateTime(2024, 5, 1, 9, 30, 0);
            Assert.Equal(new DateTime(2024, 5, 3, 14, 5, 0), DateHelper.MergeDateHrMinToDateTime("2024-05-03", "14", "5", kept));
            // An empty minute text counts as 0.
            Assert.Equal(new DateTime(2024, 5, 3, 14, 0, 0), DateHelper.MergeDateHrMinToDateTime("2024-05-03", "14", "", kept));
            // With no date text, the existing value comes back unchanged and the hour and minute
            // are ignored.
            Assert.Equal(kept, DateHelper.MergeDateHrMinToDateTime("", "14", "5", kept));

            // Both layouts use 24-hour time: the SQL text has separators, and the file-name form
            // is a plain run of digits.
            Assert.Equal("2024-05-03 14:05:09", DateHelper.GetDateAsSQLFormattedString(new DateTime(2024, 5, 3, 14, 5, 9)));
            Assert.Equal("20240503140509", DateHelper.GetDateAsFormattedStringForFileNaming(new DateTime(2024, 5, 3, 14, 5, 9)));
        }
    }
}
