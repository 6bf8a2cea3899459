/*
 * Reports whether Bluetooth is ready for the app: whether its runtime permissions are granted,
 * whether the device has an adapter, whether that adapter is anything but off, and whether any
 * devices are bonded. Every property queries system services afresh on each read, so no result is
 * cached.
 */
using System.Linq;
using Android;
using Android.Bluetooth;
using Android.Content;
using Telvimex.AccuChekConnect.Core.MeterComms;

namespace Telvimex.ObleVo.Android.MeterComms
{
    public class BluetoothStatus : IBluetoothStatus
    {
        private readonly Context _context;

        /// <summary>
        /// All three permissions must be granted, and the set depends on the OS level. Below
        /// Android 12 (API 31) they are Bluetooth, BluetoothAdmin and fine location; from 12 on,
        /// BluetoothScan and BluetoothConnect replace the first two, and fine location is still
        /// required.
        /// </summary>
        public bool IsBluetoothAllowed
        {
            get
            {
                var packageManager = _context.PackageManager;
                if (global::Android.OS.Build.VERSION.SdkInt < global::Android.OS.BuildVersionCodes.S)
                {
                    var bluetoothGranted = packageManager.CheckPermission(Manifest.Permission.Bluetooth, _context.PackageName) == global::Android.Content.PM.Permission.Granted;
                    var bluetoothAdminGranted = packageManager.CheckPermission(Manifest.Permission.BluetoothAdmin, _context.PackageName) == global::Android.Content.PM.Permission.Granted;
                    var fineLocationGranted = packageManager.CheckPermission(Manifest.Permission.AccessFineLocation, _context.PackageName) == global::Android.Content.PM.Permission.Granted;

                    return bluetoothGranted && bluetoothAdminGranted && fineLocationGranted;
                }
                else
                {
                    var bluetoothScanGranted = packageManager.CheckPermission(Manifest.Permission.BluetoothScan, _context.PackageName) == global::Android.Content.PM.Permission.Granted;
                    var bluetoothConnectGranted = packageManager.CheckPermission(Manifest.Permission.BluetoothConnect, _context.PackageName) == global::Android.Content.PM.Permission.Granted;
                    var fineLocationGranted = packageManager.CheckPermission(Manifest.Permission.AccessFineLocation, _context.PackageName) == global::Android.Content.PM.Permission.Granted;

                    return bluetoothConnectGranted && bluetoothScanGranted && fineLocationGranted;
                }
            }
        }

        /// <summary>
        /// A device without Bluetooth yields a null adapter, and therefore a null AdapterState.
        /// </summary>
        public bool IsBluetoothAdapterSupported => AdapterState != null;

        /// <summary>
        /// True for TurningOn and TurningOff as well as On; only Off or a missing adapter give
        /// false.
        /// </summary>
        public bool IsBluetoothEnabled => AdapterState != null && AdapterState != State.Off;

        public bool HasPairings
        {
            get
            {
                var adapter = GetAdapter();
                // Null propagation covers a missing adapter as well as a null bonded set; an empty
                // set also gives false.
                var bondedDevices = adapter?.BondedDevices;
                return bondedDevices != null && bondedDevices.Any();
            }
        }

        private State? AdapterState
        {
            get
            {
                var adapter = GetAdapter();
                if (adapter == null)
                {
                    return null;
                }
                return adapter.State;
            }
        }

        public BluetoothStatus(ApplicationContext context)
        {
            _context = context.AppContext;
        }

        private BluetoothAdapter GetAdapter()
        {
            BluetoothManager manager = (BluetoothManager)_context.GetSystemService(Context.BluetoothService);
            return manager.Adapter;
        }
    }
}
