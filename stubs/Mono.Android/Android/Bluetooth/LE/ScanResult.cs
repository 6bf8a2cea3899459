// Stand-in for android.bluetooth.le.ScanResult: one device heard, with its advertising record.
namespace Android.Bluetooth.LE
{
    /// <summary>
    /// Holds one heard device, its advertising record and signal strength.
    /// </summary>
    public sealed class ScanResult : Java.Lang.Object
    {
        internal ScanResult(BluetoothDevice device, ScanRecord scanRecord, int rssi)
        {
            Device = device;
            ScanRecord = scanRecord;
            Rssi = rssi;
        }

        public BluetoothDevice Device { get; private set; }

        public ScanRecord ScanRecord { get; private set; }

        public int Rssi { get; private set; }
    }
}
