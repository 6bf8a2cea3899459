/*
 * Forwards Android GATT server callbacks to one TimeServer. Connection changes go to
 * TimeServer.OnConnectionStateChange, a service-added notice marks the server Started and raises
 * the started event, and reads of the time characteristic are answered with the current time.
 * Exceptions in the service-added and read handlers are swallowed, so they do not propagate out of
 * the callback.
 */
using System;
using Android.Bluetooth;
using Java.Util;
using Telvimex.BLELib.Gatt.Droid;

namespace Telvimex.BLELib.Gatt
{
    public class TimeServerGattCallback : BluetoothGattServerCallback
    {
        private readonly TimeServer _bcHelper;

        public TimeServerGattCallback (TimeServer bcTsHelper)
        {
            _bcHelper = bcTsHelper;
        }

		public override void OnConnectionStateChange (BluetoothDevice device, [Android.Runtime.GeneratedEnum]ProfileState status, [Android.Runtime.GeneratedEnum]ProfileState newState)
		{
            base.OnConnectionStateChange(device, status, newState);
			_bcHelper.OnConnectionStateChange (device, newState);
        }

		private static string GetConnectionStateString(ProfileState state)
		{
			switch (state) {
			case ProfileState.Connected:
				return "Connected";
			case ProfileState.Connecting:
				return "Connecting";
			case ProfileState.Disconnected:
				return "disconnected";
                    default:
				return state.ToString() ?? "";
			}
		}

		public override void OnServiceAdded ([Android.Runtime.GeneratedEnum]GattStatus status, BluetoothGattService service)
		{
			try {
				// The status is not checked, so every service-added callback, whether it succeeded
				// or failed, marks the server Started.
				_bcHelper.SetCurrentState (ServiceState.Started);
                _bcHelper.RiseTimeServerStartedEvent();
            } catch (Exception)
			{
            }
        }

        [Obsolete]
        public override void OnServiceAdded([Android.Runtime.GeneratedEnum]ProfileState status, BluetoothGattService service)
        {
			try {
				// This older overload, which takes a ProfileState status, behaves the same as the
				// GattStatus one.
				_bcHelper.SetCurrentState (ServiceState.Started);
                _bcHelper.RiseTimeServerStartedEvent();
            } catch (Exception)
			{
            }
        }

        public override void OnCharacteristicReadRequest(BluetoothDevice device, int requestId, int offset, BluetoothGattCharacteristic characteristic)
        {
			try {
                base.OnCharacteristicReadRequest(device, requestId, offset, characteristic);
				// Reads of any other characteristic get no response from this callback.
				if (characteristic.Uuid.Equals (UUID.FromString ("00002A2B-0000-1000-8000-00805f9b34fb"))) {
                    _bcHelper.SendCurrentTimeResponse(device, offset, requestId);                    
                }
            } catch (Exception)
			{
            }
        }
    }
}
