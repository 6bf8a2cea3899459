// Stand-in for java.math.BigInteger (Java.Math.BigInteger): an integer of any size, from Java's
// big-endian two's-complement bytes, written in decimal.
namespace Java.Math
{
    public sealed class BigInteger : Java.Lang.Object
    {
        readonly System.Numerics.BigInteger value;

        public BigInteger(byte[] val)
        {
            value = new System.Numerics.BigInteger(val, isUnsigned: false, isBigEndian: true);
        }

        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
