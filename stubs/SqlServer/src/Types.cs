/*
 * Maps T-SQL type names and CLR values to a column type (kind, byte size, precision, scale). It
 * converts values between the form SQLite stores them in and the CLR values a SQL Server reply
 * carries. The column, variable and result-sink types carry these values and types.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public enum SqlKind
    {
        Int,
        Bit,
        Float,
        Money,
        Decimal,
        DateTime,
        Guid,
        String,
        Binary,
        Time
    }

    /// <summary>A SQL Server column type, as far as the reply needs it.</summary>
    public class SqlType
    {
        public SqlKind Kind;
        public int Size;
        public int Precision;
        public int Scale;

        public SqlType(SqlKind kind, int size = 0, int precision = 0, int scale = 0)
        {
            Kind = kind;
            Size = size;
            Precision = precision;
            Scale = scale;
        }

        private static readonly Regex TypePattern = new Regex(@"^\s*\[?(\w+)\]?\s*(\(\s*(\w+)\s*(,\s*(\d+)\s*)?\))?", RegexOptions.Compiled);

        /// <summary>The type of a T-SQL type name ("bigint", "decimal(18,2)", "nvarchar(max)"), or null.</summary>
        public static SqlType FromTypeName(string typeName)
        {
            if (string.IsNullOrWhiteSpace(typeName))
            {
                return null;
            }
            Match m = TypePattern.Match(typeName);
            if (!m.Success)
            {
                return null;
            }
            string name = m.Groups[1].Value.ToLowerInvariant();
            switch (name)
            {
                case "bigint":
                    return new SqlType(SqlKind.Int, 8);
                case "int":
                case "integer":
                    return new SqlType(SqlKind.Int, 4);
                case "smallint":
                    return new SqlType(SqlKind.Int, 2);
                case "tinyint":
                    return new SqlType(SqlKind.Int, 1);
                case "bit":
                    return new SqlType(SqlKind.Bit, 1);
                case "float":
                    return new SqlType(SqlKind.Float, 8);
                case "real":
                    return new SqlType(SqlKind.Float, 4);
                case "money":
                case "smallmoney":
                    // In this stub smallmoney gets size 8, like money, but SQL Server's smallmoney
                    // is a 4-byte type.
                    return new SqlType(SqlKind.Money, 8);
                case "decimal":
                case "numeric":
                    int precision = 18;
                    int scale = 0;
                    if (m.Groups[3].Success)
                    {
                        int.TryParse(m.Groups[3].Value, out precision);
                    }
                    if (m.Groups[5].Success)
                    {
                        int.TryParse(m.Groups[5].Value, out scale);
                    }
                    return new SqlType(SqlKind.Decimal, 17, Math.Min(Math.Max(precision, 1), 38), scale);
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                case "date":
                // date and datetimeoffset are both reported here as an 8-byte DateTime. In SQL
                // Server, date carries no time of day and datetimeoffset keeps its UTC offset.
                case "datetimeoffset":
                    return new SqlType(SqlKind.DateTime, 8);
                case "uniqueidentifier":
                    return new SqlType(SqlKind.Guid, 16);
                case "varbinary":
                case "binary":
                case "image":
                case "timestamp":
                case "rowversion":
                    return new SqlType(SqlKind.Binary);
                case "varchar":
                case "nvarchar":
                case "char":
                case "nchar":
                case "text":
                case "ntext":
                case "xml":
                case "sysname":
                    return new SqlType(SqlKind.String);
                case "time":
                    return new SqlType(SqlKind.Time, 5, 0, 7);
                default:
                    return null;
            }
        }

        /// <summary>The type SQL Server would give a value that has no declared type.</summary>
        public static SqlType FromValue(object value)
        {
            if (value is long || value is int || value is short || value is byte)
            {
                long number = Convert.ToInt64(value);
                return number >= int.MinValue && number <= int.MaxValue ? new SqlType(SqlKind.Int, 4) : new SqlType(SqlKind.Int, 8);
            }
            if (value is bool)
            {
                return new SqlType(SqlKind.Bit, 1);
            }
            if (value is double || value is float)
            {
                return new SqlType(SqlKind.Float, 8);
            }
            if (value is decimal)
            {
                return new SqlType(SqlKind.Decimal, 17, 38, 10);
            }
            if (value is DateTime)
            {
                return new SqlType(SqlKind.DateTime, 8);
            }
            if (value is Guid)
            {
                return new SqlType(SqlKind.Guid, 16);
            }
            if (value is byte[])
            {
                return new SqlType(SqlKind.Binary);
            }
            return new SqlType(SqlKind.String);
        }
    }

    public class ColumnInfo
    {
        public string Name;
        public SqlType Type;
    }

    /// <summary>A T-SQL variable or RPC parameter. Value is held as SQLite stores it.</summary>
    public class Variable
    {
        public string Name;
        public string TypeName;
        public object Value = DBNull.Value;
        public bool Output;
        public List<object[]> CursorRows;
        public int CursorPosition;
    }

    public interface IResultSink
    {
        void ResultSet(List<ColumnInfo> columns, List<object[]> rows);
        void RowCount(long count, bool counted);
        void Error(int number, string text);
        void TransactionChanged(int type);
        void DatabaseChanged(string newName, string oldName);
    }

    /// <summary>Conversions between SQLite's stored values and the CLR values SQL Server sends.</summary>
    public static class Values
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm",
            "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss", "yyyyMMdd", "yyyyMMdd HH:mm:ss",
            "yyyy-MM-dd HH:mm:ss.FFFFFFFzzz", "dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss"
        };

        /// <summary>What a CLR value is stored as in SQLite.</summary>
        public static object ToStorage(object value)
        {
            if (value == null || value is DBNull)
            {
                return DBNull.Value;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            if (value is DateTimeOffset)
            {
                // Only the clock time is kept and the offset is dropped, whereas SQL Server's
                // datetimeoffset keeps the offset.
                return ((DateTimeOffset)value).DateTime.ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            if (value is TimeSpan)
            {
                return ((TimeSpan)value).ToString();
            }
            if (value is bool)
            {
                return (bool)value ? 1L : 0L;
            }
            if (value is Guid)
            {
                return ((Guid)value).ToString().ToUpperInvariant();
            }
            if (value is decimal)
            {
                // Decimals are stored as double, so digits past roughly 15 to 17 significant ones
                // are lost. SQL Server's decimal holds up to 38 digits exactly.
                return (double)(decimal)value;
            }
            if (value is int || value is short || value is byte || value is sbyte || value is uint || value is ushort)
            {
                return Convert.ToInt64(value);
            }
            if (value is float)
            {
                return (double)(float)value;
            }
            return value;
        }

        public static long ToInt64(object value)
        {
            if (value is string)
            {
                string s = ((string)value).Trim();
                long l;
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                {
                    return l;
                }
                if (s.Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    return 1;
                }
                if (s.Equals("false", StringComparison.OrdinalIgnoreCase))
                {
                    return 0;
                }
                return (long)Math.Round(double.Parse(s, CultureInfo.InvariantCulture));
            }
            if (value is double)
            {
                return (long)Math.Round((double)value);
            }
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        public static double ToDouble(object value)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public static decimal ToDecimal(object value)
        {
            if (value is double)
            {
                return (decimal)(double)value;
            }
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        public static DateTime ToDateTime(object value)
        {
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            if (value is string)
            {
                DateTime result;
                string s = ((string)value).Trim();
                if (DateTime.TryParseExact(s, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                {
                    return result;
                }
                return DateTime.Parse(s, CultureInfo.InvariantCulture);
            }
            if (value is long || value is double)
            {
                // SQL Server reads a number as days since 1900-01-01.
                return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(value));
            }
            return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        public static Guid ToGuid(object value)
        {
            if (value is byte[])
            {
                return new Guid((byte[])value);
            }
            return new Guid(Convert.ToString(value));
        }

        public static byte[] ToBytes(object value)
        {
            if (value is byte[])
            {
                return (byte[])value;
            }
            if (value is string)
            {
                return Encoding.UTF8.GetBytes((string)value);
            }
            if (value is long)
            {
                byte[] bytes = BitConverter.GetBytes((long)value);
                Array.Reverse(bytes);
                return bytes;
            }
            return Encoding.UTF8.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public static string ToText(object value)
        {
            if (value is byte[])
            {
                return Encoding.UTF8.GetString((byte[])value);
            }
            if (value is double)
            {
                return ((double)value).ToString("0.############", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
