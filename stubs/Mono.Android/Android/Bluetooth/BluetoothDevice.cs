// Stand-in for android.bluetooth.BluetoothDevice: a remote device by address. CreateBond asks the
// device (RemotePeripheral) and broadcasts the bond changes (bonding, then bonded or none);
// ConnectGatt opens a GATT client link to it.
using System.Threading.Tasks;
using Android.Content;

namespace Android.Bluetooth
{
    public sealed class BluetoothDevice : Java.Lang.Object, Android.OS.IParcelable
    {
        public const string ActionBondStateChanged = "android.bluetooth.device.action.BOND_STATE_CHANGED";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";
        public const string ExtraBondState = "android.bluetooth.device.extra.BOND_STATE";
        public const string ExtraPreviousBondState = "android.bluetooth.device.extra.PREVIOUS_BOND_STATE";

        const int BondingMillis = 100;

        readonly object gate = new object();
        Bond bondState = Bond.None;
        string name;

        internal BluetoothDevice(string address)
        {
            Address = address;
        }

        public string Address { get; private set; }

        /// <summary>The name the device last advertised, or its own name once known.</summary>
        public string Name
        {
            get
            {
                var peripheral = RemotePeripheral.Find(Address);
                return name ?? (peripheral == null ? null : peripheral.Name);
            }
            internal set { name = value; }
        }

        public Bond BondState
        {
            get { lock (gate) { return bondState; } }
        }

        /// <summary>Starts bonding with a device in reach; false when bonding cannot start.</summary>
        public bool CreateBond()
        {
            var peripheral = RemotePeripheral.Find(Address);
            lock (gate)
            {
                // This stub never checks the adapter's state, so bonding can start while Bluetooth
                // is off; Android's CreateBond returns false in that case.
                if (bondState != Bond.None || peripheral == null || !(peripheral.IsConnected || peripheral.IsAdvertising))
                {
                    return false;
                }
                bondState = Bond.Bonding;
            }
            BroadcastBondChange(Bond.Bonding, Bond.None);
            Task.Run(async () =>
            {
                await Task.Delay(BondingMillis);
                var result = peripheral.OnBondRequest() ? Bond.Bonded : Bond.None;
                lock (gate)
                {
                    bondState = result;
                }
                BroadcastBondChange(result, Bond.Bonding);
            });
            return true;
        }

        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
        {
            var gatt = new BluetoothGatt(this, callback, autoConnect);
            gatt.Connect();
            return gatt;
        }

        void BroadcastBondChange(Bond state, Bond previous)
        {
            var intent = new Intent(ActionBondStateChanged);
            intent.PutExtra(ExtraDevice, this);
            intent.PutExtra(ExtraBondState, (int)state);
            intent.PutExtra(ExtraPreviousBondState, (int)previous);
            Android.App.Application.Context.SendBroadcast(intent);
        }

        public override bool Equals(object obj)
        {
            return obj is BluetoothDevice other && other.Address == Address;
        }

        public override int GetHashCode()
        {
            return Address.GetHashCode();
        }

        public override string ToString()
        {
            return Address;
        }
    }
}
