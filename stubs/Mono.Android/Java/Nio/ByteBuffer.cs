// Stand-in for java.nio.ByteBuffer and java.nio.ByteOrder (Java.Nio): a byte array read and written
// through a position and limit, in big- or little-endian order.
using System;
using System.Buffers.Binary;
using Android.Runtime;

namespace Java.Nio
{
    [Register("java/nio/ByteOrder")]
    public sealed class ByteOrder : Java.Lang.Object
    {
        readonly bool little;

        ByteOrder(bool little)
        {
            this.little = little;
        }

        public static ByteOrder BigEndian { get; } = new ByteOrder(false);

        public static ByteOrder LittleEndian { get; } = new ByteOrder(true);

        internal bool IsLittle
        {
            get { return little; }
        }

        public override string ToString()
        {
            return little ? "LITTLE_ENDIAN" : "BIG_ENDIAN";
        }
    }

    [Register("java/nio/ByteBuffer")]
    public class ByteBuffer : Java.Lang.Object
    {
        readonly byte[] array;
        readonly int offset;
        readonly int capacity;
        int position;
        int limit;
        ByteOrder order = ByteOrder.BigEndian;

        ByteBuffer(byte[] array, int offset, int length)
        {
            this.array = array;
            this.offset = offset;
            capacity = length;
            limit = length;
        }

        public static ByteBuffer Wrap(byte[] array)
        {
            return new ByteBuffer(array, 0, array.Length);
        }

        public static ByteBuffer Allocate(int capacity)
        {
            return new ByteBuffer(new byte[capacity], 0, capacity);
        }

        public ByteOrder Order()
        {
            return order;
        }

        public ByteBuffer Order(ByteOrder byteOrder)
        {
            order = byteOrder;
            return this;
        }

        public int Position()
        {
            return position;
        }

        public ByteBuffer Position(int newPosition)
        {
            if (newPosition < 0 || newPosition > limit)
                throw new Java.Lang.IllegalArgumentException("position " + newPosition + " outside 0.." + limit);
            position = newPosition;
            return this;
        }

        public int Limit()
        {
            return limit;
        }

        public int Capacity()
        {
            return capacity;
        }

        public int Remaining()
        {
            return limit - position;
        }

        public bool HasRemaining
        {
            get { return position < limit; }
        }

        public byte[] ToArray()
        {
            return array;
        }

        Span<byte> At(int index, int size)
        {
            // An absolute index outside 0..limit throws .NET's IndexOutOfRangeException here,
            // where Java throws IndexOutOfBoundsException.
            if (index < 0 || index + size > limit)
                throw new IndexOutOfRangeException("index " + index + " size " + size + " limit " + limit);
            return new Span<byte>(array, offset + index, size);
        }

        int Advance(int size)
        {
            int at = position;
            if (at + size > limit)
                throw new BufferUnderflowException();
            position += size;
            return at;
        }

        public sbyte Get()
        {
            return (sbyte) At(Advance(1), 1)[0];
        }

        public sbyte Get(int index)
        {
            return (sbyte) At(index, 1)[0];
        }

        public ByteBuffer Get(byte[] dst)
        {
            At(Advance(dst.Length), dst.Length).CopyTo(dst);
            return this;
        }

        public ByteBuffer Put(byte[] src)
        {
            // Writing past the limit throws BufferUnderflowException here, because writes share
            // Advance with reads, whereas Java's put throws BufferOverflowException.
            src.CopyTo(At(Advance(src.Length), src.Length));
            return this;
        }

        public short GetShort()
        {
            return GetShort(Advance(2));
        }

        public short GetShort(int index)
        {
            var bytes = At(index, 2);
            return order.IsLittle ? BinaryPrimitives.ReadInt16LittleEndian(bytes) : BinaryPrimitives.ReadInt16BigEndian(bytes);
        }

        public int GetInt()
        {
            return GetInt(Advance(4));
        }

        public int GetInt(int index)
        {
            var bytes = At(index, 4);
            return order.IsLittle ? BinaryPrimitives.ReadInt32LittleEndian(bytes) : BinaryPrimitives.ReadInt32BigEndian(bytes);
        }

        public long GetLong()
        {
            return GetLong(Advance(8));
        }

        public long GetLong(int index)
        {
            var bytes = At(index, 8);
            return order.IsLittle ? BinaryPrimitives.ReadInt64LittleEndian(bytes) : BinaryPrimitives.ReadInt64BigEndian(bytes);
        }
    }

    [Register("java/nio/BufferUnderflowException")]
    public class BufferUnderflowException : Java.Lang.RuntimeException
    {
    }
}
