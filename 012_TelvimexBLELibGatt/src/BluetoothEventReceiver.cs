/*
 * Turns Android Bluetooth broadcasts into calls on the attached manager. Adapter power changes
 * become a state-changed event carrying powered on or powered off. Bond changes are passed on with
 * the device and both bond states.
 */
using System;
using Android.Content;
using Android.Bluetooth;

namespace Telvimex.BLELib.Gatt
{
    public class BluetoothEventReceiver : BroadcastReceiver
    {
		public DeviceManager manager
		{
			get;
			set;
		}
        public override void OnReceive(Context context, Intent intent)
        {
			// Broadcasts that arrive before a manager is assigned are dropped, not queued.
			if (manager == null)
				return;
           
            if (intent.Action == BluetoothAdapter.ActionStateChanged)
            {
				var args = new DeviceManagerStateChangedEventArgs();
				// -1 is the fallback when the extra is missing; it matches neither On nor Off, so
				// intermediate adapter states raise nothing.
				State state = (State)intent.GetIntExtra(BluetoothAdapter.ExtraState, -1);
				if (state == State.On)
				{
					args.State = DeviceManagerState.DeviceManagerStatePoweredOn;
					manager.riseDeviceManagerStateChanged(args);
				}
				else if (state == State.Off)
				{
					args.State = DeviceManagerState.DeviceManagerStatePoweredOff;
					manager.riseDeviceManagerStateChanged(args);
				}
            }
            else if (intent.Action == BluetoothDevice.ActionBondStateChanged)
            {
                BluetoothDevice device = intent.GetParcelableExtra(BluetoothDevice.ExtraDevice) as BluetoothDevice;
                // Both bond states fall back to -1 when their extra is missing and are passed on
                // unconverted.
                Bond newState = (Bond)intent.GetIntExtra(BluetoothDevice.ExtraBondState, -1);
                Bond prevState = (Bond)intent.GetIntExtra(BluetoothDevice.ExtraPreviousBondState, -1);
                manager.HandleBondStateChange(device, newState, prevState);
            }
        }
    }
}
