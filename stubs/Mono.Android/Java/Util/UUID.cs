// Stand-in for java.util.UUID (Java.Util.UUID): a 128-bit identifier with Java's text form.
using System;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/UUID")]
    public sealed class UUID : Java.Lang.Object, Java.Lang.IComparable
    {
        readonly Guid value;

        UUID(Guid value)
        {
            this.value = value;
        }

        public UUID(long mostSigBits, long leastSigBits)
        {
            var bytes = new byte[16];
            for (int i = 0; i < 8; i++)
            {
                bytes[i] = (byte) (mostSigBits >> (56 - 8 * i));
                bytes[8 + i] = (byte) (leastSigBits >> (56 - 8 * i));
            }
            value = new Guid(bytes, bigEndian: true);
        }

        public static UUID RandomUUID()
        {
            return new UUID(Guid.NewGuid());
        }

        public static UUID FromString(string name)
        {
            // Guid.TryParse also takes 32 hex digits without hyphens, or a braced or parenthesised
            // form, all of which Java's UUID.fromString rejects with IllegalArgumentException.
            if (!Guid.TryParse(name, out var guid))
                throw new Java.Lang.IllegalArgumentException("Invalid UUID string: " + name);
            return new UUID(guid);
        }

        public static UUID NameUUIDFromBytes(byte[] name)
        {
            byte[] md5 = System.Security.Cryptography.MD5.HashData(name);
            md5[6] = (byte) ((md5[6] & 0x0f) | 0x30);
            md5[8] = (byte) ((md5[8] & 0x3f) | 0x80);
            return new UUID(new Guid(md5, bigEndian: true));
        }

        public long MostSignificantBits
        {
            get { return Bits(0); }
        }

        public long LeastSignificantBits
        {
            get { return Bits(8); }
        }

        long Bits(int start)
        {
            byte[] bytes = value.ToByteArray(bigEndian: true);
            long bits = 0;
            for (int i = start; i < start + 8; i++)
                bits = (bits << 8) | bytes[i];
            return bits;
        }

        public int CompareTo(Java.Lang.Object another)
        {
            var other = (UUID) another;
            int c = MostSignificantBits.CompareTo(other.MostSignificantBits);
            return c != 0 ? c : LeastSignificantBits.CompareTo(other.LeastSignificantBits);
        }

        public override bool Equals(object obj)
        {
            return obj is UUID other && other.value == value;
        }

        /// <summary>
        /// Guid's hash is used here, so the value differs from Java's UUID.hashCode, which XORs the
        /// high and low 64-bit halves.
        /// </summary>
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString("D");
        }
    }
}
