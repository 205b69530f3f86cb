/*
 * Builds the bytes of one TDS reply in a memory buffer, token by token, with little-endian
 * integers and UTF-16 strings. Many type details that SQL Server takes from each column's
 * declaration are fixed here instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Writes the tokens of one TDS reply.</summary>
    public class TdsWriter
    {
        public const byte TokenDone = 0xFD;
        public const byte TokenDoneProc = 0xFE;
        public const byte TokenDoneInProc = 0xFF;
        public const int DoneMore = 0x01;
        public const int DoneError = 0x02;
        public const int DoneCount = 0x10;
        public const int DoneAttention = 0x20;

        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime Epoch1900 = new DateTime(1900, 1, 1);

        private readonly MemoryStream buffer = new MemoryStream();

        public byte[] ToArray()
        {
            return buffer.ToArray();
        }

        public void Raw(byte[] data)
        {
            buffer.Write(data, 0, data.Length);
        }

        private void Byte(int value)
        {
            buffer.WriteByte((byte)value);
        }

        private void UInt16(int value)
        {
            Byte(value);
            Byte(value >> 8);
        }

        private void Int32(int value)
        {
            Raw(BitConverter.GetBytes(value));
        }

        private void Int64(long value)
        {
            Raw(BitConverter.GetBytes(value));
        }

        private void BVarChar(string value)
        {
            Byte(value.Length);
            Raw(Encoding.Unicode.GetBytes(value));
        }

        private void UsVarChar(string value)
        {
            UInt16(value.Length);
            Raw(Encoding.Unicode.GetBytes(value));
        }

        public void EnvChangeString(int type, string newValue, string oldValue)
        {
            Byte(0xE3);
            UInt16(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2);
            Byte(type);
            BVarChar(newValue);
            BVarChar(oldValue);
        }

        public void EnvChangeCollation()
        {
            Byte(0xE3);
            UInt16(1 + 1 + Collation.Length + 1);
            Byte(7);
            Byte(Collation.Length);
            Raw(Collation);
            Byte(0);
        }

        public void EnvChangeTransaction(int type, long newDescriptor, long oldDescriptor)
        {
            Byte(0xE3);
            int newLength = type == 8 ? 8 : 0;
            int oldLength = type == 8 ? 0 : 8;
            UInt16(1 + 1 + newLength + 1 + oldLength);
            Byte(type);
            Byte(newLength);
            if (newLength > 0)
            {
                Int64(newDescriptor);
            }
            Byte(oldLength);
            if (oldLength > 0)
            {
                Int64(oldDescriptor);
            }
        }

        public void LoginAck()
        {
            // The acknowledgement always carries the same program name and fixed version bytes,
            // whatever TDS version the client's login asked for, where SQL Server answers with the
            // version it negotiated for that client.
            string program = "Microsoft SQL Server";
            Byte(0xAD);
            UInt16(1 + 4 + 1 + program.Length * 2 + 4);
            Byte(1);
            Raw(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(program);
            Raw(new byte[] { 11, 0, 0x0B, 0xB8 });
        }

        public void Done(int status, int command, long rowCount, byte token)
        {
            Byte(token);
            UInt16(status);
            UInt16(command);
            Int64(rowCount);
        }

        public void Error(int number, string text)
        {
            string server = "STANDIN";
            Byte(0xAA);
            UInt16(4 + 1 + 1 + 2 + text.Length * 2 + 1 + server.Length * 2 + 1 + 4);
            Int32(number);
            Byte(1);
            Byte(16);
            UsVarChar(text);
            BVarChar(server);
            BVarChar("");
            Int32(1);
        }

        public void ReturnStatus(int value)
        {
            Byte(0x79);
            Int32(value);
        }

        public void ReturnValue(int ordinal, Variable parameter)
        {
            SqlType type = SqlType.FromTypeName(parameter.TypeName) ?? SqlType.FromValue(parameter.Value);
            Byte(0xAC);
            UInt16(ordinal);
            string name = parameter.Name.StartsWith("@") ? parameter.Name : "@" + parameter.Name;
            BVarChar(name);
            Byte(0x01);
            Int32(0);
            UInt16(0x01);
            TypeInfo(type);
            Value(type, parameter.Value);
        }

        public void ColumnMetadata(List<ColumnInfo> columns)
        {
            Byte(0x81);
            UInt16(columns.Count);
            foreach (ColumnInfo column in columns)
            {
                // Every column gets user type 0 and the same flags, whatever its source, and
                // carries no table or key information.
                Int32(0);
                UInt16(0x0001 | 0x0008);
                TypeInfo(column.Type);
                BVarChar(column.Name ?? "");
            }
        }

        public void Row(List<ColumnInfo> columns, object[] row)
        {
            Byte(0xD1);
            for (int i = 0; i < columns.Count; i++)
            {
                Value(columns[i].Type, row[i]);
            }
        }

        private void TypeInfo(SqlType type)
        {
            switch (type.Kind)
            {
                case SqlKind.Int:
                    Byte(0x26);
                    Byte(type.Size);
                    break;
                case SqlKind.Bit:
                    Byte(0x68);
                    Byte(1);
                    break;
                case SqlKind.Float:
                    Byte(0x6D);
                    Byte(type.Size);
                    break;
                case SqlKind.Money:
                    Byte(0x6E);
                    Byte(8);
                    break;
                case SqlKind.Decimal:
                    Byte(0x6A);
                    // The declared length is always 17 bytes, whatever the precision, where SQL
                    // Server sizes a decimal column's maximum length to its precision; the value's
                    // own length byte is likewise always 17.
                    Byte(17);
                    Byte(type.Precision);
                    Byte(type.Scale);
                    break;
                case SqlKind.DateTime:
                    Byte(0x6F);
                    Byte(8);
                    break;
                case SqlKind.Guid:
                    Byte(0x24);
                    Byte(16);
                    break;
                case SqlKind.Binary:
                    Byte(0xA5);
                    // Every binary column is declared with the maximum length and sent in PLP
                    // chunks, instead of with its declared size.
                    UInt16(0xFFFF);
                    break;
                case SqlKind.Time:
                    Byte(0x29);
                    Byte(type.Scale);
                    break;
                // Any other kind, which includes all text, is declared as Unicode with maximum
                // length and one fixed collation, and is sent as UTF-16 in a single PLP chunk. SQL
                // Server instead sends each column's declared type, length and collation.
                default:
                    Byte(0xE7);
                    UInt16(0xFFFF);
                    Raw(Collation);
                    break;
            }
        }

        private void Plp(byte[] data)
        {
            if (data == null)
            {
                Int64(-1);
                return;
            }
            Int64(data.Length);
            if (data.Length > 0)
            {
                Int32(data.Length);
                Raw(data);
            }
            Int32(0);
        }

        private void Value(SqlType type, object value)
        {
            bool isNull = value == null || value is DBNull;
            try
            {
                switch (type.Kind)
                {
                    case SqlKind.Int:
                        if (isNull)
                        {
                            Byte(0);
                            return;
                        }
                        long number = Values.ToInt64(value);
                        Byte(type.Size);
                        switch (type.Size)
                        {
                            case 1:
                                Byte((byte)number);
                                break;
                            case 2:
                                UInt16((int)number);
                                break;
                            case 4:
                                Int32((int)number);
                                break;
                            default:
                                Int64(number);
                                break;
                        }
                        return;
                    case SqlKind.Bit:
                        if (isNull)
                        {
                            Byte(0);
                            return;
                        }
                        Byte(1);
                        Byte(Values.ToInt64(value) != 0 ? 1 : 0);
                        return;
                    case SqlKind.Float:
                        if (isNull)
                        {
                            Byte(0);
                            return;
                        }
                        Byte(type.Size);
                        if (type.Size == 4)
                        {
                            Raw(BitConverter.GetBytes((float)Values.ToDouble(value)));
                        }
                        else
                        {
                            Raw(BitConverter.GetBytes(Values.ToDouble(value)));
                        }
                        return;
                    case SqlKind.Money:
                        if (isNull)
                        {
                            Byte(0);
                            return;
                        }
                        long money = (long)Math.Round(Values.ToDecimal(value) * 10000m);
                        Byte(8);
                        Int32((int)(money >> 32));
                        Int32((int)(money & 0xFFFFFFFF));
                        return;
                    case SqlKind.Decimal:
                        if (isNull)
                        {
                            Byte(0);
                            return;
                        }
                        WriteDecimal(Values.ToDecimal(value), type.Scale);
                        return;
                    case SqlKind.DateTime:
                        if (isNull)
                        {
                            Byte(0);
                            return;
                        }
                        DateTime date = Values.ToDateTime(value);
                        int days = (int)(date.Date - Epoch1900).TotalDays;
                        long ticks = date.TimeOfDay.Ticks;
                        uint threeHundredths = (uint)Math.Round(ticks * 300.0 / TimeSpan.TicksPerSecond);
                        Byte(8);
                        Int32(days);
                        Int32((int)threeHundredths);
                        return;
                    case SqlKind.Guid:
                        if (isNull)
                        {
                            Byte(0);
                            return;
                        }
                        Byte(16);
                        Raw(Values.ToGuid(value).ToByteArray());
                        return;
                    case SqlKind.Binary:
                        Plp(isNull ? null : Values.ToBytes(value));
                        return;
                    case SqlKind.Time:
                        if (isNull)
                        {
                            Byte(0);
                            return;
                        }
                        // Stored as text ("10:30:00"); sent as time(7), in 100-nanosecond units.
                        TimeSpan time;
                        if (!TimeSpan.TryParse(Values.ToText(value), CultureInfo.InvariantCulture, out time))
                        {
                            time = Values.ToDateTime(value).TimeOfDay;
                        }
                        Byte(5);
                        buffer.Write(BitConverter.GetBytes(time.Ticks), 0, 5);
                        return;
                    default:
                        Plp(isNull ? null : Encoding.Unicode.GetBytes(Values.ToText(value)));
                        return;
                }
            }
            catch (Exception ex) when (!(ex is IOException))
            {
                throw new InvalidOperationException("Cannot send the value '" + value + "' as " + type.Kind + ": " + ex.Message, ex);
            }
        }

        private void WriteDecimal(decimal value, int scale)
        {
            decimal scaled = decimal.Truncate(Math.Round(Math.Abs(value), Math.Min(scale, 28)) * Pow10(scale));
            int[] bits = decimal.GetBits(scaled);
            Byte(17);
            Byte(value < 0 ? 0 : 1);
            Int32(bits[0]);
            Int32(bits[1]);
            Int32(bits[2]);
            Int32(0);
        }

        private static decimal Pow10(int scale)
        {
            decimal result = 1m;
            for (int i = 0; i < scale; i++)
            {
                result *= 10m;
            }
            return result;
        }
    }
}
