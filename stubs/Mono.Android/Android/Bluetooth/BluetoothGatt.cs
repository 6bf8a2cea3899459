// Stand-in for android.bluetooth.BluetoothGatt: the phone's GATT client link to one remote device
// (RemotePeripheral). Every operation is answered through the BluetoothGattCallback, in order, on the
// link's callback thread; discovery gives the client its own copies of the device's services.
using System.Collections.Generic;
using System.Linq;
using Java.Util;

namespace Android.Bluetooth
{
    public sealed class BluetoothGatt : Java.Lang.Object
    {
        const GattStatus GattError = (GattStatus)133;
        const GattStatus RemoteTerminated = (GattStatus)19;
        const int ConnectMillis = 50;
        const int UnreachableMillis = 300;
        /// <summary>A write request is answered one connection interval later, as on the air (not at once).</summary>
        const int WriteResponseMillis = 15;

        readonly object gate = new object();
        readonly GattQueue queue = new GattQueue();
        BluetoothGattCallback callback;
        List<BluetoothGattService> services = new List<BluetoothGattService>();
        RemotePeripheral peripheral;

        /// <summary>
        /// autoConnect is ignored. On Android, autoConnect keeps waiting and connects once the
        /// device is in reach; this stub tries once in Connect and reports failure after
        /// UnreachableMillis.
        /// </summary>
        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback, bool autoConnect)
        {
            Device = device;
            this.callback = callback;
        }

        public BluetoothDevice Device { get; private set; }

        public IList<BluetoothGattService> Services
        {
            get { lock (gate) { return services.ToList(); } }
        }

        public BluetoothGattService GetService(UUID uuid)
        {
            return Services.FirstOrDefault(s => s.Uuid.Equals(uuid));
        }

        /// <summary>Connects when the device is in reach (advertising); otherwise the attempt fails.</summary>
        public bool Connect()
        {
            var target = RemotePeripheral.Find(Device.Address);
            if (BluetoothAdapter.DefaultAdapter.IsEnabled && target != null && target.IsAdvertising && target.Accept(this))
            {
                lock (gate)
                {
                    peripheral = target;
                }
                Report(c => c.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Connected), ConnectMillis);
            }
            else
            {
                Report(c => c.OnConnectionStateChange(this, GattError, ProfileState.Disconnected), UnreachableMillis);
            }
            return true;
        }

        public void Disconnect()
        {
            if (Drop())
            {
                Report(c => c.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Disconnected));
            }
        }

        public void Close()
        {
            Drop();
            lock (gate)
            {
                callback = null;
            }
            queue.Close();
        }

        public bool DiscoverServices()
        {
            var target = Connected;
            if (target == null)
            {
                return false;
            }
            queue.Enqueue(() =>
            {
                lock (gate)
                {
                    services = target.GattServices.Select(s => s.Copy()).ToList();
                }
                Call(c => c.OnServicesDiscovered(this, GattStatus.Success));
            });
            return true;
        }

        /// <summary>
        /// Both arguments are ignored and only the link is checked. Android registers or
        /// unregisters the characteristic for local delivery, but OnNotification here reports every
        /// change either way.
        /// </summary>
        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            return Connected != null;
        }

        /// <summary>
        /// Android returns false when the characteristic lacks the read property or another
        /// operation is still outstanding. This stub checks neither and queues any number of
        /// requests, and WriteCharacteristic likewise skips the write-property check.
        /// </summary>
        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            var target = Connected;
            if (target == null || characteristic.Service == null)
            {
                return false;
            }
            queue.Enqueue(() =>
            {
                byte[] value;
                var status = target.Read(characteristic.Service.Uuid, characteristic.Uuid, out value);
                if (status == GattStatus.Success)
                {
                    characteristic.SetValue(value);
                }
                Call(c => c.OnCharacteristicRead(this, characteristic, status));
            });
            return true;
        }

        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            var target = Connected;
            if (target == null || characteristic.Service == null)
            {
                return false;
            }
            var value = characteristic.GetValue();
            queue.Enqueue(() =>
            {
                var status = target.Write(characteristic.Service.Uuid, characteristic.Uuid, value);
                Call(c => c.OnCharacteristicWrite(this, characteristic, status));
            }, WriteResponseMillis);
            return true;
        }

        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            var target = Connected;
            var characteristic = descriptor.Characteristic;
            if (target == null || characteristic == null || characteristic.Service == null)
            {
                return false;
            }
            var value = descriptor.GetValue();
            queue.Enqueue(() =>
            {
                var status = target.WriteDescriptor(characteristic.Service.Uuid, characteristic.Uuid, descriptor.Uuid, value);
                Call(c => c.OnDescriptorWrite(this, descriptor, status));
            });
            return true;
        }

        RemotePeripheral Connected
        {
            get { lock (gate) { return peripheral; } }
        }

        /// <summary>The device sent a notification or indication of one of its characteristics.</summary>
        internal void OnNotification(UUID service, UUID characteristic, byte[] value)
        {
            queue.Enqueue(() =>
            {
                var owner = GetService(service);
                var target = owner == null ? null : owner.GetCharacteristic(characteristic);
                if (target != null)
                {
                    target.SetValue(value);
                    Call(c => c.OnCharacteristicChanged(this, target));
                }
            });
        }

        /// <summary>The device ended the link.</summary>
        internal void OnLinkLost()
        {
            if (Drop())
            {
                Report(c => c.OnConnectionStateChange(this, RemoteTerminated, ProfileState.Disconnected));
            }
        }

        bool Drop()
        {
            RemotePeripheral target;
            lock (gate)
            {
                target = peripheral;
                peripheral = null;
            }
            if (target == null)
            {
                return false;
            }
            target.Release(this);
            return true;
        }

        void Report(System.Action<BluetoothGattCallback> call, int delayMillis = 0)
        {
            queue.Enqueue(() => Call(call), delayMillis);
        }

        void Call(System.Action<BluetoothGattCallback> call)
        {
            BluetoothGattCallback current;
            lock (gate)
            {
                current = callback;
            }
            if (current != null)
            {
                call(current);
            }
        }
    }
}
