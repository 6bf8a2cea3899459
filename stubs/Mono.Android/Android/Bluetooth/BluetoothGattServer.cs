// Stand-in for android.bluetooth.BluetoothGattServer: the phone's own GATT server (such as its
// current-time service). Devices in reach read its characteristics through RemotePeripheral; each
// read reaches the callback as a read request that SendResponse answers.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Java.Util;

namespace Android.Bluetooth
{
    public sealed class BluetoothGattServer : Java.Lang.Object
    {
        const int ResponseMillis = 2000;

        static readonly object serversGate = new object();
        static readonly List<BluetoothGattServer> openServers = new List<BluetoothGattServer>();

        sealed class PendingRead
        {
            public readonly ManualResetEventSlim Answered = new ManualResetEventSlim();
            public byte[] Value;
        }

        readonly object gate = new object();
        readonly GattQueue queue = new GattQueue();
        readonly List<BluetoothGattService> services = new List<BluetoothGattService>();
        readonly HashSet<BluetoothDevice> connected = new HashSet<BluetoothDevice>();
        readonly Dictionary<int, PendingRead> pending = new Dictionary<int, PendingRead>();
        BluetoothGattServerCallback callback;
        int nextRequestId;

        BluetoothGattServer(BluetoothGattServerCallback callback)
        {
            this.callback = callback;
        }

        internal static BluetoothGattServer Open(BluetoothGattServerCallback callback)
        {
            var server = new BluetoothGattServer(callback);
            lock (serversGate)
            {
                openServers.Add(server);
            }
            return server;
        }

        public IList<BluetoothGattService> Services
        {
            get { lock (gate) { return services.ToList(); } }
        }

        public bool AddService(BluetoothGattService service)
        {
            lock (gate)
            {
                services.Add(service);
            }
            Report(c => c.OnServiceAdded(GattStatus.Success, service));
            return true;
        }

        public bool RemoveService(BluetoothGattService service)
        {
            lock (gate)
            {
                return services.Remove(service);
            }
        }

        public BluetoothGattService GetService(UUID uuid)
        {
            return Services.FirstOrDefault(s => s.Uuid.Equals(uuid));
        }

        public void ClearServices()
        {
            lock (gate)
            {
                services.Clear();
            }
        }

        public void Close()
        {
            lock (serversGate)
            {
                openServers.Remove(this);
            }
            lock (gate)
            {
                callback = null;
                connected.Clear();
            }
            queue.Close();
        }

        /// <summary>Connects to a device in reach, reported through the callback.</summary>
        public bool Connect(BluetoothDevice device, bool autoConnect)
        {
            var peripheral = RemotePeripheral.Find(device.Address);
            if (peripheral == null || !(peripheral.IsAdvertising || peripheral.IsConnected))
            {
                // With autoConnect this only returns true. Android keeps trying and connects once
                // the device comes into reach, but this stub never connects later.
                return autoConnect;
            }
            lock (gate)
            {
                if (!connected.Add(device))
                {
                    return true;
                }
            }
            Report(c => c.OnConnectionStateChange(device, ProfileState.Disconnected, ProfileState.Connected));
            return true;
        }

        public void CancelConnection(BluetoothDevice device)
        {
            lock (gate)
            {
                if (!connected.Remove(device))
                {
                    return;
                }
            }
            Report(c => c.OnConnectionStateChange(device, ProfileState.Connected, ProfileState.Disconnected));
        }

        /// <summary>
        /// The device and offset are ignored. A status other than Success makes the waiting read
        /// yield null rather than pass on an error status.
        /// </summary>
        public bool SendResponse(BluetoothDevice device, int requestId, GattStatus status, int offset, byte[] value)
        {
            PendingRead read;
            lock (gate)
            {
                if (!pending.TryGetValue(requestId, out read))
                {
                    return false;
                }
                pending.Remove(requestId);
            }
            read.Value = status == GattStatus.Success ? value : null;
            read.Answered.Set();
            return true;
        }

        /// <summary>A device reads a characteristic of whichever open server has it; null when none answers in time.</summary>
        internal static byte[] ReadFromOpenServer(BluetoothDevice device, UUID service, UUID characteristic)
        {
            List<BluetoothGattServer> servers;
            lock (serversGate)
            {
                servers = openServers.ToList();
            }
            foreach (var server in servers)
            {
                var owner = server.GetService(service);
                var target = owner == null ? null : owner.GetCharacteristic(characteristic);
                if (target != null)
                {
                    return server.Read(device, target);
                }
            }
            return null;
        }

        byte[] Read(BluetoothDevice device, BluetoothGattCharacteristic characteristic)
        {
            var read = new PendingRead();
            int requestId;
            lock (gate)
            {
                requestId = ++nextRequestId;
                pending[requestId] = read;
            }
            // The offset is always 0, so a long value is read in one go, where Android would send
            // further requests with growing offsets.
            Report(c => c.OnCharacteristicReadRequest(device, requestId, 0, characteristic));
            read.Answered.Wait(ResponseMillis);
            lock (gate)
            {
                pending.Remove(requestId);
            }
            return read.Value;
        }

        void Report(System.Action<BluetoothGattServerCallback> call)
        {
            queue.Enqueue(() =>
            {
                BluetoothGattServerCallback current;
                lock (gate)
                {
                    current = callback;
                }
                if (current != null)
                {
                    call(current);
                }
            });
        }
    }
}
