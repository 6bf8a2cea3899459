// Stand-in for android.bluetooth.BluetoothAdapter: the phone's Bluetooth radio. It is on unless the
// host or the app switches it off, broadcasts its state changes, keeps the bonded devices, drops
// its links when switched off, and scans: every quarter second each running scan hears the devices
// that advertise (RemotePeripheral), on the UI thread as Android delivers scan results.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Bluetooth.LE;
using Android.Content;
using Android.OS;
using Java.Util;

namespace Android.Bluetooth
{
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        public const string ExtraState = "android.bluetooth.adapter.extra.STATE";
        public const string ExtraPreviousState = "android.bluetooth.adapter.extra.PREVIOUS_STATE";

        const int ScanIntervalMillis = 250;
        /// <summary>
        /// Every scan result in this stub reports this fixed signal strength; Android reports the
        /// strength measured for each result.
        /// </summary>
        const int Rssi = -60;

        static readonly BluetoothAdapter defaultAdapter = new BluetoothAdapter();

        public interface ILeScanCallback : Android.Runtime.IJavaObject
        {
            void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
        }

        sealed class Scan
        {
            public object Owner;
            public IList<UUID> ServiceUuids;
            public Action<BluetoothDevice, byte[]> Deliver;
        }

        readonly object gate = new object();
        readonly Dictionary<string, BluetoothDevice> devices = new Dictionary<string, BluetoothDevice>();
        readonly List<Scan> scans = new List<Scan>();
        readonly Handler mainHandler = new Handler(Looper.MainLooper);
        readonly BluetoothLeScanner leScanner;
        Timer scanTimer;
        State state = State.On;

        BluetoothAdapter()
        {
            leScanner = new BluetoothLeScanner(this);
        }

        public static BluetoothAdapter DefaultAdapter
        {
            get { return defaultAdapter; }
        }

        public State State
        {
            get { lock (gate) { return state; } }
        }

        public bool IsEnabled
        {
            get { return State == State.On; }
        }

        public BluetoothLeScanner BluetoothLeScanner
        {
            get { return IsEnabled ? leScanner : null; }
        }

        public ICollection<BluetoothDevice> BondedDevices
        {
            get
            {
                lock (gate)
                {
                    return devices.Values.Where(d => d.BondState == Bond.Bonded).ToList();
                }
            }
        }

        public static bool CheckBluetoothAddress(string address)
        {
            return address != null && Regex.IsMatch(address, "^[0-9A-F]{2}(:[0-9A-F]{2}){5}$");
        }

        /// <summary>The one device object for an address.</summary>
        public BluetoothDevice GetRemoteDevice(string address)
        {
            if (!CheckBluetoothAddress(address))
            {
                throw new Java.Lang.IllegalArgumentException(address + " is not a valid Bluetooth address");
            }
            // This stub keeps one object per address and returns it on every call; Android builds
            // a new device object on each call, and those objects compare equal by address.
            lock (gate)
            {
                BluetoothDevice device;
                if (!devices.TryGetValue(address, out device))
                {
                    devices[address] = device = new BluetoothDevice(address);
                }
                return device;
            }
        }

        public bool Enable()
        {
            ChangeState(State.On);
            return true;
        }

        public bool Disable()
        {
            ChangeState(State.Off);
            return true;
        }

        public bool StartLeScan(ILeScanCallback callback)
        {
            return StartLeScan(null, callback);
        }

        public bool StartLeScan(UUID[] serviceUuids, ILeScanCallback callback)
        {
            return StartScan(callback, serviceUuids, (device, record) => callback.OnLeScan(device, Rssi, record));
        }

        public void StopLeScan(ILeScanCallback callback)
        {
            StopScan(callback);
        }

        /// <summary>
        /// The state jumps straight to On or Off here, with one broadcast sent before the call
        /// returns; Android first passes through TurningOn or TurningOff and broadcasts each step.
        /// </summary>
        void ChangeState(State newState)
        {
            State previous;
            lock (gate)
            {
                previous = state;
                if (previous == newState)
                {
                    return;
                }
                state = newState;
                if (newState != State.On)
                {
                    scans.Clear();
                }
            }
            if (newState == State.Off)
            {
                RemotePeripheral.DropAllLinks();
            }
            var intent = new Intent(ActionStateChanged);
            intent.PutExtra(ExtraState, (int)newState);
            intent.PutExtra(ExtraPreviousState, (int)previous);
            Android.App.Application.Context.SendBroadcast(intent);
        }

        internal bool StartScan(object owner, IList<UUID> serviceUuids, Action<BluetoothDevice, byte[]> deliver)
        {
            lock (gate)
            {
                if (state != State.On)
                {
                    return false;
                }
                scans.RemoveAll(s => s.Owner == owner);
                scans.Add(new Scan { Owner = owner, ServiceUuids = serviceUuids, Deliver = deliver });
                if (scanTimer == null)
                {
                    scanTimer = new Timer(_ => Sweep(), null, 0, ScanIntervalMillis);
                }
            }
            return true;
        }

        internal void StopScan(object owner)
        {
            lock (gate)
            {
                scans.RemoveAll(s => s.Owner == owner);
                if (scans.Count == 0 && scanTimer != null)
                {
                    scanTimer.Dispose();
                    scanTimer = null;
                }
            }
        }

        void Sweep()
        {
            List<Scan> current;
            lock (gate)
            {
                current = scans.ToList();
            }
            if (current.Count == 0)
            {
                return;
            }
            foreach (var peripheral in RemotePeripheral.Advertising())
            {
                var record = peripheral.AdvertisingData;
                if (record == null)
                {
                    continue;
                }
                var device = GetRemoteDevice(peripheral.Address);
                device.Name = peripheral.Name;
                foreach (var scan in current)
                {
                    if (Matches(scan, record))
                    {
                        var deliver = scan.Deliver;
                        var owner = scan.Owner;
                        mainHandler.Post(() =>
                        {
                            bool stillScanning;
                            lock (gate)
                            {
                                stillScanning = scans.Any(s => s.Owner == owner);
                            }
                            if (stillScanning)
                            {
                                deliver(device, record);
                            }
                        });
                    }
                }
            }
        }

        static bool Matches(Scan scan, byte[] record)
        {
            if (scan.ServiceUuids == null || scan.ServiceUuids.Count == 0)
            {
                return true;
            }
            var advertised = LE.ScanRecord.ParseFrom(record).ServiceUuids;
            return advertised != null && scan.ServiceUuids.Any(u => advertised.Any(p => p.Uuid.Equals(u)));
        }
    }
}
