/*
 * Adds T-SQL scalar functions to SQLite through Mono.Data.Sqlite. Register, guarded by a static
 * flag so that a second call does nothing, finds by reflection every nested SqliteFunction
 * subclass and hands it to SqliteFunction.RegisterFunction, which takes the tsql_ name and the
 * argument count from its attribute (-1 meaning any count). Dates pass through Values.ToDateTime
 * and come back as text in Values.DateFormat. Part maps date-part abbreviations for the date
 * functions, and a NULL argument gives NULL in most of them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>T-SQL functions that SQLite lacks, added to every connection under tsql_ names.</summary>
    public static class Functions
    {
        private static bool registered;

        public static void Register()
        {
            if (registered)
            {
                return;
            }
            registered = true;
            foreach (Type type in typeof(Functions).GetNestedTypes())
            {
                if (type.IsSubclassOf(typeof(SqliteFunction)))
                {
                    SqliteFunction.RegisterFunction(type);
                }
            }
        }

        private static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }

        private static DateTime Date(object value)
        {
            return Values.ToDateTime(value);
        }

        private static string Format(DateTime value)
        {
            return value.ToString(Values.DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Lowercases the date part and maps SQL Server's abbreviations, passing unknown text
        /// through. Parts that SQL Server also knows, such as microsecond, nanosecond and iso_week,
        /// have no case in DATEADD, DATEDIFF or DATEPART here and throw ArgumentException, where
        /// SQL Server computes them.
        /// </summary>
        private static string Part(object value)
        {
            string part = Convert.ToString(value).ToLowerInvariant();
            switch (part)
            {
                case "yy":
                case "yyyy":
                    return "year";
                case "qq":
                case "q":
                    return "quarter";
                case "mm":
                case "m":
                    return "month";
                case "dy":
                case "y":
                    return "dayofyear";
                case "dd":
                case "d":
                    return "day";
                case "wk":
                case "ww":
                    return "week";
                case "dw":
                case "w":
                    return "weekday";
                case "hh":
                    return "hour";
                case "mi":
                case "n":
                    return "minute";
                case "ss":
                case "s":
                    return "second";
                case "ms":
                    return "millisecond";
                default:
                    return part;
            }
        }

        [SqliteFunction(Name = "tsql_getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        public class GetDate : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Format(DateTime.Now);
            }
        }

        [SqliteFunction(Name = "tsql_getutcdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        public class GetUtcDate : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Format(DateTime.UtcNow);
            }
        }

        [SqliteFunction(Name = "tsql_newid", Arguments = 0, FuncType = FunctionType.Scalar)]
        public class NewId : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guid.NewGuid().ToString().ToUpperInvariant();
            }
        }

        [SqliteFunction(Name = "tsql_len", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Len : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]))
                {
                    return DBNull.Value;
                }
                if (args[0] is byte[])
                {
                    return (long)((byte[])args[0]).Length;
                }
                return (long)Values.ToText(args[0]).TrimEnd(' ').Length;
            }
        }

        /// <summary>
        /// Takes a second argument, unlike SQL Server's one-argument DATALENGTH: text gives its
        /// length times that argument, so 'abc' with 2 gives 6, the byte count of nvarchar. Every
        /// integer gives 8, where SQL Server gives 4 for int.
        /// </summary>
        [SqliteFunction(Name = "tsql_datalength", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class DataLength : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]))
                {
                    return DBNull.Value;
                }
                if (args[0] is byte[])
                {
                    return (long)((byte[])args[0]).Length;
                }
                if (args[0] is long)
                {
                    return 8L;
                }
                return Values.ToText(args[0]).Length * Values.ToInt64(args[1]);
            }
        }

        [SqliteFunction(Name = "tsql_dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
        public class DateAdd : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[1]) || IsNull(args[2]))
                {
                    return DBNull.Value;
                }
                DateTime date = Date(args[2]);
                double number = Values.ToDouble(args[1]);
                int whole = (int)Math.Truncate(number);
                switch (Part(args[0]))
                {
                    case "year":
                        return Format(date.AddYears(whole));
                    case "quarter":
                        return Format(date.AddMonths(whole * 3));
                    case "month":
                        return Format(date.AddMonths(whole));
                    case "dayofyear":
                    case "day":
                    case "weekday":
                        return Format(date.AddDays(whole));
                    case "week":
                        return Format(date.AddDays(whole * 7));
                    case "hour":
                        return Format(date.AddHours(whole));
                    case "minute":
                        return Format(date.AddMinutes(whole));
                    case "second":
                        return Format(date.AddSeconds(whole));
                    case "millisecond":
                        return Format(date.AddMilliseconds(whole));
                    default:
                        throw new ArgumentException("DATEADD does not know the date part " + args[0] + ".");
                }
            }
        }

        [SqliteFunction(Name = "tsql_datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
        public class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[1]) || IsNull(args[2]))
                {
                    return DBNull.Value;
                }
                DateTime a = Date(args[1]);
                DateTime b = Date(args[2]);
                // DATEDIFF counts the boundaries of the part crossed between the two dates.
                switch (Part(args[0]))
                {
                    case "year":
                        return (long)(b.Year - a.Year);
                    case "quarter":
                        return (long)((b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3);
                    case "month":
                        return (long)((b.Year - a.Year) * 12 + b.Month - a.Month);
                    case "dayofyear":
                    case "day":
                    case "weekday":
                        return (long)(b.Date - a.Date).TotalDays;
                    case "week":
                        return (long)Math.Floor((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7);
                    case "hour":
                        return (long)Math.Floor((Trim(b, TimeSpan.TicksPerHour) - Trim(a, TimeSpan.TicksPerHour)).TotalHours);
                    case "minute":
                        return (long)Math.Floor((Trim(b, TimeSpan.TicksPerMinute) - Trim(a, TimeSpan.TicksPerMinute)).TotalMinutes);
                    case "second":
                        return (long)Math.Floor((Trim(b, TimeSpan.TicksPerSecond) - Trim(a, TimeSpan.TicksPerSecond)).TotalSeconds);
                    case "millisecond":
                        return (long)Math.Floor((Trim(b, TimeSpan.TicksPerMillisecond) - Trim(a, TimeSpan.TicksPerMillisecond)).TotalMilliseconds);
                    default:
                        throw new ArgumentException("DATEDIFF does not know the date part " + args[0] + ".");
                }
            }

            private static DateTime Trim(DateTime value, long unit)
            {
                return new DateTime(value.Ticks - value.Ticks % unit);
            }
        }

        [SqliteFunction(Name = "tsql_datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class DatePart : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[1]))
                {
                    return DBNull.Value;
                }
                DateTime date = Date(args[1]);
                switch (Part(args[0]))
                {
                    case "year":
                        return (long)date.Year;
                    case "quarter":
                        return (long)((date.Month - 1) / 3 + 1);
                    case "month":
                        return (long)date.Month;
                    case "dayofyear":
                        return (long)date.DayOfYear;
                    case "day":
                        return (long)date.Day;
                    // Week and weekday always count from Sunday (weekday: Sunday 1, Saturday 7),
                    // which SQL Server gives only under SET DATEFIRST 7; nothing here reads a
                    // DATEFIRST setting.
                    case "week":
                        return (long)CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
                    case "weekday":
                        return (long)date.DayOfWeek + 1;
                    case "hour":
                        return (long)date.Hour;
                    case "minute":
                        return (long)date.Minute;
                    case "second":
                        return (long)date.Second;
                    case "millisecond":
                        return (long)date.Millisecond;
                    default:
                        throw new ArgumentException("DATEPART does not know the date part " + args[0] + ".");
                }
            }
        }

        [SqliteFunction(Name = "tsql_datename", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class DateName : SqliteFunction
        {
            /// <summary>
            /// Month and weekday names are always English, where SQL Server's DATENAME follows the
            /// session language.
            /// </summary>
            public override object Invoke(object[] args)
            {
                if (IsNull(args[1]))
                {
                    return DBNull.Value;
                }
                DateTime date = Date(args[1]);
                switch (Part(args[0]))
                {
                    case "month":
                        return date.ToString("MMMM", CultureInfo.InvariantCulture);
                    case "weekday":
                        return date.DayOfWeek.ToString();
                    default:
                        return Convert.ToString(new DatePart().Invoke(args), CultureInfo.InvariantCulture);
                }
            }
        }

        [SqliteFunction(Name = "tsql_charindex", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class CharIndex : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]) || IsNull(args[1]))
                {
                    return DBNull.Value;
                }
                string find = Values.ToText(args[0]);
                string text = Values.ToText(args[1]);
                int start = args.Length > 2 && !IsNull(args[2]) ? Math.Max((int)Values.ToInt64(args[2]), 1) : 1;
                if (start > text.Length)
                {
                    return 0L;
                }
                // Matching always ignores case, where SQL Server's CHARINDEX follows the
                // collation.
                return (long)(text.IndexOf(find, start - 1, StringComparison.OrdinalIgnoreCase) + 1);
            }
        }

        [SqliteFunction(Name = "tsql_right", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Right : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]) || IsNull(args[1]))
                {
                    return DBNull.Value;
                }
                string text = Values.ToText(args[0]);
                int n = (int)Math.Max(0, Math.Min(Values.ToInt64(args[1]), text.Length));
                return text.Substring(text.Length - n);
            }
        }

        [SqliteFunction(Name = "tsql_datetime", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class ToDateTime : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return IsNull(args[0]) ? (object)DBNull.Value : Format(Date(args[0]));
            }
        }

        [SqliteFunction(Name = "tsql_date", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class ToDate : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return IsNull(args[0]) ? (object)DBNull.Value : Format(Date(args[0]).Date);
            }
        }

        [SqliteFunction(Name = "tsql_time", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class ToTime : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return IsNull(args[0]) ? (object)DBNull.Value : Date(args[0]).TimeOfDay.ToString();
            }
        }

        [SqliteFunction(Name = "tsql_bit", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class ToBit : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]))
                {
                    return DBNull.Value;
                }
                return Values.ToInt64(args[0]) != 0 ? 1L : 0L;
            }
        }

        [SqliteFunction(Name = "tsql_tostring", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class ToText : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                object value = args[0];
                if (IsNull(value))
                {
                    return DBNull.Value;
                }
                if (!IsNull(args[1]) && value is string)
                {
                    DateTime date;
                    if (DateTime.TryParse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    {
                        string format = StyleFormat((int)Values.ToInt64(args[1]));
                        if (format != null)
                        {
                            return date.ToString(format, CultureInfo.InvariantCulture);
                        }
                    }
                }
                if (value is string)
                {
                    DateTime stored;
                    string s = (string)value;
                    if (s.Length == 23 && DateTime.TryParseExact(s, Values.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out stored))
                    {
                        // SQL Server's default style for datetime to text.
                        return stored.ToString("MMM d yyyy h:mmtt", CultureInfo.InvariantCulture).Replace("  ", " ");
                    }
                }
                return Values.ToText(value);
            }

            private static string StyleFormat(int style)
            {
                switch (style)
                {
                    case 1:
                        return "MM/dd/yy";
                    case 101:
                        return "MM/dd/yyyy";
                    case 3:
                        return "dd/MM/yy";
                    case 103:
                        return "dd/MM/yyyy";
                    case 104:
                        return "dd.MM.yyyy";
                    case 105:
                        return "dd-MM-yyyy";
                    case 106:
                        return "dd MMM yyyy";
                    case 108:
                        return "HH:mm:ss";
                    case 112:
                        return "yyyyMMdd";
                    case 120:
                        return "yyyy-MM-dd HH:mm:ss";
                    case 121:
                        return "yyyy-MM-dd HH:mm:ss.fff";
                    case 126:
                        return "yyyy-MM-ddTHH:mm:ss.fff";
                    // Any other style, including ones that SQL Server formats such as 110, gives
                    // null, and the value is then converted as if no style were given.
                    default:
                        return null;
                }
            }
        }

        [SqliteFunction(Name = "tsql_objname", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class ObjectName : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]))
                {
                    return DBNull.Value;
                }
                string name = Values.ToText(args[0]).Trim();
                var parts = Regex.Matches(name, @"\[((?:[^\]]|\]\])*)\]|""([^""]*)""|([^.\[\]""]+)");
                if (parts.Count == 0)
                {
                    return name;
                }
                Match last = parts[parts.Count - 1];
                string result = last.Groups[1].Success ? last.Groups[1].Value.Replace("]]", "]") : last.Groups[2].Success ? last.Groups[2].Value : last.Groups[3].Value;
                return result.Trim();
            }
        }

        [SqliteFunction(Name = "tsql_floor", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Floor : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return IsNull(args[0]) ? (object)DBNull.Value : args[0] is long ? args[0] : Math.Floor(Values.ToDouble(args[0]));
            }
        }

        [SqliteFunction(Name = "tsql_ceiling", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Ceiling : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return IsNull(args[0]) ? (object)DBNull.Value : args[0] is long ? args[0] : Math.Ceiling(Values.ToDouble(args[0]));
            }
        }

        [SqliteFunction(Name = "tsql_power", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Power : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                // Always gives a double, where SQL Server's POWER takes the type of its first
                // argument, so POWER(2, 0.5) is 1 there and about 1.414 here.
                return IsNull(args[0]) || IsNull(args[1]) ? (object)DBNull.Value : Math.Pow(Values.ToDouble(args[0]), Values.ToDouble(args[1]));
            }
        }

        [SqliteFunction(Name = "tsql_sqrt", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Sqrt : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return IsNull(args[0]) ? (object)DBNull.Value : Math.Sqrt(Values.ToDouble(args[0]));
            }
        }

        [SqliteFunction(Name = "tsql_sign", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Sign : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return IsNull(args[0]) ? (object)DBNull.Value : (long)Math.Sign(Values.ToDouble(args[0]));
            }
        }

        [SqliteFunction(Name = "tsql_round", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class Round : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]) || IsNull(args[1]))
                {
                    return DBNull.Value;
                }
                decimal value = Values.ToDecimal(args[0]);
                int digits = (int)Values.ToInt64(args[1]);
                bool truncate = args.Length > 2 && !IsNull(args[2]) && Values.ToInt64(args[2]) != 0;
                // Rounding is done in decimal, half away from zero. Any input that is not a long
                // comes back as double, where SQL Server keeps the input's type. For example,
                // 2.345 to 2 digits gives 234.5, which rounds to 235, and dividing by 100 gives
                // 2.35.
                decimal factor = (decimal)Math.Pow(10, digits);
                decimal scaled = value * factor;
                scaled = truncate ? decimal.Truncate(scaled) : Math.Round(scaled, MidpointRounding.AwayFromZero);
                decimal result = scaled / factor;
                return args[0] is long ? (object)(long)result : (double)result;
            }
        }

        [SqliteFunction(Name = "tsql_space", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Space : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return IsNull(args[0]) ? (object)DBNull.Value : new string(' ', (int)Math.Max(0, Values.ToInt64(args[0])));
            }
        }

        [SqliteFunction(Name = "tsql_replicate", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Replicate : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]) || IsNull(args[1]))
                {
                    return DBNull.Value;
                }
                return string.Concat(Enumerable.Repeat(Values.ToText(args[0]), (int)Math.Max(0, Values.ToInt64(args[1]))));
            }
        }

        [SqliteFunction(Name = "tsql_str", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class Str : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]))
                {
                    return DBNull.Value;
                }
                int length = args.Length > 1 ? (int)Values.ToInt64(args[1]) : 10;
                int decimals = args.Length > 2 ? (int)Values.ToInt64(args[2]) : 0;
                string text = Values.ToDecimal(args[0]).ToString("F" + decimals, CultureInfo.InvariantCulture);
                return text.Length > length ? new string('*', length) : text.PadLeft(length);
            }
        }

        [SqliteFunction(Name = "tsql_reverse", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Reverse : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return IsNull(args[0]) ? (object)DBNull.Value : new string(Values.ToText(args[0]).Reverse().ToArray());
            }
        }

        [SqliteFunction(Name = "tsql_quotename", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class QuoteName : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                // Brackets are always used and any second argument is ignored, where SQL Server's
                // QUOTENAME quotes with the given character. Input longer than 128 characters is
                // still quoted here, where SQL Server returns NULL.
                return IsNull(args[0]) ? (object)DBNull.Value : "[" + Values.ToText(args[0]).Replace("]", "]]") + "]";
            }
        }

        [SqliteFunction(Name = "tsql_isnumeric", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class IsNumeric : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                double number;
                // Parses the text as an invariant-culture double, so a lone '$' gives 0, where SQL
                // Server's ISNUMERIC gives 1.
                return !IsNull(args[0]) && double.TryParse(Values.ToText(args[0]), NumberStyles.Any, CultureInfo.InvariantCulture, out number) ? 1L : 0L;
            }
        }

        [SqliteFunction(Name = "tsql_isdate", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class IsDate : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime date;
                return !IsNull(args[0]) && args[0] is string && DateTime.TryParse((string)args[0], CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? 1L : 0L;
            }
        }

        [SqliteFunction(Name = "tsql_stuff", Arguments = 4, FuncType = FunctionType.Scalar)]
        public class Stuff : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]) || IsNull(args[1]) || IsNull(args[2]))
                {
                    return DBNull.Value;
                }
                string text = Values.ToText(args[0]);
                int start = (int)Values.ToInt64(args[1]);
                int length = (int)Values.ToInt64(args[2]);
                if (start < 1 || start > text.Length || length < 0)
                {
                    return DBNull.Value;
                }
                length = Math.Min(length, text.Length - start + 1);
                return text.Substring(0, start - 1) + (IsNull(args[3]) ? "" : Values.ToText(args[3])) + text.Substring(start - 1 + length);
            }
        }

        [SqliteFunction(Name = "tsql_patindex", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class PatIndex : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]) || IsNull(args[1]))
                {
                    return DBNull.Value;
                }
                string pattern = Values.ToText(args[0]);
                var regex = new StringBuilder();
                foreach (char c in pattern)
                {
                    regex.Append(c == '%' ? ".*?" : c == '_' ? "." : c == '[' || c == ']' || c == '^' ? c.ToString() : Regex.Escape(c.ToString()));
                }
                string expression = regex.ToString();
                // Leading and trailing % are dropped and no anchors are added, so the match may
                // start or end anywhere. PATINDEX('b%', 'abc') gives 2 here, where SQL Server
                // needs the pattern to match from the first character and gives 0. Case is always
                // ignored.
                if (expression.StartsWith(".*?"))
                {
                    expression = expression.Substring(3);
                }
                if (expression.EndsWith(".*?"))
                {
                    expression = expression.Substring(0, expression.Length - 3);
                }
                Match m = Regex.Match(Values.ToText(args[1]), expression, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                return m.Success ? (long)(m.Index + 1) : 0L;
            }
        }

        [SqliteFunction(Name = "tsql_concat", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class Concat : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                var sb = new StringBuilder();
                foreach (object arg in args)
                {
                    if (!IsNull(arg))
                    {
                        sb.Append(Values.ToText(arg));
                    }
                }
                return sb.ToString();
            }
        }
    }
}
