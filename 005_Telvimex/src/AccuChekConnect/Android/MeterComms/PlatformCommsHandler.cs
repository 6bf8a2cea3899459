/*
 * Connects the meter-communication interface to a Bluetooth service using Android broadcasts that
 * stay inside this app. Outgoing calls (mode switch, pair, disconnect, data request) each build an
 * intent limited to this app's package and send it. SwitchMode, PairDevice and GetData return true
 * once the broadcast is sent, before the service has acted on it. Results come back on four
 * broadcast actions, which the constructor registers. OnReceive routes each action to a handler
 * that reads the intent extras and raises the matching event, with the device identifier as the
 * sender. Registration happens in the constructor, so events can arrive as soon as the object
 * exists, before Init is called.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using AndroidX.Core.Content;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Profile.Core;
using static Telvimex.BLELib.Profile.Core.CommsManager;
using Telvimex.Logging;
using ScanRecord = Telvimex.BLELib.Gatt.ScanRecord;

namespace Telvimex.AccuChekConnect.Android.MeterComms
{
    public class PlatformCommsHandler : BroadcastReceiver, IPlatformCommsHandler
    {
        /// <summary>
        /// Holds the context taken from ApplicationContext for the whole life of the handler;
        /// receiver registration and every outgoing broadcast go through it.
        /// </summary>
        private readonly Context _context;
        public TargetRangeSyncStatus TargetRangeSuccess { get; set; }
        public event CommsHandler<ConnectionStateArgs> ConnectionStateChanged;
        public event CommsHandler<ResponseDataArgs> DataReceived;
        public event CommsHandler<PairStatusArgs> PairStatusChanged;
        public event CommsHandler<DiscoveredDeviceArgs> UnPairedDeviceFound;

        /// <summary>
        /// Starts as ConnectOnly and afterwards holds the mode last passed to SwitchMode, whether
        /// or not the service confirmed it.
        /// </summary>
        private ManagerMode _currentMode = ManagerMode.ConnectOnly;

        public PlatformCommsHandler(ApplicationContext context)
        {
            _context = context.AppContext;
            var filter = new IntentFilter();
            filter.AddAction("BT_SERVICE_DEVICE_FOUND");
            filter.AddAction("BT_SERVICE_PAIR_STATUS_CHANGED");
            filter.AddAction("BT_SERVICE_CONNECTION_STATE_CHANGED");
            filter.AddAction("BT_SERVICE_DATA_RECEIVED");
            // ReceiverNotExported limits delivery to broadcasts from this app, so the service must
            // send its results from inside the same app.
            ContextCompat.RegisterReceiver(_context, this, filter, ContextCompat.ReceiverNotExported);
        }

        public void Init()
        {
        }

        public void UnInit()
        {
        }

        public ManagerMode GetMode()
        {
            return _currentMode;
        }

        /// <summary>
        /// Android calls this on the main thread by default, so every event below is raised there,
        /// synchronously. Actions not named in the switch are ignored.
        /// </summary>
        public override void OnReceive(Context context, Intent intent)
        {
            Logger.Log<PlatformCommsHandler>("OnReceive broadcast => " + intent.Action);

            switch (intent.Action)
            {
                case "BT_SERVICE_DEVICE_FOUND":
                    HandleUnPairedDeviceFoundIntent(intent);
                    break;

                case "BT_SERVICE_DATA_RECEIVED":
                    HandleDataReceived(intent);
                    break;

                case "BT_SERVICE_PAIR_STATUS_CHANGED":
                    HandlePairStatusChangedIntent(intent);
                    break;

                case "BT_SERVICE_CONNECTION_STATE_CHANGED":
                    HandleConnectionStateChanged(intent);
                    break;
            }
        }

        /// <summary>
        /// The mode travels as its enum name (e.g. "ConnectOnly"), so the receiving side must parse
        /// names, not numbers.
        /// </summary>
        public bool SwitchMode(ManagerMode mode)
        {
            Logger.Log<PlatformCommsHandler>("SwitchMode => " + mode.ToString());

            var intent = new Intent("BT_SERVICE_SWITCH_MODE");
            intent.PutExtra("BT_EXTRA_SWITCH_TO_MODE", mode.ToString());
            // SetPackage delivers the intent only to receivers in this app's package, matching the
            // non-exported receiver used for the replies.
            intent.SetPackage(_context.PackageName);
            _context.SendBroadcast(intent);

            // Updated right after sending, so GetMode reports the requested mode even if no
            // service handled the broadcast.
            _currentMode = mode;

            return true;
        }

        /// <summary>
        /// Sends only the device identifier, and the outcome arrives later through
        /// PairStatusChanged. The true return value only means the broadcast was sent.
        /// </summary>
        public bool PairDevice(string deviceIdentifier, PairConfiguration pairConfiguration)
        {
            Logger.Log<PlatformCommsHandler>("PairDevice => " + deviceIdentifier);

            var intent = new Intent("BT_SERVICE_PAIR_DEVICE");
            intent.PutExtra("BT_EXTRA_DEVICE_IDENTIFIER", deviceIdentifier);
            intent.SetPackage(_context.PackageName);
            _context.SendBroadcast(intent);
            return true;
        }

        public void Disconnect(string deviceIdentifier)
        {
            Logger.Log<PlatformCommsHandler>("Disconnect => " + deviceIdentifier);
            var intent = new Intent("BT_SERVICE_DISCONNECT");
            intent.PutExtra("BT_EXTRA_DEVICE_IDENTIFIER", deviceIdentifier);
            intent.SetPackage(_context.PackageName);
            _context.SendBroadcast(intent);
        }

        /// <summary>
        /// The request list is serialized to JSON in an extra. Replies come back separately through
        /// HandleDataReceived and the DataReceived event.
        /// </summary>
        public bool GetData(System.Collections.Generic.List<BleRequest> requests, string deviceIdentifier)
        {
            Logger.Log<PlatformCommsHandler>("GetData => " + deviceIdentifier);

            var intent = new Intent("BT_SERVICE_GET_DATA");

            intent.PutExtra("BT_EXTRA_DEVICE_IDENTIFIER", deviceIdentifier);
            intent.PutExtraAsJson("BT_EXTRA_DATA_REQUESTS", requests, true);
            intent.SetPackage(_context.PackageName);

            _context.SendBroadcast(intent);

            return true;
        }

        /// <summary>
        /// Copying the event to a local first means a subscriber leaving between the null check and
        /// the call cannot cause a null invoke. The other handlers below follow the same pattern.
        /// </summary>
        private void HandleUnPairedDeviceFoundIntent(Intent intent)
        {
            var deviceIdentifier = intent.Extras.GetString("BT_EXTRA_DEVICE_IDENTIFIER");
            // The scan record arrives as JSON and is rebuilt into the BLE library's ScanRecord
            // type, the one aliased in the usings.
            var scanRecord = intent.GetExtraFromJson<ScanRecord>("BT_EXTRA_SCAN_RECORD", false);
            var deviceName = intent.GetStringExtra("BT_EXTRA_DEVICE_NAME");

            var handler = UnPairedDeviceFound;
            handler?.Invoke(deviceIdentifier, new DiscoveredDeviceArgs
            {
                DeviceIdentifier = deviceIdentifier,
                Record = scanRecord,
                DeviceName = deviceName
            });
        }

        private void HandleDataReceived(Intent intent)
        {
            var deviceIdentifier = intent.Extras.GetString("BT_EXTRA_DEVICE_IDENTIFIER");
            // The response list arrives as GZip-compressed JSON. The outgoing requests in GetData
            // are plain JSON.
            var receivedData = intent.GetExtraFromJsonGZip<List<BleResponse>>("BT_EXTRA_RECEIVED_DATA", true);

            var handler = DataReceived;
            // This args object carries no identifier of its own, so subscribers get the device
            // only from the sender argument.
            handler?.Invoke(deviceIdentifier, new ResponseDataArgs
            {
                ResponseList = receivedData
            });
        }

        private void HandlePairStatusChangedIntent(Intent intent)
        {
            var deviceIdentifier = intent.Extras.GetString("BT_EXTRA_DEVICE_IDENTIFIER");
            // Status and device type arrive as strings and are turned back into enums, mirroring
            // how SwitchMode sends its mode by name.
            var status = EnumUtil.Parse<PairStatus>(intent.Extras.GetString("BT_EXTRA_PAIR_STATUS"));
            var deviceType = EnumUtil.Parse<DeviceType>(intent.Extras.GetString("BT_EXTRA_DEVICE_TYPE"));
            var handler = PairStatusChanged;
            handler?.Invoke(deviceIdentifier, new PairStatusArgs
            {
                DeviceIdentifier = deviceIdentifier,
                Status = status,
                DeviceType = deviceType
            });
        }

        private void HandleConnectionStateChanged(Intent intent)
        {
            var deviceIdentifier = intent.Extras.GetString("BT_EXTRA_DEVICE_IDENTIFIER");
            var state = EnumUtil.Parse<DeviceState>(intent.Extras.GetString("BT_EXTRA_CONNECTION_STATE"));
            var deviceType = EnumUtil.Parse<DeviceType>(intent.Extras.GetString("BT_EXTRA_DEVICE_TYPE"));

            Logger.Log<PlatformCommsHandler>("ConnectionStateChanged => " + deviceIdentifier + " = " + state);

            var handler = ConnectionStateChanged;
            handler?.Invoke(deviceIdentifier, new ConnectionStateArgs
            {
                DeviceIdentifier = deviceIdentifier,
                State = state,
                DeviceType = deviceType,
            });
        }
    }
}
