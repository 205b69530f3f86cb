/*
 * Decodes the parameters of a TDS RPC request from a byte buffer, moving one shared position
 * forward as each field is read, and turns each value into the form SQLite stores rather than into
 * SQL Server's own types.
 */
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Reads the parameters of an RPC request.</summary>
    public class TdsReader
    {
        private readonly byte[] data;
        private int position;

        public TdsReader(byte[] data, int position)
        {
            this.data = data;
            this.position = position;
        }

        public bool AtEnd
        {
            get { return position >= data.Length; }
        }

        public int Peek()
        {
            return data[position];
        }

        public int ReadByte()
        {
            return data[position++];
        }

        public int ReadUInt16()
        {
            int value = BitConverter.ToUInt16(data, position);
            position += 2;
            return value;
        }

        private int ReadInt32()
        {
            int value = BitConverter.ToInt32(data, position);
            position += 4;
            return value;
        }

        private long ReadInt64()
        {
            long value = BitConverter.ToInt64(data, position);
            position += 8;
            return value;
        }

        private byte[] ReadBytes(int count)
        {
            var bytes = new byte[count];
            Buffer.BlockCopy(data, position, bytes, 0, count);
            position += count;
            return bytes;
        }

        public string ReadUnicode(int chars)
        {
            string value = Encoding.Unicode.GetString(data, position, chars * 2);
            position += chars * 2;
            return value;
        }

        private byte[] ReadPlp()
        {
            long total = ReadInt64();
            if (total == -1)
            {
                return null;
            }
            var result = new MemoryStream();
            while (true)
            {
                int chunk = ReadInt32();
                if (chunk == 0)
                {
                    break;
                }
                result.Write(data, position, chunk);
                position += chunk;
            }
            return result.ToArray();
        }

        /// <summary>Reads one parameter: name, status, TYPE_INFO and value (as SQLite stores it).</summary>
        public Variable ReadParameter()
        {
            var parameter = new Variable();
            int nameLength = ReadByte();
            parameter.Name = ReadUnicode(nameLength);
            int status = ReadByte();
            parameter.Output = (status & 0x01) != 0;
            int type = ReadByte();
            object value;
            switch (type)
            {
                case 0x26:
                case 0x68:
                case 0x6D:
                case 0x6E:
                case 0x6F:
                case 0x24:
                    {
                        int maxLength = ReadByte();
                        int length = ReadByte();
                        parameter.TypeName = FixedTypeName(type, maxLength);
                        value = length == 0 ? (object)DBNull.Value : FixedValue(type, ReadBytes(length));
                        break;
                    }
                case 0x6A:
                case 0x6C:
                    {
                        ReadByte();
                        int precision = ReadByte();
                        int scale = ReadByte();
                        parameter.TypeName = "decimal(" + precision + "," + scale + ")";
                        int length = ReadByte();
                        if (length == 0)
                        {
                            value = DBNull.Value;
                            break;
                        }
                        int sign = ReadByte();
                        byte[] magnitude = ReadBytes(length - 1);
                        var padded = new byte[16];
                        Buffer.BlockCopy(magnitude, 0, padded, 0, Math.Min(magnitude.Length, 16));
                        decimal number = new decimal(BitConverter.ToInt32(padded, 0), BitConverter.ToInt32(padded, 4), BitConverter.ToInt32(padded, 8), sign == 0, (byte)scale);
                        // Turns the decimal into a double, so only about 15 to 17 significant
                        // digits survive, whereas SQL Server keeps decimal and numeric values
                        // exact up to precision 38.
                        value = (double)number;
                        break;
                    }
                case 0x28:
                    {
                        parameter.TypeName = "date";
                        int length = ReadByte();
                        value = length == 0 ? (object)DBNull.Value : Values.ToStorage(new DateTime(1, 1, 1).AddDays(ReadDays()));
                        break;
                    }
                case 0x29:
                case 0x2A:
                case 0x2B:
                    {
                        int scale = ReadByte();
                        parameter.TypeName = type == 0x29 ? "time" : "datetime2";
                        int length = ReadByte();
                        if (length == 0)
                        {
                            value = DBNull.Value;
                            break;
                        }
                        int timeLength = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                        byte[] timeBytes = ReadBytes(timeLength);
                        var padded = new byte[8];
                        Buffer.BlockCopy(timeBytes, 0, padded, 0, timeLength);
                        long units = BitConverter.ToInt64(padded, 0);
                        long ticks = units;
                        for (int i = scale; i < 7; i++)
                        {
                            ticks *= 10;
                        }
                        if (type == 0x29)
                        {
                            // Gives the time back as text, not as a time value as SQL Server holds
                            // it.
                            value = new TimeSpan(ticks).ToString();
                            break;
                        }
                        DateTime date = new DateTime(1, 1, 1).AddDays(ReadDays()).AddTicks(ticks);
                        if (type == 0x2B)
                        {
                            // Adds the offset to the UTC time and then drops it, whereas SQL
                            // Server keeps the offset as part of a datetimeoffset value.
                            int offsetMinutes = (short)ReadUInt16();
                            date = date.AddMinutes(offsetMinutes);
                        }
                        value = Values.ToStorage(date);
                        break;
                    }
                case 0xE7:
                case 0xA7:
                case 0xEF:
                case 0xAF:
                    {
                        int maxLength = ReadUInt16();
                        // Skips the five collation bytes, so non-Unicode text is read as code page
                        // 1252 here and in the text case below, whereas SQL Server decodes it by
                        // that collation.
                        ReadBytes(5);
                        bool unicode = type == 0xE7 || type == 0xEF;
                        string baseName = (type == 0xE7 ? "nvarchar" : type == 0xA7 ? "varchar" : type == 0xEF ? "nchar" : "char");
                        parameter.TypeName = baseName + "(" + (maxLength == 0xFFFF ? "max" : (unicode ? maxLength / 2 : maxLength).ToString()) + ")";
                        byte[] bytes;
                        if (maxLength == 0xFFFF)
                        {
                            bytes = ReadPlp();
                        }
                        else
                        {
                            int length = ReadUInt16();
                            bytes = length == 0xFFFF ? null : ReadBytes(length);
                        }
                        value = bytes == null ? (object)DBNull.Value : (unicode ? Encoding.Unicode.GetString(bytes) : Encoding.GetEncoding(1252).GetString(bytes));
                        break;
                    }
                case 0xA5:
                case 0xAD:
                    {
                        int maxLength = ReadUInt16();
                        parameter.TypeName = (type == 0xA5 ? "varbinary" : "binary") + "(" + (maxLength == 0xFFFF ? "max" : maxLength.ToString()) + ")";
                        byte[] bytes;
                        if (maxLength == 0xFFFF)
                        {
                            bytes = ReadPlp();
                        }
                        else
                        {
                            int length = ReadUInt16();
                            bytes = length == 0xFFFF ? null : ReadBytes(length);
                        }
                        value = bytes == null ? (object)DBNull.Value : bytes;
                        break;
                    }
                case 0x63:
                case 0x23:
                case 0x22:
                    {
                        ReadInt32();
                        if (type != 0x22)
                        {
                            ReadBytes(5);
                        }
                        parameter.TypeName = type == 0x63 ? "ntext" : type == 0x23 ? "text" : "image";
                        int length = ReadInt32();
                        if (length == -1)
                        {
                            value = DBNull.Value;
                            break;
                        }
                        byte[] bytes = ReadBytes(length);
                        value = type == 0x63 ? (object)Encoding.Unicode.GetString(bytes) : type == 0x23 ? (object)Encoding.GetEncoding(1252).GetString(bytes) : bytes;
                        break;
                    }
                default:
                    // Types outside these cases, such as xml, sql_variant or table-valued
                    // parameters, throw here, though SQL Server accepts them as RPC parameters.
                    throw new NotSupportedException("The stand-in does not read parameters of TDS type 0x" + type.ToString("X2") + ".");
            }
            parameter.Value = value;
            return parameter;
        }

        private int ReadDays()
        {
            int days = data[position] | (data[position + 1] << 8) | (data[position + 2] << 16);
            position += 3;
            return days;
        }

        private static string FixedTypeName(int type, int length)
        {
            switch (type)
            {
                case 0x26:
                    return length == 8 ? "bigint" : length == 4 ? "int" : length == 2 ? "smallint" : "tinyint";
                case 0x68:
                    return "bit";
                case 0x6D:
                    return length == 4 ? "real" : "float";
                case 0x6E:
                    return "money";
                case 0x6F:
                    return "datetime";
                default:
                    return "uniqueidentifier";
            }
        }

        private static object FixedValue(int type, byte[] bytes)
        {
            switch (type)
            {
                case 0x26:
                    switch (bytes.Length)
                    {
                        case 1:
                            return (long)bytes[0];
                        case 2:
                            return (long)BitConverter.ToInt16(bytes, 0);
                        case 4:
                            return (long)BitConverter.ToInt32(bytes, 0);
                        default:
                            return BitConverter.ToInt64(bytes, 0);
                    }
                case 0x68:
                    return bytes[0] != 0 ? 1L : 0L;
                case 0x6D:
                    return bytes.Length == 4 ? (double)BitConverter.ToSingle(bytes, 0) : BitConverter.ToDouble(bytes, 0);
                case 0x6E:
                    if (bytes.Length == 4)
                    {
                        return BitConverter.ToInt32(bytes, 0) / 10000.0;
                    }
                    long money = ((long)BitConverter.ToInt32(bytes, 0) << 32) | (uint)BitConverter.ToInt32(bytes, 4);
                    return (double)(money / 10000m);
                case 0x6F:
                    if (bytes.Length == 4)
                    {
                        return Values.ToStorage(new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(bytes, 0)).AddMinutes(BitConverter.ToUInt16(bytes, 2)));
                    }
                    int days = BitConverter.ToInt32(bytes, 0);
                    uint time = BitConverter.ToUInt32(bytes, 4);
                    DateTime date = new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(time * (double)TimeSpan.TicksPerSecond / 300.0));
                    return Values.ToStorage(date);
                default:
                    return Values.ToStorage(new Guid(bytes));
            }
        }
    }
}
