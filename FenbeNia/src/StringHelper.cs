using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace FenbeNia
{
    /// <summary>
    /// Text clean-up and conversion for imported, posted and printed values: user lists kept in
    /// settings, numbers from form boxes, fixed-width batch plant fields.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// Splits a list setting such as "anna,bob" into trimmed entries. Empty entries and an
        /// empty or null setting give no entries.
        /// </summary>
        public static List<string> ConvertToList(this string value, char separator)
        {
            if (string.IsNullOrEmpty(value))
                return new List<string>();

            return value.Split(separator).Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
        }

        /// <summary>
        /// Like ConvertToList, keeping only the entries that are whole numbers.
        /// </summary>
        public static List<int> ConvertToIntList(string value, char separator)
        {
            var result = new List<int>();
            foreach (var item in ConvertToList(value, separator))
            {
                int number;
                if (int.TryParse(item, out number))
                    result.Add(number);
            }
            return result;
        }

        /// <summary>
        /// Lists the entries one to a line in HTML.
        /// </summary>
        public static string ConvertToHtmlList(string value, char separator)
        {
            return string.Join("<br/>", ConvertToList(value, separator));
        }

        public static string Join(IEnumerable<string> parts, string separator, bool omitEmpty = true)
        {
            return string.Join(separator, omitEmpty ? parts.Where(p => !string.IsNullOrEmpty(p)) : parts);
        }

        /// <summary>
        /// Drops control characters (tabs, line breaks and the like) from a value typed or
        /// imported into a single-line field. Null stays null.
        /// </summary>
        public static string RemoveInvalidChrs(string value)
        {
            if (value == null)
                return null;

            return new string(value.Where(c => !char.IsControl(c)).ToArray());
        }

        /// <summary>
        /// Drops the characters XML cannot carry, so notes can go into XML messages; line breaks
        /// and tabs stay. Null stays null.
        /// </summary>
        public static string RemoveInvalidXMLChrs(string value)
        {
            if (value == null)
                return null;

            var sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (char.IsHighSurrogate(c) && i + 1 < value.Length && char.IsLowSurrogate(value[i + 1]))
                {
                    sb.Append(c).Append(value[i + 1]);
                    i++;
                }
                else if (XmlConvert.IsXmlChar(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// "12.500" gives "12.5" and "1250.00" gives "1250". Text without a decimal point is
        /// returned as it is.
        /// </summary>
        public static string RemoveAppendingZerosAndDot(string value)
        {
            if (string.IsNullOrEmpty(value) || value.IndexOf('.') < 0)
                return value;

            return value.TrimEnd('0').TrimEnd('.');
        }

        /// <summary>
        /// "00012345" gives "12345"; all zeros give "0".
        /// </summary>
        public static string RemovePreAppendingZeros(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var trimmed = value.TrimStart('0');
            return trimmed.Length == 0 ? "0" : trimmed;
        }

        /// <summary>
        /// Fits a value to a fixed-width field: longer values are cut, shorter ones padded with
        /// spaces on the right. Null gives a blank field.
        /// </summary>
        public static string FormatLength(string value, int length)
        {
            value = value ?? "";
            return value.Length > length ? value.Substring(0, length) : value.PadRight(length);
        }

        /// <summary>
        /// Numbers from form boxes; blank or unreadable text gives 0.
        /// </summary>
        public static int GetStringAsInt(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : 0;
        }

        public static long GetStringAsLong(string value)
        {
            long result;
            return long.TryParse(value, out result) ? result : 0;
        }

        public static decimal GetStringAsDecimal(string value)
        {
            decimal result;
            return decimal.TryParse(value, out result) ? result : 0;
        }

        /// <summary>
        /// Blank or unreadable text gives null, so the caller can fall back to its own date.
        /// </summary>
        public static DateTime? GetDateFromString(string value)
        {
            DateTime result;
            if (string.IsNullOrWhiteSpace(value) || !DateTime.TryParse(value, out result))
                return null;

            return result;
        }

        /// <summary>
        /// "true", "yes", "y" and "1" in any case give true; anything else gives false.
        /// </summary>
        public static bool GetBooleanFromString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return false;

            switch (value.Trim().ToLowerInvariant())
            {
                case "true":
                case "yes":
                case "y":
                case "1":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A type name that Type.GetType resolves and a DataTable column accepts: nullable types
        /// give their underlying type, so decimal? gives "System.Decimal".
        /// </summary>
        public static string GetPropertyTypeStringFromType(Type type)
        {
            return (Nullable.GetUnderlyingType(type) ?? type).FullName;
        }
    }
}
