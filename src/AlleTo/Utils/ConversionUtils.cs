/*
 * The hex codec of the band's packets: values to and from upper-case hex strings, multi-byte
 * numbers little-endian; plus bit fields and time stamps.
 */
using System;
using System.Text;

namespace AlleTo.Utils
{
    public static class ConversionUtils
    {
        public enum ConversionType
        {
            BOOL,
            BYTES,
            INT_64,
            INT_8_MAGNITUDE,
            UINT_16,
            UINT_32,
            UINT_8
        }

        public static string ToByteString(this byte[] bytes)
        {
            StringBuilder builder = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                builder.Append(b.ToString("X2"));
            }
            return builder.ToString();
        }

        public static string ToByteString(this byte value)
        {
            return value.ToString("X2");
        }

        public static string ToByteString(this bool value)
        {
            return value ? "01" : "00";
        }

        public static string ToByteString(this ushort value)
        {
            return BitConverter.GetBytes(value).ToByteString();
        }

        public static string ToByteString(this uint value)
        {
            return BitConverter.GetBytes(value).ToByteString();
        }

        public static string ToByteString(this int value)
        {
            return BitConverter.GetBytes(value).ToByteString();
        }

        // A string that already is hex, as it goes in the packet.
        public static string ToByteString(this string hex)
        {
            return hex.ToUpperInvariant();
        }

        public static object FromByteString(string hex, ConversionType type)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            switch (type)
            {
                case ConversionType.BOOL: return bytes[0] != 0;
                case ConversionType.UINT_8: return bytes[0];
                case ConversionType.INT_8_MAGNITUDE: return (sbyte)((bytes[0] & 0x80) != 0 ? -(bytes[0] & 0x7F) : bytes[0]);
                case ConversionType.UINT_16: return BitConverter.ToUInt16(bytes, 0);
                case ConversionType.UINT_32: return BitConverter.ToUInt32(bytes, 0);
                case ConversionType.INT_64: return BitConverter.ToInt64(bytes, 0);
                default: return bytes;
            }
        }

        // Bits fromBit (included) to toBit (excluded) of value, as a number.
        public static long BitsToLong(long value, int fromBit, int toBit)
        {
            return (value >> fromBit) & ((1L << (toBit - fromBit)) - 1);
        }

        // Whole seconds from epoch to date.
        public static long TimeStampFromDateTime(DateTime date, DateTime epoch)
        {
            return (long)(date - epoch).TotalSeconds;
        }

        // A Unix time in milliseconds as a date, in local time if local.
        public static DateTime UnixTimeStampToDateTime(long milliseconds, bool local)
        {
            DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(milliseconds);
            return local ? date.ToLocalTime() : date;
        }
    }
}
