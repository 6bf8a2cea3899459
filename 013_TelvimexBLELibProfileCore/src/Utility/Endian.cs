namespace Telvimex.BLELib.Utility.Core
{
    /// <summary>
    /// Byte-order swaps for values read with BitConverter from big-endian payloads.
    /// </summary>
    public static class Endian
    {
        public static ushort SwapUInt16(ushort value)
        {
            return ByteUtility.SwapEndianness (value);
        }
    }
}
