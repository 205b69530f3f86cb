/*
 * Turns loosely typed values such as data row cells, form text and enums into typed results, and
 * adds small date helpers. Many conversions go through AsText, which treats null, DBNull and blank
 * text alike as no value, and then parse in the current culture. The nullable and defaulted
 * converters return null or the given default where parsing fails. The enum helpers use reflection
 * to read the StringValue and DescriptionStringValue attributes, mapping a member to its label and
 * a label back to its member. The methods share no state and need no call order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zalronia.Core
{
    public static class ExtensionMethods
    {
        public static string GetStringValue(this Enum value)
        {
            // A number with no member of its own, such as (EmailRuleType)5, formats as "5", which
            // finds no field, so the method returns null.
            var field = value.GetType().GetField(value.ToString());
            if (field == null)
            {
                return null;
            }

            // Only the first attribute counts, and a member without one gives null.
            var attributes = field.GetCustomAttributes(typeof(StringValue), false) as StringValue[];
            return attributes.Length > 0 ? attributes[0].Value : null;
        }

        public static T GetEnumValueFromStringValue<T>(this string value)
        {
            // IsLiteral keeps the enum's constant members and leaves out its instance value field.
            // The match is exact and case-sensitive, and the first member in declaration order
            // wins.
            foreach (var field in typeof(T).GetFields().Where(f => f.IsLiteral))
            {
                var attributes = field.GetCustomAttributes(typeof(StringValue), false) as StringValue[];
                if (attributes.Length > 0 && attributes[0].Value == value)
                {
                    return (T)field.GetValue(null);
                }
            }

            // Unlike the nullable converters, a label with no match throws instead of falling
            // back.
            throw new ArgumentException(String.Format("No {0} has the string value '{1}'.", typeof(T).Name, value), "value");
        }

        public static T GetEnumValueFromDescriptionStringValue<T>(this string value)
        {
            foreach (var field in typeof(T).GetFields().Where(f => f.IsLiteral))
            {
                // This works like GetEnumValueFromStringValue but compares against
                // DescriptionStringValue.
                var attributes = field.GetCustomAttributes(typeof(DescriptionStringValue), false) as DescriptionStringValue[];
                if (attributes.Length > 0 && attributes[0].Value == value)
                {
                    return (T)field.GetValue(null);
                }
            }

            throw new ArgumentException(String.Format("No {0} has the description '{1}'.", typeof(T).Name, value), "value");
        }

        public static string GetValueForKey(this Dictionary<string, string> dictionary, string key)
        {
            string value;
            // A missing key gives null instead of a KeyNotFoundException.
            return dictionary.TryGetValue(key, out value) ? value : null;
        }

        public static int ToInt32(this object value)
        {
            // This is strict, unlike ToNullInt32: text that cannot be parsed throws, and a double
            // is rounded to the nearest even number instead of being rejected, so 2.5 gives 2.
            return Convert.ToInt32(value);
        }

        public static int? ToInt32(this object value, int? defaultValue)
        {
            return value.ToNullInt32() ?? defaultValue;
        }

        public static int? ToNullInt32(this object value)
        {
            // Enums are converted by their number, because their text is a member name such as
            // "Kheops", which integer parsing would reject.
            if (value is Enum)
            {
                return Convert.ToInt32(value);
            }

            int result;
            // NumberStyles.Integer allows only surrounding whitespace and a leading sign, so "3.5"
            // gives null, not 3.
            return Int32.TryParse(AsText(value), NumberStyles.Integer, CultureInfo.CurrentCulture, out result) ? result : (int?)null;
        }

        public static int? ToNullInt32(this object value, int? defaultValue)
        {
            return value.ToNullInt32() ?? defaultValue;
        }

        public static short ToInt16(this object value)
        {
            return Convert.ToInt16(value);
        }

        public static long? ToNullInt64(this object value)
        {
            long result;
            // Text outside the long range fails TryParse and gives null instead of overflowing.
            return Int64.TryParse(AsText(value), NumberStyles.Integer, CultureInfo.CurrentCulture, out result) ? result : (long?)null;
        }

        public static long? ToInt64(this object value, long? defaultValue)
        {
            return value.ToNullInt64() ?? defaultValue;
        }

        /// <summary>
        /// The numbers among the texts, in order; texts that are not whole numbers are left out.
        /// </summary>
        public static System.Collections.Generic.List<long> ToLongList(this System.Collections.Generic.List<string> values)
        {
            // For example, ["1", "x", " 2 "] gives [1, 2].
            return values.Select(v => v.ToNullInt64()).Where(v => v.HasValue).Select(v => v.Value).ToList();
        }

        public static decimal? ToNullDecimal(this object value)
        {
            decimal result;
            // NumberStyles.Number accepts thousands separators and a decimal point but no
            // exponent, so under an English culture "1,250.50" parses and "1E3" gives null.
            return Decimal.TryParse(AsText(value), NumberStyles.Number, CultureInfo.CurrentCulture, out result) ? result : (decimal?)null;
        }

        public static decimal? ToDecimal(this object value, decimal? defaultValue)
        {
            return value.ToNullDecimal() ?? defaultValue;
        }

        public static double? ToNullDouble(this object value)
        {
            double result;
            // Unlike ToNullDecimal, this also accepts exponents, so "1.5E3" gives 1500.
            return Double.TryParse(AsText(value), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out result) ? result : (double?)null;
        }

        public static DateTime? ToNullDateTime(this object value)
        {
            if (value is DateTime)
            {
                // A DateTime is returned as it is, because a round trip through text would drop
                // its fractions of a second.
                return (DateTime)value;
            }

            DateTime result;
            // The day and month order follows the current culture, so the same slashed text can
            // read as different days on differently set up machines.
            return DateTime.TryParse(AsText(value), CultureInfo.CurrentCulture, DateTimeStyles.None, out result) ? result : (DateTime?)null;
        }

        public static DateTime? ToNullDateTime(this object value, DateTime? defaultValue)
        {
            return value.ToNullDateTime() ?? defaultValue;
        }

        public static bool? ToNullBoolean(this object value)
        {
            var text = AsText(value);
            if (text == null)
            {
                return null;
            }

            bool result;
            // "true" and "false" in any case are tried first. After that any integer counts, with
            // non-zero as true, so "2" gives true and "yes" gives null.
            if (Boolean.TryParse(text, out result))
            {
                return result;
            }

            int number;
            if (Int32.TryParse(text, out number))
            {
                return number != 0;
            }

            return null;
        }

        public static int ToDefaultedInt32(this object value, int defaultValue = 0)
        {
            return value.ToNullInt32() ?? defaultValue;
        }

        public static decimal ToDefaultedDecimal(this object value, decimal defaultValue = 0)
        {
            return value.ToNullDecimal() ?? defaultValue;
        }

        public static bool ToDefaultedBoolean(this object value, bool defaultValue = false)
        {
            return value.ToNullBoolean() ?? defaultValue;
        }

        public static DateTime ToDefaultedDateTime(this object value, DateTime defaultValue)
        {
            return value.ToNullDateTime() ?? defaultValue;
        }

        public static string ToDefaultedString(this object value, string defaultValue = "")
        {
            // Any non-blank value, not only a string, comes back as its current-culture text, so
            // 1.5 gives "1.5" or "1,5" depending on the culture.
            return AsText(value) ?? defaultValue;
        }

        public static char ToDefaultedChar(this object value, char defaultValue)
        {
            var text = AsText(value);
            // AsText never returns blank text, so trimming leaves at least one character, and " x
            // " gives 'x'.
            return text == null ? defaultValue : text.Trim()[0];
        }

        public static bool IsNullWhitespaceOrZero(this object value)
        {
            var text = AsText(value);
            decimal number;
            // Blank text counts as zero here, while text that is not a number, such as "abc",
            // gives false.
            return text == null || (Decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number) && number == 0);
        }

        public static bool IsNullOrZero(this object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return true;
            }

            decimal number;
            // Unlike IsNullWhitespaceOrZero, blank text does not count as zero: "" fails to parse
            // and gives false.
            return Decimal.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number) && number == 0;
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return String.IsNullOrEmpty(value);
        }

        /// <summary>
        /// The text trimmed; no text gives an empty string.
        /// </summary>
        public static string NullTrim(this string value)
        {
            return value == null ? "" : value.Trim();
        }

        /// <summary>
        /// The short date of the value; no date gives an empty string.
        /// </summary>
        public static string ToShortDateString(this DateTime? value)
        {
            return value.HasValue ? value.Value.ToShortDateString() : "";
        }

        /// <summary>
        /// The month's abbreviated name in the current culture, e.g. "Dec".
        /// </summary>
        public static string ShortNameOfMonth(this DateTime value)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(value.Month);
        }

        /// <summary>
        /// The short date of a date held as an object (e.g. a data row's cell); no date gives an
        /// empty string.
        /// </summary>
        public static string ToShortDateString(this object value)
        {
            return value.ToNullDateTime().ToShortDateString();
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC, as local time.
        /// </summary>
        public static DateTime ToDateTimeFromUnix(this int value)
        {
            // For example, 86400 is one day after the epoch in UTC, which is then shifted into the
            // machine's time zone.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(value).ToLocalTime();
        }

        public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
        {
            // Adding 7 before the modulo keeps diff between 0 and 6 when the date's weekday comes
            // before startOfWeek. Sunday (0) against Monday (1) gives (7 - 1) % 7 = 6, which steps
            // back to the Monday before. The time of day is dropped.
            int diff = (7 + (date.DayOfWeek - startOfWeek)) % 7;
            return date.AddDays(-1 * diff).Date;
        }

        public static DateTime DayOfWeekDate(this DateTime date, DayOfWeek day)
        {
            // This maps Monday (1) to 0 and Sunday (0) to 6, so the week runs Monday to Sunday,
            // and Sunday gives the Sunday after the date's Monday.
            return date.StartOfWeek(DayOfWeek.Monday).AddDays(((int)day + 6) % 7);
        }

        public static DateTime FirstDayOfMonth(this DateTime date)
        {
            // The input's Kind is kept and its time of day is dropped.
            return new DateTime(date.Year, date.Month, 1, 0, 0, 0, date.Kind);
        }

        public static string NameOfMonth(this DateTime date)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(date.Month);
        }

        public static int WeekNo(this DateTime date)
        {
            // Weeks start on Monday, and week 1 is the first week that has four or more days in
            // the year.
            return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        private static string AsText(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }

            var text = Convert.ToString(value, CultureInfo.CurrentCulture);
            // Whitespace-only text becomes null here, so every caller treats "  " like a missing
            // value.
            return String.IsNullOrWhiteSpace(text) ? null : text;
        }
    }
}
