namespace Telvimex.BLELib.Utility.Core
{
    /// <summary>
    /// Byte order of the multi-byte values a ByteBufferReader or ByteBufferWriter handles.
    /// </summary>
    public enum EndianType
    {
        LittleEndian,
        BigEndian
    }
}
