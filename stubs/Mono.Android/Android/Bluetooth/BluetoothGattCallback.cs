// Stand-in for android.bluetooth.BluetoothGattCallback: what a GATT client link reports, on the link's
// callback thread.
namespace Android.Bluetooth
{
    /// <summary>
    /// Android's callback also has methods such as OnMtuChanged and OnReliableWriteCompleted, which
    /// this stub leaves out.
    /// </summary>
    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
        }

        public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
        }

        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
        }

        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
        }

        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
        }

        public virtual void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
        }

        public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
        }

        public virtual void OnReadRemoteRssi(BluetoothGatt gatt, int rssi, GattStatus status)
        {
        }
    }
}
