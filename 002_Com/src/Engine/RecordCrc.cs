/*
 * Computes the 16-bit checksum that records compare with their stored CRC. The Add overloads
 * append shorts and floats little endian to a list, which Calculate then folds byte by byte.
 */
using System;
using System.Collections.Generic;

namespace Com.Telvimex.Reusable.Application.Engine
{
    /// <summary>
    /// The engine's record checksum: a reflected CRC-16 (polynomial 0x8408) started at 0xFFFF with
    /// no final XOR, over the record's little-endian bytes.
    /// </summary>
    internal static class RecordCrc
    {
        internal static ushort Calculate(sbyte[] bytes)
        {
            ushort crc = 0xFFFF;
            foreach (sbyte b in bytes)
            {
                // Casting through byte avoids sign extension: sbyte -1 XORs in 0x00FF, not 0xFFFF.
                crc ^= (byte)b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0x8408) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }

        internal static void Add(List<sbyte> bytes, short value)
        {
            // Low byte, then high byte.
            bytes.Add(unchecked((sbyte)value));
            bytes.Add(unchecked((sbyte)(value >> 8)));
        }

        internal static void Add(List<sbyte> bytes, float value)
        {
            byte[] raw = BitConverter.GetBytes(value);
            // Reversing on big-endian machines gives the same bytes, and so the same CRC, on any
            // platform.
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(raw);
            }
            foreach (byte b in raw)
            {
                bytes.Add(unchecked((sbyte)b));
            }
        }
    }
}
