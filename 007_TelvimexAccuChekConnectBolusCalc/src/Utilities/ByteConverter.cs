/*
 * Turns numbers into signed byte arrays, the sbyte[] form that Crc16.CalculateCrc takes, and
 * formats a value as hex. The integer overloads put the low byte first. The float and decimal
 * overloads use the machine's byte order.
 */
using System.Linq;

namespace Telvimex.AccuChekConnect.BolusCalculator.Utilities
{
    public class ByteConverter
    {
        public static string GetFormattedString(int crc)
        {
            // Pads to at least four uppercase hex digits, so 0x1A gives "001A". Wider values keep
            // all their digits: 0x12345 gives "12345", and -1 gives "FFFFFFFF".
            return crc.ToString("X4");   
        }

        public static sbyte[] GetBytes(int data)
        {
            // The low byte comes first, so 0x12345678 gives 0x78, 0x56, 0x34, 0x12. The sbyte cast
            // wraps bytes above 127; for example 0xFF becomes -1.
            return new[]
            {
                (sbyte)(data & 0xFF),
                (sbyte)((data >> 8) & 0xFF),
                (sbyte)((data >> 16) & 0xFF),
                (sbyte)((data >> 24) & 0xFF)
            };
        }

        public static sbyte[] GetBytes(ushort data)
        {
            return new[]
            {
                (sbyte)(data & 0xFF),
                (sbyte)((data >> 8) & 0xFF),
            };
        }

        public static sbyte[] GetBytes(short data)
        {
            return new[]
            {
                (sbyte)(data & 0xFF),
                (sbyte)((data >> 8) & 0xFF),
            };
        }

        public static sbyte[] GetBytes(sbyte data)
        {
            return new[] { data };
        }

        public static sbyte[] GetBytes(byte data)
        {
            return new sbyte[] { (sbyte)data };
        }

        public static sbyte[] GetBytes(decimal data)
        {
            // The decimal is narrowed to float first, so the four bytes hold the nearest float.
            // For example, 0.1m is not stored exactly.
            return GetBytes((float)data);
        }

        public static sbyte[] GetBytes(float data)
        {
            // BitConverter follows the machine's byte order, so the result is not fixed to low
            // byte first the way the integer overloads are.
            var byteArray = System.BitConverter.GetBytes(data);
            return byteArray.Select(b => (sbyte)b).ToArray();
        }
    }
}
