namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Extract an object from a byte array.
    /// </summary>
    public interface IParser
    {
        /// <summary>
        /// Parse the given byte array and extract the object with in it.
        /// </summary>
        /// <param name="buffer"> The byte array.</param>
        /// <returns>The object extrracted.</returns>
        IData Parse(byte[] buffer);
    }

}
