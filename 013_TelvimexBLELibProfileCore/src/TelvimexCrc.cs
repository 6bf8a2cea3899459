/*
 * Computes a 16-bit CRC over a byte array or a slice of one. It starts from 0xFFFF and processes
 * one byte at a time using an eight-entry table indexed by bit position. RPCParser uses the slice
 * form to check received frames and BufferGenerator uses it to stamp outgoing ones; both forms log
 * the buffer and the result.
 */
using System;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public static class TelvimexCrc
    {
        private static readonly Type Tag = typeof(TelvimexCrc);
        private static readonly int[] crcTable = {
            0x8408, 0x4204, 0x2102, 0x1081, 0x8c48, 0x4624, 0x2312, 0x1189
        };

        public static int CalculateCrc(byte[] buffer)
        {
            if (buffer == null || buffer.Length == 0) {
                return 0;
            }

            int crc = 0xFFFF;
            for (int b = 0; b < buffer.Length; b++) {
                // The low byte of the running CRC is XORed with the data byte and then shifted
                // out. Each set bit of d, from 0x80 down, then XORs in crcTable[k]. For data 0x00
                // with crc 0xFFFF, d is 0xFF, so all eight entries are XORed into 0x00FF.
                int d = ((buffer [b] ^ crc) & 0xFFFF) & 0xFF;
                crc >>= 8;

                short k = 0;
                short j = 0x80;
                while (k < 8) {
                    if ((d & j) != 0) {
                        crc ^= crcTable [k];
                    }

                    k += 1;
                    j >>= 1;
                }
            }

            LogUtilities.ILog (Tag, "Buffer to get Crc = " + ByteUtility.GetHexString (buffer, 0, buffer.Length) + String.Format (" Crc value = {0:X}", crc));

            return crc;
        }

        public static ushort CalculateCrc(byte[] buffer, int startIndex, int length)
        {
            // A null buffer, a zero length, or a start or end outside the buffer gives 0.
            if (buffer == null || length == 0 || startIndex < 0 || startIndex >= buffer.Length || (startIndex +length) > buffer.Length) {
                return 0;
            }

            int crc = 0xFFFF;
            int endIndex = length + startIndex;
            for (int ind = startIndex; ind < endIndex; ind++) {
                int d = ((buffer [ind] ^ crc) & 0xFFFF) & 0xFF;
                crc >>= 8;

                short k = 0;
                short j = 0x80;

                for(;k<8;k+=1)  {
                    if ((d & j) != 0) {
                        crc ^= crcTable [k];
                    }

                    j >>= 1;
                }

            }

            LogUtilities.ILog (Tag, "Buffer to get Crc = " + ByteUtility.GetHexString (buffer, startIndex, length) + ", Crc value = " + crc);
            return (ushort)crc;
        }
    }
}
