/*
 * Carries a descriptor wrapper and its native GATT status from descriptor callbacks.
 */
using System;
using Android.Bluetooth;

namespace Telvimex.BLELib.Gatt
{
	public class DescriptorEventArgs : EventArgs
	{

		public Descriptor Descriptor { get; set; }
		public GattStatus ErrorCode { get; set; }
	}
}
