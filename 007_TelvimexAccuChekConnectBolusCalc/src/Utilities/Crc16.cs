/*
 * Computes a 16-bit CRC over a signed byte array, one byte per loop step. The register starts at
 * 0xFFFF and shifts right. Each input byte is folded in without a table: every set bit XORs in its
 * own constant based on 0x8408. The register is returned with no final XOR.
 */
namespace Telvimex.AccuChekConnect.BolusCalculator.Utilities
{
    public class Crc16
    {
        private const char CrcInit = (char) 0xFFFF;

        private const char Bit0 = (char) 0x0001;
        private const char Bit1 = (char) 0x0002;
        private const char Bit2 = (char) 0x0004;
        private const char Bit3 = (char) 0x0008;
        private const char Bit4 = (char) 0x0010;
        private const char Bit5 = (char) 0x0020;
        private const char Bit6 = (char) 0x0040;
        private const char Bit7 = (char) 0x0080;

        public char CalculateCrc(sbyte[] bytes)
        {
            // An empty array skips the loop and returns 0xFFFF.
            char crc16 = CrcInit;

            for (int i = 0; i < bytes.Length; i++)
            {
                // Negative sbytes are sign-extended, which sets only bits above bit 7, and the
                // Bit0 to Bit7 tests below ignore those bits.
                ushort tmp = (ushort) (bytes[i] ^ crc16);

                // The low byte has already been folded into tmp, so the register drops it here.
                // The eight conditional XORs then add that byte's combined contribution, one
                // constant per set bit of tmp.
                crc16 = (char)(crc16 >> 8);

                if ((tmp & (Bit7)) > 0)
                {
                    crc16 = (char) ((crc16 ^ 0x8408));
                }

                if ((tmp & (Bit6)) > 0)
                {
                    crc16 = (char)((crc16 ^ 0x4204));
                }

                if ((tmp & (Bit5)) > 0)
                {
                    crc16 = (char)((crc16 ^ 0x2102));
                }

                if ((tmp & (Bit4)) > 0)
                {
                    crc16 = (char)((crc16 ^ 0x1081));
                }

                if ((tmp & (Bit3)) > 0)
                {
                    crc16 = (char)((crc16 ^ 0x8C48));
                }

                if ((tmp & (Bit2)) > 0)
                {
                    crc16 = (char)((crc16 ^ 0x4624));
                }

                if ((tmp & (Bit1)) > 0)
                {
                    crc16 = (char)((crc16 ^ 0x2312));
                }

                if ((tmp & (Bit0)) > 0)
                {
                    crc16 = (char)((crc16 ^ 0x1189));
                }
            }

            // Returned as a char, so the value is always between 0 and 0xFFFF.
            return crc16;
        }

    }
}
