namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    /// <summary>
    /// The phone's Bluetooth state as far as meter pairing needs it.
    /// </summary>
    public interface IBluetoothStatus
    {
        bool IsBluetoothAllowed { get; }
        bool IsBluetoothAdapterSupported { get; }
        bool IsBluetoothEnabled { get; }
        bool HasPairings { get; }
    }
}
