// Stand-in for android.bluetooth.BluetoothGattDescriptor: a descriptor of a characteristic, such as
// the client characteristic configuration (0x2902) that switches notifications and indications.
using System.Collections.Generic;
using Java.Util;

namespace Android.Bluetooth
{
    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        public static readonly IList<byte> EnableNotificationValue = new byte[] { 0x01, 0x00 };
        public static readonly IList<byte> EnableIndicationValue = new byte[] { 0x02, 0x00 };
        public static readonly IList<byte> DisableNotificationValue = new byte[] { 0x00, 0x00 };

        byte[] value;

        public BluetoothGattDescriptor(UUID uuid, GattDescriptorPermission permissions)
        {
            Uuid = uuid;
            Permissions = permissions;
        }

        public UUID Uuid { get; private set; }

        public GattDescriptorPermission Permissions { get; private set; }

        public BluetoothGattCharacteristic Characteristic { get; internal set; }

        public byte[] GetValue()
        {
            return value;
        }

        public bool SetValue(byte[] newValue)
        {
            value = newValue == null ? null : (byte[])newValue.Clone();
            return true;
        }
    }
}
