// Stand-in for Microsoft SQL Server: the TDS data types (TYPE_INFO and values) that the stand-in reads
// from RPC parameters and writes in result sets and output parameters (MS-TDS 2.2.5.4 - 2.2.5.6).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    public class TdsType
    {
        public const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, DateTimN = 0x6F, BigVarChar = 0xA7, NVarChar = 0xE7;

        /// <summary>SQL_Latin1_General_CP1_CI_AS (code page 1252).</summary>
        public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime BaseDate = new DateTime(1900, 1, 1);

        public byte Id;
        public int Length;
        public byte[] Collation;

        public bool IsPlp { get { return Length == 0xFFFF && IsUShortLen(Id); } }

        private static bool IsUShortLen(byte id)
        {
            return id == BigVarChar || id == NVarChar;
        }

        #region Reading
        public static TdsType Read(BinaryReader reader)
        {
            var type = new TdsType { Id = reader.ReadByte() };
            if (IsUShortLen(type.Id))
            {
                type.Length = reader.ReadUInt16();
                type.Collation = reader.ReadBytes(5);
            }
            else if (type.Id == IntN || type.Id == BitN || type.Id == FltN || type.Id == DateTimN)
            {
                type.Length = reader.ReadByte();
            }
            else
            {
                // This stub accepts only these six type ids. SQL Server also takes other TDS types
                // in RPC parameters, such as decimal or varbinary, but here any other id throws
                // NotSupportedException.
                throw new NotSupportedException("TDS type 0x" + type.Id.ToString("X2") + " is not served");
            }
            return type;
        }

        /// <summary>Reads a value of this type; null for NULL.</summary>
        public object ReadValue(BinaryReader reader)
        {
            byte[] data;
            if (IsPlp)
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
                case IntN:
                    return data.Length == 4 ? (object)BitConverter.ToInt32(data, 0) : BitConverter.ToInt64(data, 0);
                case BitN:
                    return data[0] != 0;
                case FltN:
                    return BitConverter.ToDouble(data, 0);
                case DateTimN:
                    return BaseDate.AddDays(BitConverter.ToInt32(data, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(data, 4) * 10 / 3.0));
                case NVarChar:
                    return Encoding.Unicode.GetString(data);
                default:
                    return CodePage().GetString(data);
            }
        }

        private Encoding CodePage()
        {
            try
            {
                // This stub picks the code page from the collation's fifth byte (the sort id)
                // alone: 1252 for 0x34, otherwise 28591. SQL Server works out the code page from
                // the collation's LCID and sort id, so text under other collations can decode
                // differently here.
                return Encoding.GetEncoding(Collation[4] == 0x34 ? 1252 : 28591);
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
            if (t == typeof(bool)) return new TdsType { Id = BitN, Length = 1 };
            if (t == typeof(double)) return new TdsType { Id = FltN, Length = 8 };
            if (t == typeof(DateTime)) return new TdsType { Id = DateTimN, Length = 8 };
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
            if (IsUShortLen(Id))
            {
                writer.Write((ushort)Length);
                writer.Write(Collation);
            }
            else
            {
                writer.Write((byte)Length);
            }
        }

        /// <summary>Writes a value (null for NULL), converted to this type.</summary>
        public void WriteValue(BinaryWriter writer, object value)
        {
            byte[] data = value == null ? null : Encode(value);
            if (IsPlp)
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
                case IntN:
                    return BitConverter.GetBytes(Convert.ToInt64(value)).Take(Length).ToArray();
                case BitN:
                    return new[] { (byte)(Convert.ToBoolean(value) ? 1 : 0) };
                case FltN:
                    return BitConverter.GetBytes(Convert.ToDouble(value));
                case DateTimN:
                    {
                        var date = Convert.ToDateTime(value);
                        var days = (date.Date - BaseDate).Days;
                        return BitConverter.GetBytes(days).Concat(BitConverter.GetBytes((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 3 / 10))).ToArray();
                    }
                case NVarChar:
                    return Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                default:
                    return CodePage().GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }
        #endregion
    }
}
