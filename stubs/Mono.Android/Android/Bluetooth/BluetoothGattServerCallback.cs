// Stand-in for android.bluetooth.BluetoothGattServerCallback: what the phone's own GATT server
// reports, on the server's callback thread.
using System;

namespace Android.Bluetooth
{
    /// <summary>
    /// Android's server callback also has write, descriptor and notification callbacks, which this
    /// stub leaves out.
    /// </summary>
    public abstract class BluetoothGattServerCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothDevice device, ProfileState status, ProfileState newState)
        {
        }

        public virtual void OnServiceAdded(GattStatus status, BluetoothGattService service)
        {
        }

        [Obsolete("Xamarin's older binding typed the status as ProfileState; the host calls the GattStatus overload.")]
        public virtual void OnServiceAdded(ProfileState status, BluetoothGattService service)
        {
        }

        public virtual void OnCharacteristicReadRequest(BluetoothDevice device, int requestId, int offset, BluetoothGattCharacteristic characteristic)
        {
        }
    }
}
