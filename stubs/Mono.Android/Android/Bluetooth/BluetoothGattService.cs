// Stand-in for android.bluetooth.BluetoothGattService: a GATT service and its characteristics, on a
// peripheral's side, a GATT server's side or (as a copy) on a client's side.
using System.Collections.Generic;
using System.Linq;
using Java.Util;

namespace Android.Bluetooth
{
    public class BluetoothGattService : Java.Lang.Object
    {
        readonly List<BluetoothGattCharacteristic> characteristics = new List<BluetoothGattCharacteristic>();

        public BluetoothGattService(UUID uuid, GattServiceType serviceType)
        {
            Uuid = uuid;
            Type = serviceType;
        }

        public UUID Uuid { get; private set; }

        public GattServiceType Type { get; private set; }

        public IList<BluetoothGattCharacteristic> Characteristics
        {
            get { return characteristics; }
        }

        public bool AddCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            characteristic.Service = this;
            characteristics.Add(characteristic);
            return true;
        }

        public BluetoothGattCharacteristic GetCharacteristic(UUID uuid)
        {
            return characteristics.FirstOrDefault(c => c.Uuid.Equals(uuid));
        }

        /// <summary>A copy with fresh characteristics and descriptors, as a client sees it after discovery.</summary>
        internal BluetoothGattService Copy()
        {
            var copy = new BluetoothGattService(Uuid, Type);
            foreach (var characteristic in characteristics)
            {
                copy.AddCharacteristic(characteristic.Copy());
            }
            return copy;
        }
    }
}
