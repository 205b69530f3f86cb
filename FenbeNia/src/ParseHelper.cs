/*
 * Static helpers turn loose text and database values into typed results, mostly by trying a parse
 * and falling back to null or a caller-supplied default instead of throwing. Most pairs work the
 * same way: the overload taking a default calls the nullable overload and substitutes the default
 * with ??. Overloads taking object first map DBNull.Value to the fallback, then parse the
 * ToString() text. Two methods build DataTables: one from a typed list through property
 * descriptors, the other from raw rows whose first row holds column names. No state is shared, so
 * methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.ComponentModel;
using System.Data;
using System.IO.Compression;
using System.Runtime.Serialization.Json;

namespace FenbeNia
{
    public class ParseHelper
    {
        #region ###############               BOOL

        /// <summary>
        /// Only the first character decides the result, so "Yes", "true" and "1" give true, while
        /// "0", "no" and any other text give false; null or empty gives false.
        /// </summary>
        public static bool ParseBool(string boolString)
        {
            if (string.IsNullOrEmpty(boolString))
                return false;

            switch (boolString[0])
            {
                case 'T':
                case 't':
                case 'Y':
                case 'y':
                case '1':
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// DBNull.Value is treated as false; any other value is judged by the first character of
        /// its ToString() text.
        /// </summary>
        public static bool ParseBool(object dbValue)
        {
            if (dbValue == DBNull.Value)
                return false;

            return ParseBool(dbValue.ToString());
        }

        #endregion

        /// <summary>
        /// DateTime.TryParse uses the current culture and returns false for null, so null input
        /// yields null rather than an exception.
        /// </summary>
        public static DateTime? TryParseDateTime(string s)
        {
            DateTime result;
            if (DateTime.TryParse(s, out result))
            {
                return result;
            }
            return null;
        }
        public static int TryParseInt32(string s, int defaultValue)
        {
            var result = TryParseInt32(s);
            return result ?? defaultValue;
        }

        public static int TryParseInt32(object s, int defaultValue)
        {
            if (s == DBNull.Value) return defaultValue;

            var result = TryParseInt32(s.ToString());
            return result ?? defaultValue;
        }

        /// <summary>
        /// int.TryParse accepts integers only, so "12.5" or "abc" give null here, and the overloads
        /// taking a default return that default instead.
        /// </summary>
        public static int? TryParseInt32(string s)
        {
            int result;
            if (int.TryParse(s, out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// The default is an int that is widened to double when the parse fails.
        /// </summary>
        public static double TryParseDouble(string s, int defaultValue)
        {
            var result = TryParseDouble(s);
            return result ?? defaultValue;
        }

        public static double? TryParseDouble(string s)
        {
            double result;
            if (double.TryParse(s, out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// On failure the int default is converted to decimal; on success the nullable result is
        /// unwrapped.
        /// </summary>
        public static decimal TryParseDecimal(string s, int defaultValue)
        {
            var result = TryParseDecimal(s);
            return result == null ? defaultValue : (decimal)result;
        }

        public static decimal? TryParseDecimal(string s)
        {
            decimal result;
            if (decimal.TryParse(s, out result))
            {
                return result;
            }
            return null;
        }

        public static long TryParseLong(string s, int defaultValue)
        {
            var result = TryParseLong(s);
            return result ?? defaultValue;
        }

        public static long? TryParseLong(string s)
        {
            long result;
            if (long.TryParse(s, out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Creates one column per property that TypeDescriptor reports for T, then one row per item
        /// with values copied by property name.
        /// </summary>
        public static DataTable ConvertToDataTable<T>(IList<T> data)
        {
            PropertyDescriptorCollection properties =
                TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable();
            foreach (PropertyDescriptor prop in properties)
            {
                // Nullable properties get their underlying type, so an int? property becomes an
                // int column.
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }
            foreach (T item in data)
            {
                DataRow row = table.NewRow();
                foreach (PropertyDescriptor prop in properties)
                {
                    // Null property values are written as DBNull.Value, the DataTable marker for a
                    // missing value.
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// The first inner list is read as the header row and later lists as data rows; types is
        /// matched to header cells by index, so it needs at least as many entries as the header.
        /// The listed numeric type names give Decimal columns and any other name gives String.
        /// </summary>
        public static DataTable ConvertToDataTable1(List<List<object>> data, List<string> types)
        {
            DataTable table = new DataTable();
            var isNameSet = true;
            foreach (var item in data)
            {
                if (isNameSet)
                {
                    //set column names
                    var preName = "";
                    var numb = 1;
                    for (int i = 0; i < item.Count; i++)
                    {
                        //if name is the same as the previous one, change to name_n
                        string nname = item[i].ToString();
                        // Only consecutive repeats are renamed: header "a","a","a","b" becomes
                        // "a","a_2","a_3","b", while "a","b","a" is left unchanged.
                        if (preName == nname)
                        {
                            // preName keeps the base name, not the suffixed one, so a third repeat
                            // still matches and its counter rises to 3.
                            preName = nname;
                            numb = numb + 1;
                            nname = nname + "_" + numb.ToString();
                        }
                        else
                        {
                            numb = 1;
                            preName = nname;
                        }
                        var type = System.Type.GetType("System.String");
                        switch (types[i])
                        {
                            case "money":
                            case "int":
                            case "decimal":
                            case "bigint":
                            case "long":
                                type = System.Type.GetType("System.Decimal");
                                break;
                        }
                        table.Columns.Add(nname, type);


                    }
                    // Clearing the flag after the first row makes every later row be treated as
                    // data.
                    isNameSet = false;
                }
                else
                {
                    DataRow row = table.NewRow();
                    // Values are matched to columns by position, in the same order as the header
                    // row.
                    row.ItemArray = item.ToArray();
                    table.Rows.Add(row);
                }
            }
            return table;
        }

        public static float TryParseFloat(string s, float defaultValue)
        {
            var result = TryParseFloat(s);
            return result ?? defaultValue;
        }

        /// <summary>
        /// float.Parse uses the current culture; any exception it throws, for bad format or
        /// out-of-range text, is turned into null.
        /// </summary>
        public static float? TryParseFloat(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            try
            {
                return float.Parse(s);
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// DBNull.Value has empty ToString() text, so it returns DefaultValue here, as null and
        /// empty strings do.
        /// </summary>
        public static float ParseSingle(object s, float DefaultValue)
        {
            if (s == null || string.IsNullOrEmpty(s.ToString()))
                return DefaultValue;

            try
            {
                return float.Parse(s.ToString());
            }
            catch
            {
                return DefaultValue;
            }
        }

        /// <summary>
        /// Works like ParseSingle but uses decimal.Parse, so DBNull, empty or bad text all return
        /// DefaultValue.
        /// </summary>
        public static decimal ParseDecimal(object s, decimal DefaultValue)
        {
            if (s == null || string.IsNullOrEmpty(s.ToString()))
                return DefaultValue;

            try
            {
                return decimal.Parse(s.ToString());
            }
            catch
            {
                return DefaultValue;
            }
        }

        public static float? TryParseSingle(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            try
            {
                return float.Parse(s);
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Unlike TryParseDateTime, empty input returns early and parse exceptions are caught
        /// rather than avoided.
        /// </summary>
        public static DateTime? ParseDateTime(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            try
            {
                return DateTime.Parse(s);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The text must match Format exactly under the conventions of ci; any difference in
        /// separators or field widths gives null.
        /// </summary>
        public static DateTime? ParseDateTimeExact(string s, string Format, CultureInfo ci)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            try
            {
                return DateTime.ParseExact(s, Format, ci);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Text such as "1:30" parses as one hour thirty minutes; bad or out-of-range text gives
        /// null.
        /// </summary>
        public static TimeSpan? ParseTimeSpan(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            try
            {
                return TimeSpan.Parse(s);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The Guid constructor throws on text in an unknown format, and that exception is turned
        /// into null.
        /// </summary>
        public static Guid? ParseGuid(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;

            try
            {
                return new Guid(s);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike ParseBool, null, DBNull.Value or empty text gives null instead of false, because
        /// Convert.ToString returns empty text for DBNull.Value; other values follow the same
        /// first-character rule.
        /// </summary>
        public static bool? TryParseBool(object boolObject)
        {
            if (boolObject == null)
                return null;

            var boolString = Convert.ToString(boolObject);
            if (string.IsNullOrEmpty(boolString))
                return null;

            switch (boolString[0])
            {
                case 'T':
                case 't':
                case 'Y':
                case 'y':
                case '1':
                    return true;
                default:
                    return false;
            }
        }

        public static Guid? TryParseGuid(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;

            try
            {
                Guid clientGuid = new Guid(s);
                return clientGuid;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Text outside the short range -32768 to 32767, such as "40000", makes short.Parse throw,
        /// so defaultValue is returned.
        /// </summary>
        public static short TryParseInt16(string s, short defaultValue)
        {
            var result = TryParseInt16(s);
            return result ?? defaultValue;
        }

        public static short? TryParseInt16(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;

            try
            {
                return short.Parse(s);
            }
            catch
            {
                return null;
            }
        }

    }
}
