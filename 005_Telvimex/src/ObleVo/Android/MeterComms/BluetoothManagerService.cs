/*
 * Runs as a foreground Android service that owns a CommsManager and relays between it and the rest
 * of the app through broadcast intents. OnCreate foregrounds the service on Android O and later.
 * InitializeService then builds the CommsManager and, only when Bluetooth permissions and an
 * adapter are present, registers a receiver for the four BT_SERVICE command actions and subscribes
 * to the manager's four events. Each command broadcast becomes a CommsManager call, and each
 * manager event is sent back out as a BT_SERVICE broadcast carrying the device identifier.
 * OnDestroy unregisters the receiver, uninitialises the manager and clears the static running
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.Content;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Android.JavaHelpers;
using Telvimex.AccuChekConnect.Core;
using Telvimex.ObleVo.Localization.App;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Profile.Core;
using Telvimex.BLELib.Shared;
using Telvimex.Logging;

namespace Telvimex.ObleVo.Android.MeterComms
{
    [Service]
    public class BluetoothManagerService : global::Android.App.Service
    {
        /// <summary>
        /// Static flag for the whole process, set true at the end of OnCreate and false in
        /// OnDestroy; since OnBind returns null, this flag rather than a binding is how other code
        /// can tell whether an instance is alive.
        /// </summary>
        public static bool isServiceRunning;

        /// <summary>
        /// Assigned in InitializeService before the Bluetooth check, so it exists on both the
        /// allowed path and the StopSelf path.
        /// </summary>
        private CommsManager _commsManager;
        private IGattDeviceManager _deviceManager;
        /// <summary>
        /// Stays null when Bluetooth is not allowed or has no adapter, because
        /// SetUpBroadcastReceiver is skipped; OnDestroy checks that null to decide whether to
        /// unregister.
        /// </summary>
        private BroadcastReceiver _broadcastReceiver;

        /// <summary>
        /// Notification id passed to StartForeground here and reused by MeterConversionService,
        /// which builds its notification with the same helper.
        /// </summary>
        public const int SERVICE_RUNNING_NOTIFICATION_ID = 10000;

        /// <summary>
        /// Binding yields no interface; clients reach this service only through broadcasts.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            Logger.Log<BluetoothManagerService>("onBind");
            return null;
        }

        public override void OnCreate()
        {
            Logger.Log<BluetoothManagerService>("onCreate");

            //create foreground service notification channel
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // NotificationChannel and the channel-id Notification.Builder used by the helper
                // exist only from API 26, hence the guard; on older versions the service runs
                // without being promoted to foreground.
                var notification = BuildForegoundSerivceNotification(this);
                StartForeground(SERVICE_RUNNING_NOTIFICATION_ID, notification);
            }

            Logger.Log<BluetoothManagerService>(" -  Foregrounding the Bluetooth Manager Servive");

            InitializeService();

            // Set even when InitializeService called StopSelf; the OnDestroy that follows the stop
            // clears it again.
            isServiceRunning = true;
        }

        /// <summary>
        /// Registers the low-importance "MeterSync" channel and returns an ongoing notification on
        /// it. Callers must be on API 26 or later, and both callers check SdkInt first. It is
        /// internal static so MeterConversionService can reuse it.
        /// </summary>
        internal static global::Android.App.Notification BuildForegoundSerivceNotification(Context context)
        {
            string notifID = "MeterSync";
            string notifName = AppResources.MeterServiceChannelName;

            // Low importance keeps the persistent notification silent, private visibility hides
            // its content on a secure lock screen, and the launcher badge is turned off.
            var notificationChan = new NotificationChannel(notifID, notifName, NotificationImportance.Low);
            notificationChan.LightColor = (int)Color.Blue;
            notificationChan.LockscreenVisibility = NotificationVisibility.Private;
            notificationChan.SetShowBadge (show: false);

#pragma warning disable CC0022 // Should dispose object - the notification manager is a system service and needn't be disposed
            var notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
#pragma warning restore CC0022 
            // Creating a channel whose id already exists adds no duplicate, so both services may
            // call this on every start.
            notificationManager.CreateNotificationChannel(notificationChan);

            // SetOngoing(true) keeps the notification from being swiped away while the service is
            // in the foreground.
            return new global::Android.App.Notification.Builder(context, notifID)
                .SetContentTitle(AppResources.MeterServiceNotificationTitle)
                .SetContentText(AppResources.MeterServiceNotificationText)
                .SetSmallIcon(Resource.Drawable.ic_notification_blood_drop)
                .SetOngoing(true)
                .SetStyle(new global::Android.App.Notification.BigTextStyle())
                .Build();
        }


        /// <summary>
        /// Initialises the BLE library, takes the shared GATT device manager from the
        /// ConfigurationManager singleton and wraps it in a new CommsManager. The rest depends on
        /// BluetoothStatus: without permission or an adapter the service stops itself and registers
        /// nothing.
        /// </summary>
        protected internal virtual void InitializeService()
        {
            BLELibrary.InitLibrary();

            _deviceManager = ConfigurationManager.Instance.GattDeviceManager;
            _commsManager = new CommsManager(_deviceManager);

            // BluetoothStatus reads permissions and adapter state live from system services, so
            // this check reflects only the moment of creation.
            var btStatus = new BluetoothStatus(new ApplicationContext(this));

            if (btStatus.IsBluetoothAllowed && btStatus.IsBluetoothAdapterSupported)
            {
                Logger.Log<BluetoothManagerService>("Bluetooth allowed, setting up the receiver and comms manager");

                SetUpBroadcastReceiver();

                // The four subscriptions map manager events one to one onto outgoing broadcasts;
                // none is detached here, and the manager is shut down with UnInit in OnDestroy.
                _commsManager.Init();
                _commsManager.ConnectionStateChanged += CommsManager_ConnectionStateChanged;
                _commsManager.DataReceived += CommsManager_DataReceived;
                _commsManager.PairStatusChanged += CommsManager_PairStatusChanged;
                _commsManager.UnPairedDeviceFound += CommsManager_UnPairedDeviceFound;

                Logger.Log<BluetoothManagerService>("Done initializing");
            }
            else
            {
                Logger.Log<BluetoothManagerService>("Bluetooth not allowed, shutting down the service");
                StopSelf();
            }
        }

        /// <summary>
        /// Rebroadcasts a discovered but unpaired device as BT_SERVICE_DEVICE_FOUND, carrying its
        /// identifier, its name and its scan record serialised as JSON.
        /// </summary>
        private void CommsManager_UnPairedDeviceFound(string deviceIdentifier, DiscoveredDeviceArgs e)
        {
            Logger.Log<BluetoothManagerService>("Unpaired device found: " + deviceIdentifier);

            var intent = new Intent("BT_SERVICE_DEVICE_FOUND");
            intent.PutExtra("BT_EXTRA_DEVICE_IDENTIFIER", deviceIdentifier);
            intent.PutExtraAsJson("BT_EXTRA_SCAN_RECORD", e.Record, false);
            intent.PutExtra("BT_EXTRA_DEVICE_NAME", e.DeviceName);

            this.SendBroadcast(intent);
        }

        /// <summary>
        /// Pair status and device type are sent as enum names via ToString, so receivers have to
        /// parse them back by name.
        /// </summary>
        void CommsManager_PairStatusChanged(string deviceIdentifier, PairStatusArgs e)
        {
            Logger.Log<BluetoothManagerService>("Pair status changed: " + e.Status.ToString());

            var intent = new Intent("BT_SERVICE_PAIR_STATUS_CHANGED");
            intent.PutExtra("BT_EXTRA_DEVICE_IDENTIFIER", deviceIdentifier);
            intent.PutExtra("BT_EXTRA_PAIR_STATUS", e.Status.ToString());
            intent.PutExtra("BT_EXTRA_DEVICE_TYPE", e.DeviceType.ToString());

            this.SendBroadcast(intent);
        }

        /// <summary>
        /// Follows the pair-status pattern: the identifier plus the connection state and device
        /// type as enum name strings.
        /// </summary>
        void CommsManager_ConnectionStateChanged(string deviceIdentifier, ConnectionStateArgs e)
        {
            Logger.Log<BluetoothManagerService>("Connection state changed: " + e.State.ToString());

            var intent = new Intent("BT_SERVICE_CONNECTION_STATE_CHANGED");
            intent.PutExtra("BT_EXTRA_DEVICE_IDENTIFIER", deviceIdentifier);
            intent.PutExtra("BT_EXTRA_CONNECTION_STATE", e.State.ToString());
            intent.PutExtra("BT_EXTRA_DEVICE_TYPE", e.DeviceType.ToString());

            this.SendBroadcast(intent);
        }

        /// <summary>
        /// The response list is copied with ToList and sent through the GZip JSON variant, the only
        /// outgoing extra here that uses it.
        /// </summary>
        void CommsManager_DataReceived(string deviceIdentifier, ResponseDataArgs e)
        {
            Logger.Log<BluetoothManagerService>("DataReceived");
            var intent = new Intent("BT_SERVICE_DATA_RECEIVED");
            intent.PutExtra("BT_EXTRA_DEVICE_IDENTIFIER", deviceIdentifier);
            intent.PutExtraAsJsonGZip("BT_EXTRA_RECEIVED_DATA", e.ResponseList.ToList(), true);

            this.SendBroadcast(intent);
        }

        /// <summary>
        /// The action names here must match the cases in OnBroadcastReceived: an action missing
        /// from the filter is never delivered, and one missing from the switch is only logged.
        /// </summary>
        private void SetUpBroadcastReceiver()
        {
            _broadcastReceiver = BroadcastReceiverImpl.New(OnBroadcastReceived);

            var intentFilter = new IntentFilter();
            intentFilter.AddAction("BT_SERVICE_SWITCH_MODE");
            intentFilter.AddAction("BT_SERVICE_DISCONNECT");
            intentFilter.AddAction("BT_SERVICE_PAIR_DEVICE");
            intentFilter.AddAction("BT_SERVICE_GET_DATA");

            // ReceiverNotExported limits delivery to broadcasts sent from this app.
            ContextCompat.RegisterReceiver(this, _broadcastReceiver, intentFilter, ContextCompat.ReceiverNotExported);
        }

        /// <summary>
        /// Dispatches on the action string; an unrecognised action falls through the switch after
        /// being logged.
        /// </summary>
        private void OnBroadcastReceived(Context context, Intent intent)
        {
            Logger.Log<BluetoothManagerService>("Broadcast received: " + intent.Action);

            switch (intent.Action)
            {
                case "BT_SERVICE_GET_DATA":
                    HandleGetDataBroadcast(intent);
                    break;
                case "BT_SERVICE_DISCONNECT":
                    HandleDisconnectBroadcast(intent);
                    break;
                case "BT_SERVICE_SWITCH_MODE":
                    HandleSwitchModeBroadcast(intent);
                    break;
                case "BT_SERVICE_PAIR_DEVICE":
                    HandlePairDeviceBroadcast(intent);
                    break;
            }
        }

        /// <summary>
        /// Reads the target device and a JSON list of BleRequest from the intent, normalises
        /// integer arguments, then passes the whole list to CommsManager.GetData in one call.
        /// </summary>
        private void HandleGetDataBroadcast(Intent intent)
        {
            Logger.Log<BluetoothManagerService>("Handle get data broadcast");

            var deviceIdentifier = intent.Extras.GetString("BT_EXTRA_DEVICE_IDENTIFIER");
            var requestList = intent.GetExtraFromJson<List<BleRequest>>("BT_EXTRA_DATA_REQUESTS", true);

            foreach (var request in requestList)
            {
                List<object> args = request.GetArguments();
                // Requests whose argument list is null are skipped.
                if (args == null) continue;
                // Each boxed long in the list GetArguments returned is replaced in place with an
                // int, for example 42L becomes 42; Convert.ToInt32 throws OverflowException for
                // values outside the int range, and arguments of other types are left as they are.
                for (int i = 0; i < args.Count; i++)
                    if (args[i] is long)
                        args[i] = Convert.ToInt32((long)args[i]);
            }

            _commsManager.GetData(requestList, deviceIdentifier);
        }

        /// <summary>
        /// Disconnects the device named by BT_EXTRA_DEVICE_IDENTIFIER.
        /// </summary>
        private void HandleDisconnectBroadcast(Intent intent)
        {
            _commsManager.Disconnect(intent.Extras.GetString("BT_EXTRA_DEVICE_IDENTIFIER"));
        }

        private void HandlePairDeviceBroadcast(Intent intent)
        {
            Logger.Log<BluetoothManagerService>("HandlePairDeviceBroadcast");
            var deviceIdentifier = intent.Extras.GetString("BT_EXTRA_DEVICE_IDENTIFIER");
            // Pairing always uses a new GlucoseMeterPairConfiguration; the intent supplies only
            // the device identifier.
            _commsManager.PairDevice(deviceIdentifier, new GlucoseMeterPairConfiguration());
        }

        private void HandleSwitchModeBroadcast(Intent Intent)
        {
            // The sender passes the mode as a string, which EnumUtil.Parse turns back into a
            // ManagerMode.
            var managerMode = EnumUtil.Parse<ManagerMode>(Intent.Extras.GetString("BT_EXTRA_SWITCH_TO_MODE"));
            Logger.Log<BluetoothManagerService>("Switching mode to => " + managerMode.ToString());
            _commsManager.SwitchMode(managerMode);
        }

        /// <summary>
        /// Teardown order: the receiver goes first, so no command broadcast can reach a manager
        /// that is shutting down; then UnInit, the running flag, and finally removal of the
        /// foreground notification.
        /// </summary>
        public override void OnDestroy()
        {
            Logger.Log<BluetoothManagerService>("OnDestroy");
            base.OnDestroy();

            if (_broadcastReceiver != null)
            {
                // Skipped when InitializeService took the StopSelf path and never registered a
                // receiver; clearing the field prevents a second unregister.
                UnregisterReceiver(_broadcastReceiver);
                _broadcastReceiver = null;
            }
            _commsManager.UnInit();
            isServiceRunning = false;

            //stop foreground and remove notification
            StopForeground(true);
        }
    }
}
