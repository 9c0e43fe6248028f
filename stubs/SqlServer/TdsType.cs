// Stand-in for Microsoft SQL Server: the TDS data types (TYPE_INFO and values) that the stand-in reads
// from RPC parameters and writes in result sets and output parameters (MS-TDS 2.2.5.4 - 2.2.5.6).
using System;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    public class TdsType
    {
        public const byte Null = 0x1F, Int1 = 0x30, Bit = 0x32, Int2 = 0x34, Int4 = 0x38, DateTim4 = 0x3A,
            Flt4 = 0x3B, Money = 0x3C, DateTime = 0x3D, Flt8 = 0x3E, Money4 = 0x7A, Int8 = 0x7F,
            Guid = 0x24, IntN = 0x26, Decimal = 0x37, Numeric = 0x3F, BitN = 0x68, DecimalN = 0x6A,
            NumericN = 0x6C, FltN = 0x6D, MoneyN = 0x6E, DateTimN = 0x6F, DateN = 0x28, TimeN = 0x29,
            DateTime2N = 0x2A, BigVarBinary = 0xA5, BigVarChar = 0xA7, BigBinary = 0xAD, BigChar = 0xAF,
            NVarChar = 0xE7, NChar = 0xEF;

        /// <summary>SQL_Latin1_General_CP1_CI_AS (code page 1252).</summary>
        public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly System.DateTime BaseDate = new System.DateTime(1900, 1, 1);

        public byte Id;
        public int Length;
        public byte Precision, Scale;
        public byte[] Collation;

        public bool IsPlp { get { return Length == 0xFFFF && IsUShortLen(Id); } }

        private static bool IsUShortLen(byte id)
        {
            return id == BigVarBinary || id == BigVarChar || id == BigBinary || id == BigChar || id == NVarChar || id == NChar;
        }

        private static int FixedLength(byte id)
        {
            switch (id)
            {
                case Null: return 0;
                case Int1: case Bit: return 1;
                case Int2: return 2;
                case Int4: case DateTim4: case Flt4: case Money4: return 4;
                case Money: case DateTime: case Flt8: case Int8: return 8;
            }
            return -1;
        }

        #region Reading
        public static TdsType Read(BinaryReader reader)
        {
            var type = new TdsType { Id = reader.ReadByte() };
            if (FixedLength(type.Id) >= 0)
            {
                type.Length = FixedLength(type.Id);
            }
            else if (type.Id == DateN)
            {
            }
            else if (type.Id == TimeN || type.Id == DateTime2N)
            {
                type.Scale = reader.ReadByte();
            }
            else if (IsUShortLen(type.Id))
            {
                type.Length = reader.ReadUInt16();
                if (type.Id == BigVarChar || type.Id == BigChar || type.Id == NVarChar || type.Id == NChar)
                    type.Collation = reader.ReadBytes(5);
            }
            else if (type.Id == Guid || type.Id == IntN || type.Id == BitN || type.Id == FltN || type.Id == MoneyN
                || type.Id == DateTimN || type.Id == Decimal || type.Id == Numeric || type.Id == DecimalN || type.Id == NumericN)
            {
                type.Length = reader.ReadByte();
                if (type.Id == Decimal || type.Id == Numeric || type.Id == DecimalN || type.Id == NumericN)
                {
                    type.Precision = reader.ReadByte();
                    type.Scale = reader.ReadByte();
                }
            }
            else
            {
                throw new NotSupportedException("TDS type 0x" + type.Id.ToString("X2") + " is not served");
            }
            return type;
        }

        /// <summary>Reads a value of this type; null for NULL.</summary>
        public object ReadValue(BinaryReader reader)
        {
            byte[] data;
            int fixedLength = FixedLength(Id);
            if (fixedLength >= 0)
            {
                data = reader.ReadBytes(fixedLength);
            }
            else if (IsPlp)
            {
                ulong total = reader.ReadUInt64();
                if (total == ulong.MaxValue)
                    return null;
                var buffer = new MemoryStream();
                for (uint chunk = reader.ReadUInt32(); chunk != 0; chunk = reader.ReadUInt32())
                    buffer.Write(reader.ReadBytes((int)chunk), 0, (int)chunk);
                data = buffer.ToArray();
            }
            else if (IsUShortLen(Id))
            {
                ushort length = reader.ReadUInt16();
                if (length == 0xFFFF)
                    return null;
                data = reader.ReadBytes(length);
            }
            else
            {
                byte length = reader.ReadByte();
                if (length == 0)
                    return null;
                data = reader.ReadBytes(length);
            }
            return Decode(data);
        }

        private object Decode(byte[] data)
        {
            switch (Id)
            {
                case Null:
                    return null;
                case Int1: case Int2: case Int4: case Int8: case IntN:
                    switch (data.Length)
                    {
                        case 1: return data[0];
                        case 2: return BitConverter.ToInt16(data, 0);
                        case 4: return BitConverter.ToInt32(data, 0);
                        default: return BitConverter.ToInt64(data, 0);
                    }
                case Bit: case BitN:
                    return data[0] != 0;
                case Flt4: case Flt8: case FltN:
                    return data.Length == 4 ? (double)BitConverter.ToSingle(data, 0) : BitConverter.ToDouble(data, 0);
                case Money: case Money4: case MoneyN:
                    return data.Length == 4
                        ? BitConverter.ToInt32(data, 0) / 10000m
                        : (((long)BitConverter.ToInt32(data, 0) << 32) | BitConverter.ToUInt32(data, 4)) / 10000m;
                case DateTim4: case DateTime: case DateTimN:
                    if (data.Length == 4)
                        return BaseDate.AddDays(BitConverter.ToUInt16(data, 0)).AddMinutes(BitConverter.ToUInt16(data, 2));
                    return BaseDate.AddDays(BitConverter.ToInt32(data, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(data, 4) * 10 / 3.0));
                case DateN:
                    return new System.DateTime(1, 1, 1).AddDays(data[0] | data[1] << 8 | data[2] << 16);
                case DateTime2N:
                    {
                        int timeLength = data.Length - 3;
                        long time = 0;
                        for (int i = timeLength - 1; i >= 0; i--)
                            time = (time << 8) | data[i];
                        for (int i = Scale; i < 7; i++)
                            time *= 10;
                        int days = data[timeLength] | data[timeLength + 1] << 8 | data[timeLength + 2] << 16;
                        return new System.DateTime(1, 1, 1).AddDays(days).AddTicks(time);
                    }
                case Decimal: case Numeric: case DecimalN: case NumericN:
                    {
                        var parts = new int[4];
                        for (int i = 0; i < 4 && 1 + i * 4 < data.Length; i++)
                            parts[i] = BitConverter.ToInt32(data, 1 + i * 4);
                        return new SqlDecimal(Precision, Scale, data[0] == 1, parts).Value;
                    }
                case Guid:
                    return new System.Guid(data);
                case BigVarBinary: case BigBinary:
                    return data;
                case NVarChar: case NChar:
                    return Encoding.Unicode.GetString(data);
                default:
                    return CodePage().GetString(data);
            }
        }

        private Encoding CodePage()
        {
            try
            {
                return Encoding.GetEncoding(Collation != null && Collation[4] == 0x34 ? 1252 : 28591);
            }
            catch (Exception)
            {
                return Encoding.GetEncoding(28591);
            }
        }
        #endregion

        #region Writing
        /// <summary>The nullable TDS type that carries values of a column type.</summary>
        public static TdsType For(Column column, System.Collections.Generic.IEnumerable<object> values)
        {
            var t = column.Type;
            if (t == typeof(int)) return new TdsType { Id = IntN, Length = 4 };
            if (t == typeof(long)) return new TdsType { Id = IntN, Length = 8 };
            if (t == typeof(short)) return new TdsType { Id = IntN, Length = 2 };
            if (t == typeof(byte)) return new TdsType { Id = IntN, Length = 1 };
            if (t == typeof(bool)) return new TdsType { Id = BitN, Length = 1 };
            if (t == typeof(double)) return new TdsType { Id = FltN, Length = 8 };
            if (t == typeof(System.DateTime)) return new TdsType { Id = DateTimN, Length = 8 };
            if (t == typeof(decimal)) return new TdsType { Id = DecimalN, Length = 17, Precision = 38, Scale = 10 };
            if (t == typeof(System.Guid)) return new TdsType { Id = Guid, Length = 16 };
            if (t == typeof(byte[]))
                return new TdsType { Id = BigVarBinary, Length = values.Any(v => v != null && ((byte[])v).Length > 8000) ? 0xFFFF : 8000 };
            return new TdsType
            {
                Id = NVarChar,
                Length = values.Any(v => v != null && ((string)v).Length > 4000) ? 0xFFFF : 8000,
                Collation = DefaultCollation
            };
        }

        public void WriteInfo(BinaryWriter writer)
        {
            writer.Write(Id);
            if (FixedLength(Id) >= 0 || Id == DateN)
                return;
            if (Id == TimeN || Id == DateTime2N)
            {
                writer.Write(Scale);
                return;
            }
            if (IsUShortLen(Id))
            {
                writer.Write((ushort)Length);
                if (Collation != null)
                    writer.Write(Collation);
                return;
            }
            writer.Write((byte)Length);
            if (Id == Decimal || Id == Numeric || Id == DecimalN || Id == NumericN)
            {
                writer.Write(Precision);
                writer.Write(Scale);
            }
        }

        /// <summary>Writes a value (null for NULL), converted to this type.</summary>
        public void WriteValue(BinaryWriter writer, object value)
        {
            if (value is DBNull)
                value = null;
            byte[] data = value == null ? null : Encode(value);
            if (FixedLength(Id) >= 0)
            {
                writer.Write(data ?? new byte[FixedLength(Id)]);
            }
            else if (IsPlp)
            {
                if (data == null)
                {
                    writer.Write(ulong.MaxValue);
                    return;
                }
                writer.Write((ulong)data.Length);
                if (data.Length > 0)
                {
                    writer.Write((uint)data.Length);
                    writer.Write(data);
                }
                writer.Write(0u);
            }
            else if (IsUShortLen(Id))
            {
                writer.Write(data == null ? (ushort)0xFFFF : (ushort)data.Length);
                if (data != null)
                    writer.Write(data);
            }
            else
            {
                writer.Write(data == null ? (byte)0 : (byte)data.Length);
                if (data != null)
                    writer.Write(data);
            }
        }

        private byte[] Encode(object value)
        {
            switch (Id)
            {
                case Int1: case Int2: case Int4: case Int8: case IntN:
                    {
                        long number = Convert.ToInt64(value is bool ? ((bool)value ? 1 : 0) : value);
                        return BitConverter.GetBytes(number).Take(Length).ToArray();
                    }
                case Bit: case BitN:
                    return new[] { (byte)(Convert.ToBoolean(value) ? 1 : 0) };
                case Flt4: case Flt8: case FltN:
                    return Length == 4 ? BitConverter.GetBytes(Convert.ToSingle(value)) : BitConverter.GetBytes(Convert.ToDouble(value));
                case Money: case Money4: case MoneyN:
                    {
                        long money = (long)(Convert.ToDecimal(value) * 10000m);
                        if (Length == 4)
                            return BitConverter.GetBytes((int)money);
                        return BitConverter.GetBytes((int)(money >> 32)).Concat(BitConverter.GetBytes((uint)money)).ToArray();
                    }
                case DateTim4: case DateTime: case DateTimN:
                    {
                        var date = Convert.ToDateTime(value);
                        var days = (date.Date - BaseDate).Days;
                        if (Length == 4)
                            return BitConverter.GetBytes((ushort)days).Concat(BitConverter.GetBytes((ushort)date.TimeOfDay.TotalMinutes)).ToArray();
                        return BitConverter.GetBytes(days).Concat(BitConverter.GetBytes((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 3 / 10))).ToArray();
                    }
                case DateN:
                    {
                        int days = (Convert.ToDateTime(value).Date - new System.DateTime(1, 1, 1)).Days;
                        return new[] { (byte)days, (byte)(days >> 8), (byte)(days >> 16) };
                    }
                case DateTime2N:
                    {
                        var date = Convert.ToDateTime(value);
                        long time = date.TimeOfDay.Ticks;
                        for (int i = Scale; i < 7; i++)
                            time /= 10;
                        int timeLength = Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5;
                        int days = (date.Date - new System.DateTime(1, 1, 1)).Days;
                        return BitConverter.GetBytes(time).Take(timeLength)
                            .Concat(new[] { (byte)days, (byte)(days >> 8), (byte)(days >> 16) }).ToArray();
                    }
                case Decimal: case Numeric: case DecimalN: case NumericN:
                    {
                        var number = SqlDecimal.ConvertToPrecScale(new SqlDecimal(Convert.ToDecimal(value)), Precision, Scale);
                        var bytes = new[] { (byte)(number.IsPositive ? 1 : 0) }.Concat(number.Data.SelectMany(BitConverter.GetBytes));
                        return bytes.Take(Length).ToArray();
                    }
                case Guid:
                    return (value is System.Guid ? (System.Guid)value : new System.Guid(value.ToString())).ToByteArray();
                case BigVarBinary: case BigBinary:
                    return (byte[])value;
                case NVarChar: case NChar:
                    return Encoding.Unicode.GetBytes(Text(value));
                default:
                    return CodePage().GetBytes(Text(value));
            }
        }

        private static string Text(object value)
        {
            if (value is System.DateTime)
                return ((System.DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
            if (value is bool)
                return (bool)value ? "1" : "0";
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
