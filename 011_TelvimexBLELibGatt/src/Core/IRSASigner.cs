/*
 * Declares a contract that returns a signature computed over a byte array.
 */
namespace Telvimex.BLELib.Gatt.Core
{
    public interface IRSASigner
    {
        byte[] SignData(byte[] data);
    }
}
