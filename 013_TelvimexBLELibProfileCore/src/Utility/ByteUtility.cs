using System;
using System.Text;

namespace Telvimex.BLELib.Utility.Core
{
    /// <summary>
    /// Byte helpers for the GATT payloads: hex dumps, nibbles, 16-bit reads and the IEEE 11073
    /// 16-bit SFLOAT that the glucose characteristics carry.
    /// </summary>
    public static class ByteUtility
    {
        private const uint SizeofSfloat = 2;

        public static string GetHexString(byte[] buffer, int startIndex, int length)
        {
            var builder = new StringBuilder ();
            if (buffer != null) {
                int end = Math.Min (buffer.Length, startIndex + length);
                for (int i = Math.Max (0, startIndex); i < end; i++) {
                    builder.Append (buffer [i].ToString ("X2"));
                }
            }
            return builder.ToString ();
        }

        public static byte GetLeastSignificantNibble(byte value)
        {
            return (byte)(value & 0x0F);
        }

        public static byte GetMostSignificantNibble(byte value)
        {
            return (byte)((value >> 4) & 0x0F);
        }

        public static uint GetSizeofSfloat()
        {
            return SizeofSfloat;
        }

        /// <summary>
        /// SFLOAT from its two bytes in transmission order (low byte first): a 12-bit signed
        /// mantissa and a 4-bit signed base-10 exponent. The reserved values NaN, NRes, +INF,
        /// -INF and the reserved code read as NaN or the matching infinity.
        /// </summary>
        public static double GetSfloat(byte lowByte, byte highByte)
        {
            int raw = lowByte | (highByte << 8);
            switch (raw) {
                case 0x07FE:
                    return double.PositiveInfinity;
                case 0x0802:
                    return double.NegativeInfinity;
                case 0x07FF:
                case 0x0800:
                case 0x0801:
                    return double.NaN;
            }

            int mantissa = raw & 0x0FFF;
            if ((mantissa & 0x0800) != 0) {
                mantissa -= 0x1000;
            }
            int exponent = (raw >> 12) & 0x0F;
            if ((exponent & 0x08) != 0) {
                exponent -= 0x10;
            }
            return (double)((decimal)mantissa * (decimal)Math.Pow (10, exponent));
        }

        /// <summary>
        /// The next 16-bit value, unsigned, in the reader's byte order; throws when fewer than two
        /// bytes are left.
        /// </summary>
        public static int GetShort(ByteBufferReader reader)
        {
            ushort value;
            if (!reader.ToUInt16 (out value)) {
                throw new IndexOutOfRangeException ("Fewer than 2 bytes left in the buffer");
            }
            return value;
        }

        public static ushort SwapEndianness(ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }
    }
}
