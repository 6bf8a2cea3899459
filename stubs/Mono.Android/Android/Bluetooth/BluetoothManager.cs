// Stand-in for android.bluetooth.BluetoothManager (Context.BluetoothService): the adapter, and the
// phone's own GATT server.
using Android.Content;

namespace Android.Bluetooth
{
    public sealed class BluetoothManager : Java.Lang.Object
    {
        internal BluetoothManager()
        {
        }

        public BluetoothAdapter Adapter
        {
            get { return BluetoothAdapter.DefaultAdapter; }
        }

        public BluetoothGattServer OpenGattServer(Context context, BluetoothGattServerCallback callback)
        {
            return Adapter.IsEnabled ? BluetoothGattServer.Open(callback) : null;
        }
    }
}
