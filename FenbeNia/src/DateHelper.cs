using System;
using System.Globalization;

namespace FenbeNia
{
    /// <summary>
    /// Date arithmetic and formatting shared by rounds, recurrences, margin reports and ticket
    /// data. Weeks are ISO weeks: they start on Monday and week 1 holds the year's first Thursday.
    /// </summary>
    public class DateHelper
    {
        /// <summary>
        /// Schedule day numbers run from 1 (Monday) to 7 (Sunday), as RoundHelper.GetDayNumber
        /// gives them.
        /// </summary>
        public static DayOfWeek GetDayOfWeek(int day)
        {
            if (day < 1 || day > 7)
                throw new ArgumentOutOfRangeException("day", day, "Day numbers run from 1 (Monday) to 7 (Sunday).");

            return day == 7 ? DayOfWeek.Sunday : (DayOfWeek)day;
        }

        /// <summary>
        /// Reads a time (a bare time means today) and moves it to the nearest quarter hour, so
        /// 10:07 gives 10:00 and 10:08 gives 10:15. Text that is no date or time gives null.
        /// </summary>
        public static DateTime? ConvertToDateTimeNearest15(string time)
        {
            DateTime parsed;
            if (string.IsNullOrWhiteSpace(time) || !DateTime.TryParse(time, out parsed))
                return null;

            var quarters = Math.Round((parsed.TimeOfDay.TotalMinutes) / 15, MidpointRounding.AwayFromZero);
            return parsed.Date.AddMinutes(quarters * 15);
        }

        public static string GetDateAsSQLFormattedString(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The same format for a date held as text (the weighbridge job's times); text that is
        /// empty or no date gives "".
        /// </summary>
        public static string GetDateStringAsSqlFormattedString(string date)
        {
            DateTime parsed;
            if (string.IsNullOrWhiteSpace(date) || !DateTime.TryParse(date, out parsed))
                return "";

            return GetDateAsSQLFormattedString(parsed);
        }

        /// <summary>
        /// Digits only, so the text can go into a file name and sorts in date order.
        /// </summary>
        public static string GetDateAsFormattedStringForFileNaming(DateTime date)
        {
            return date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Joins the date, hour and minute boxes of an edit form. An empty hour or minute counts
        /// as 0. With no date, or one that does not read as a date, the current value is kept.
        /// </summary>
        public static DateTime? MergeDateHrMinToDateTime(string date, string hour, string minute, DateTime? current)
        {
            DateTime day;
            if (string.IsNullOrWhiteSpace(date) || !DateTime.TryParse(date, out day))
                return current;

            int hr = 0, min = 0;
            if (!string.IsNullOrWhiteSpace(hour))
                hr = Convert.ToInt32(hour);
            if (!string.IsNullOrWhiteSpace(minute))
                min = Convert.ToInt32(minute);

            return day.Date.AddHours(hr).AddMinutes(min);
        }

        public static int GetWeekOfYear(DateTime date)
        {
            // ISO rule: the week belongs to the year its Thursday falls in.
            var thursday = date.Date.AddDays(3 - ((int)date.DayOfWeek + 6) % 7);
            return (thursday.DayOfYear - 1) / 7 + 1;
        }

        /// <summary>
        /// Monday of the given ISO week.
        /// </summary>
        public static DateTime FirstDateOfWeek(int year, int weekOfYear)
        {
            var jan4 = new DateTime(year, 1, 4);
            var mondayOfWeek1 = jan4.AddDays(-(((int)jan4.DayOfWeek + 6) % 7));
            return mondayOfWeek1.AddDays((weekOfYear - 1) * 7);
        }

        /// <summary>
        /// Month name in the current culture, e.g. "March" for 3.
        /// </summary>
        public static string GetMonth(int month)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);
        }

        /// <summary>
        /// Calendar quarter of a month: "Q1" for January to March, through "Q4".
        /// </summary>
        public static string GetQuarterAsString(int month)
        {
            if (month < 1 || month > 12)
                throw new ArgumentOutOfRangeException("month", month, "Months run from 1 to 12.");

            return "Q" + ((month - 1) / 3 + 1);
        }

        public static DateTime FirstDayOfWeekInMonth(int year, int month, DayOfWeek dayOfWeek)
        {
            return XthDayOfWeekInMonth(year, month, dayOfWeek, 1);
        }

        /// <summary>
        /// The x-th given weekday of the month, e.g. the second Tuesday. An x beyond the month's
        /// last such weekday runs into the next month.
        /// </summary>
        public static DateTime XthDayOfWeekInMonth(int year, int month, DayOfWeek dayOfWeek, int x)
        {
            var first = new DateTime(year, month, 1);
            var offset = ((int)dayOfWeek - (int)first.DayOfWeek + 7) % 7;
            return first.AddDays(offset + (x - 1) * 7);
        }

        /// <summary>
        /// The last given weekday of the month, or null when that falls before fromDate.
        /// </summary>
        public static DateTime? LastDayOfWeekInMonth(int year, int month, DayOfWeek dayOfWeek, DateTime fromDate)
        {
            var last = new DateTime(year, month, DateTime.DaysInMonth(year, month));
            var result = last.AddDays(-(((int)last.DayOfWeek - (int)dayOfWeek + 7) % 7));
            if (result < fromDate.Date)
                return null;

            return result;
        }
    }
}
