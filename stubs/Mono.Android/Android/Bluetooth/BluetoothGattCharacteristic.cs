// Stand-in for android.bluetooth.BluetoothGattCharacteristic: a characteristic with its properties,
// current value and descriptors.
using System.Collections.Generic;
using System.Linq;
using Java.Util;

namespace Android.Bluetooth
{
    /// <summary>
    /// Android's class also has a write type and typed value accessors such as GetIntValue, which
    /// this stub leaves out.
    /// </summary>
    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        readonly List<BluetoothGattDescriptor> descriptors = new List<BluetoothGattDescriptor>();
        byte[] value;

        public BluetoothGattCharacteristic(UUID uuid, GattProperty properties, GattPermission permissions)
        {
            Uuid = uuid;
            Properties = properties;
            Permissions = permissions;
        }

        public UUID Uuid { get; private set; }

        public GattProperty Properties { get; private set; }

        public GattPermission Permissions { get; private set; }

        public BluetoothGattService Service { get; internal set; }

        public IList<BluetoothGattDescriptor> Descriptors
        {
            get { return descriptors; }
        }

        public bool AddDescriptor(BluetoothGattDescriptor descriptor)
        {
            descriptor.Characteristic = this;
            descriptors.Add(descriptor);
            return true;
        }

        public BluetoothGattDescriptor GetDescriptor(UUID uuid)
        {
            return descriptors.FirstOrDefault(d => d.Uuid.Equals(uuid));
        }

        public byte[] GetValue()
        {
            lock (descriptors)
            {
                return value;
            }
        }

        public bool SetValue(byte[] newValue)
        {
            lock (descriptors)
            {
                value = newValue == null ? null : (byte[])newValue.Clone();
            }
            return true;
        }

        internal BluetoothGattCharacteristic Copy()
        {
            var copy = new BluetoothGattCharacteristic(Uuid, Properties, Permissions);
            foreach (var descriptor in descriptors)
            {
                copy.AddDescriptor(new BluetoothGattDescriptor(descriptor.Uuid, descriptor.Permissions));
            }
            return copy;
        }
    }
}
