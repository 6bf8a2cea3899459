// Part of the Bluetooth stand-in (no Android counterpart): the far end of the air. A device
// stand-in (such as the simulated glucose meter in Device/) derives from this class: it advertises,
// accepts or refuses bonding, holds a GATT database the phone connects to, reads and writes, and
// sends notifications and indications to the phone while the phone has subscribed.
using System;
using System.Collections.Generic;
using System.Linq;
using Java.Util;

namespace Android.Bluetooth
{
    public abstract class RemotePeripheral
    {
        internal static readonly UUID ClientConfigurationUuid = UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");

        static readonly object registryGate = new object();
        static readonly Dictionary<string, RemotePeripheral> registry = new Dictionary<string, RemotePeripheral>();

        readonly object gate = new object();
        readonly HashSet<UUID> subscriptions = new HashSet<UUID>();
        BluetoothGatt link;

        protected RemotePeripheral(string address, string name)
        {
            if (!BluetoothAdapter.CheckBluetoothAddress(address))
            {
                throw new ArgumentException("Not a Bluetooth address: " + address);
            }
            Address = address;
            Name = name;
            lock (registryGate)
            {
                registry[address] = this;
            }
        }

        public string Address { get; private set; }

        public string Name { get; private set; }

        /// <summary>The advertising data (AD structures) sent while advertising, or null when silent.</summary>
        internal byte[] AdvertisingData { get; private set; }

        public bool IsAdvertising
        {
            get { return AdvertisingData != null; }
        }

        public bool IsConnected
        {
            get { lock (gate) { return link != null; } }
        }

        /// <summary>True once the phone has bonded with this device.</summary>
        public bool IsBonded
        {
            get { return BluetoothAdapter.DefaultAdapter.GetRemoteDevice(Address).BondState == Bond.Bonded; }
        }

        /// <summary>The device's GATT database, as the phone discovers it.</summary>
        protected internal abstract IList<BluetoothGattService> GattServices { get; }

        protected void StartAdvertising(byte[] advertisingData)
        {
            AdvertisingData = (byte[])advertisingData.Clone();
        }

        protected void StopAdvertising()
        {
            AdvertisingData = null;
        }

        /// <summary>Ends the connection from this side, as when the device switches its radio off.</summary>
        protected void Disconnect()
        {
            BluetoothGatt current;
            lock (gate)
            {
                current = link;
            }
            if (current != null)
            {
                current.OnLinkLost();
            }
        }

        /// <summary>Whether the phone has switched on notifications or indications of the characteristic.</summary>
        protected bool IsSubscribed(BluetoothGattCharacteristic characteristic)
        {
            lock (gate)
            {
                return link != null && subscriptions.Contains(characteristic.Uuid);
            }
        }

        /// <summary>Sends a notification or indication to the phone; false when not connected or not subscribed.</summary>
        protected bool Notify(BluetoothGattCharacteristic characteristic, byte[] value)
        {
            BluetoothGatt current;
            lock (gate)
            {
                current = subscriptions.Contains(characteristic.Uuid) ? link : null;
            }
            if (current == null)
            {
                return false;
            }
            current.OnNotification(characteristic.Service.Uuid, characteristic.Uuid, value);
            return true;
        }

        /// <summary>
        /// Reads a characteristic of the phone's own GATT server (such as its current time); null when
        /// the phone serves no such characteristic or does not answer.
        /// </summary>
        protected byte[] ReadFromPhone(UUID service, UUID characteristic)
        {
            return BluetoothGattServer.ReadFromOpenServer(BluetoothAdapter.DefaultAdapter.GetRemoteDevice(Address), service, characteristic);
        }

        /// <summary>Whether to accept the phone's bonding request.</summary>
        protected internal virtual bool OnBondRequest()
        {
            return true;
        }

        protected virtual void OnConnected()
        {
        }

        protected virtual void OnDisconnected()
        {
        }

        /// <summary>A read of a characteristic: the characteristic's current value unless overridden.</summary>
        protected virtual GattStatus OnRead(BluetoothGattCharacteristic characteristic, out byte[] value)
        {
            value = characteristic.GetValue();
            return (characteristic.Properties & GattProperty.Read) != 0 ? GattStatus.Success : GattStatus.ReadNotPermitted;
        }

        /// <summary>A write of a characteristic; notifications it causes go out after the write's answer.</summary>
        protected virtual GattStatus OnWrite(BluetoothGattCharacteristic characteristic, byte[] value)
        {
            return GattStatus.WriteNotPermitted;
        }

        internal static RemotePeripheral Find(string address)
        {
            lock (registryGate)
            {
                RemotePeripheral peripheral;
                registry.TryGetValue(address, out peripheral);
                return peripheral;
            }
        }

        /// <summary>The phone's radio went off: every link drops.</summary>
        internal static void DropAllLinks()
        {
            List<RemotePeripheral> all;
            lock (registryGate)
            {
                all = registry.Values.ToList();
            }
            foreach (var peripheral in all)
            {
                peripheral.Disconnect();
            }
        }

        internal static IList<RemotePeripheral> Advertising()
        {
            lock (registryGate)
            {
                return registry.Values.Where(p => p.IsAdvertising).ToList();
            }
        }

        internal bool Accept(BluetoothGatt client)
        {
            lock (gate)
            {
                if (link != null && link != client)
                {
                    return false;
                }
                link = client;
                subscriptions.Clear();
            }
            OnConnected();
            return true;
        }

        internal void Release(BluetoothGatt client)
        {
            lock (gate)
            {
                if (link != client)
                {
                    return;
                }
                link = null;
                subscriptions.Clear();
            }
            OnDisconnected();
        }

        internal BluetoothGattCharacteristic FindCharacteristic(UUID service, UUID characteristic)
        {
            var owner = GattServices.FirstOrDefault(s => s.Uuid.Equals(service));
            return owner == null ? null : owner.GetCharacteristic(characteristic);
        }

        internal GattStatus Read(UUID service, UUID characteristic, out byte[] value)
        {
            value = null;
            var target = FindCharacteristic(service, characteristic);
            return target == null ? GattStatus.Failure : OnRead(target, out value);
        }

        internal GattStatus Write(UUID service, UUID characteristic, byte[] value)
        {
            var target = FindCharacteristic(service, characteristic);
            if (target == null)
            {
                return GattStatus.Failure;
            }
            if ((target.Properties & (GattProperty.Write | GattProperty.WriteNoResponse)) == 0)
            {
                return GattStatus.WriteNotPermitted;
            }
            return OnWrite(target, value);
        }

        /// <summary>A write of the client configuration descriptor switches the phone's subscription.</summary>
        internal GattStatus WriteDescriptor(UUID service, UUID characteristic, UUID descriptor, byte[] value)
        {
            var target = FindCharacteristic(service, characteristic);
            if (target == null || target.GetDescriptor(descriptor) == null)
            {
                return GattStatus.Failure;
            }
            if (descriptor.Equals(ClientConfigurationUuid))
            {
                bool on = value != null && value.Length == 2 && (value[0] & 0x03) != 0;
                lock (gate)
                {
                    if (on)
                    {
                        subscriptions.Add(characteristic);
                    }
                    else
                    {
                        subscriptions.Remove(characteristic);
                    }
                }
            }
            return GattStatus.Success;
        }
    }
}
