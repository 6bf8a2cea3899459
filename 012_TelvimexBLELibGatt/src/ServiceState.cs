/*
 * Three stages a service can be in: none, starting, started.
 */
namespace Telvimex.BLELib.Gatt
{
    public enum ServiceState
    {
        None,
        Starting,
        Started
    }
}
