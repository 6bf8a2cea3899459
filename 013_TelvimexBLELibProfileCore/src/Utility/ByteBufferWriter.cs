using System.IO;

namespace Telvimex.BLELib.Utility.Core
{
    /// <summary>
    /// Appends values to a growing byte array in the given byte order. A writer made over a buffer
    /// writes from its start and grows it when the values run past its end.
    /// </summary>
    public class ByteBufferWriter
    {
        private readonly MemoryStream mStream;
        private readonly EndianType mEndianType;

        public ByteBufferWriter(EndianType endianType)
        {
            mStream = new MemoryStream ();
            mEndianType = endianType;
        }

        public ByteBufferWriter(byte[] buffer, EndianType endianType) : this (endianType)
        {
            if (buffer != null) {
                mStream.Write (buffer, 0, buffer.Length);
                mStream.Position = 0;
            }
        }

        public void PutBytes(byte[] values)
        {
            if (values != null) {
                mStream.Write (values, 0, values.Length);
            }
        }

        public void PutInt16(short value)
        {
            PutValue ((ushort)value, 2);
        }

        public void PutUInt16(ushort value)
        {
            PutValue (value, 2);
        }

        /// <summary>
        /// The whole buffer, including any bytes of the original buffer not yet written over.
        /// </summary>
        public byte[] GetBytes()
        {
            return mStream.ToArray ();
        }

        private void PutValue(ulong value, int size)
        {
            for (int i = 0; i < size; i++) {
                int shift = mEndianType == EndianType.LittleEndian ? 8 * i : 8 * (size - 1 - i);
                mStream.WriteByte ((byte)(value >> shift));
            }
        }
    }
}
