/*
 * Pairs a native GATT descriptor with the characteristic wrapper it belongs to and exposes its
 * UUID as a Guid. Device builds one for each descriptor callback, and the characteristic can be
 * null there.
 */
using System;
using Android.Bluetooth;

namespace Telvimex.BLELib.Gatt
{
	public class Descriptor : IGattDescriptor
	{
		protected BluetoothGattDescriptor nativeDescriptor;

		public BluetoothGattDescriptor NativeDescriptor
		{
			get
			{
				return nativeDescriptor;
			}
		}

		public Guid ID
		{
			get
			{
				return Guid.ParseExact(nativeDescriptor.Uuid.ToString(), "d");
			}
		}

		public Descriptor(BluetoothGattDescriptor nativeDescriptor, IGattCharacteristic characteristic)
		{
			this.nativeDescriptor = nativeDescriptor;
			this.Characteristic = characteristic;
		}


		public IGattCharacteristic Characteristic { get; protected set; }
	}
}
