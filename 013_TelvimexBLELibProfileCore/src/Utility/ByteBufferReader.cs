/*
 * Wraps a byte array with a cursor that only moves forward, past each value read. Every read first
 * checks BytesRemaining, so the position never passes the end. All multi-byte reads go through
 * ReadValue, which assembles the value in the chosen byte order before the typed method casts it
 * down.
 */
using System;

namespace Telvimex.BLELib.Utility.Core
{
    /// <summary>
    /// Reads values in order from a byte array. Each read returns false, and moves nothing, when
    /// too few bytes are left; a null buffer reads as an empty one.
    /// </summary>
    public class ByteBufferReader
    {
        /// <summary>
        /// This field is not readonly because Close swaps in an empty array.
        /// </summary>
        private byte[] mBuffer;
        private readonly EndianType mEndianType;
        private int mPosition;

        public ByteBufferReader(byte[] buffer, EndianType endianType)
        {
            mBuffer = buffer ?? new byte[0];
            mEndianType = endianType;
        }

        public int Position()
        {
            return mPosition;
        }

        public int Length()
        {
            return mBuffer.Length;
        }

        public int BytesRemaining()
        {
            return mBuffer.Length - mPosition;
        }

        public bool GetByte(out byte value)
        {
            value = 0;
            if (BytesRemaining() < 1) {
                return false;
            }
            value = mBuffer [mPosition++];
            return true;
        }

        /// <summary>
        /// Copies the next count bytes as they stand in the buffer; gives null when fewer are left.
        /// </summary>
        public bool GetBytes(int count, out byte[] value)
        {
            value = null;
            // A negative count is refused up front; otherwise it would pass the remaining-bytes
            // check.
            if (count < 0 || BytesRemaining() < count) {
                return false;
            }
            value = new byte[count];
            Array.Copy (mBuffer, mPosition, value, 0, count);
            mPosition += count;
            return true;
        }

        public bool ToInt16(out short value)
        {
            ulong raw;
            bool read = ReadValue (2, out raw);
            // On a failed read raw stays 0, so value is 0. A raw 0xFFFE casts to -2.
            value = (short)raw;
            return read;
        }

        public bool ToUInt16(out ushort value)
        {
            ulong raw;
            bool read = ReadValue (2, out raw);
            value = (ushort)raw;
            return read;
        }

        public bool ToInt32(out int value)
        {
            ulong raw;
            bool read = ReadValue (4, out raw);
            value = (int)raw;
            return read;
        }

        public bool ToUInt32(out uint value)
        {
            ulong raw;
            bool read = ReadValue (4, out raw);
            value = (uint)raw;
            return read;
        }

        public void Close()
        {
            // After Close every read returns false, and Length and BytesRemaining are both 0.
            mBuffer = new byte[0];
            mPosition = 0;
        }

        private bool ReadValue(int size, out ulong value)
        {
            value = 0;
            if (BytesRemaining() < size) {
                return false;
            }
            for (int i = 0; i < size; i++) {
                // Little-endian walks from the value's last byte back to its first, so bytes 34 12
                // at the cursor give 0x1234 for a two-byte read. Big-endian reads the bytes in
                // place, giving 0x3412.
                int index = mEndianType == EndianType.LittleEndian ? mPosition + size - 1 - i : mPosition + i;
                value = (value << 8) | mBuffer [index];
            }
            mPosition += size;
            return true;
        }
    }
}
