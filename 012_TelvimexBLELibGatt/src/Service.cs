/*
 * Wraps a native GATT service and lazily builds Characteristic wrappers linked to this service and
 * its owning Device. Device creates a new Service for each native service on every discovery
 * result, then looks characteristics up here by UUID string to route callbacks.
 * DiscoverCharacteristics makes no GATT request; it raises CharacteristicsDiscovered immediately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;

namespace Telvimex.BLELib.Gatt
{
	public class Service : IGattService
	{
		protected BluetoothGattService _nativeService;
		protected IList<IGattCharacteristic> characteristics;

		public event EventHandler CharacteristicsDiscovered = delegate { }; 
		public Guid ID
		{
			get
			{
				return Guid.ParseExact(_nativeService.Uuid.ToString(), "d");
			}
		}


		public bool IsPrimary
		{
			get
			{
				return _nativeService.Type == GattServiceType.Primary;
			}
		}

		/// <summary>
		/// Matches when CompareTo returns 0, so the string must match the native UUID text, such as
		/// the lowercase hyphenated form Device passes. Returns the first match or null.
		/// </summary>
		public Characteristic GetCharacteristic(string uuid)
		{
			Characteristic retVal = null;
			foreach(Characteristic characteristic in Characteristics)
			{
				if (characteristic.Uuid.CompareTo(uuid) == 0)
				{
					retVal = characteristic;
					break;
				}
			}
			return retVal;
		}

		public IGattCharacteristic GetCharacteristic(Guid uuid)
		{
			IGattCharacteristic retVal = null;
			if (Characteristics != null)
			{
				retVal = Characteristics.FirstOrDefault(temp => temp.ID == uuid);
			}
			return retVal;
		}
		public IList<IGattCharacteristic> Characteristics
		{
			get
			{
				// Cached once built; if the native list is null, this stays null and the build is
				// retried on the next access.
				if (characteristics == null && _nativeService.Characteristics != null)
				{
					characteristics = new List<IGattCharacteristic>();
					foreach (BluetoothGattCharacteristic characteristic in _nativeService.Characteristics)
					{
						characteristics.Add(new Characteristic(characteristic, this, ParentDevice));
					}
				}
              
				return characteristics;
			}
		}

		public void DiscoverCharacteristics()
		{
            
			CharacteristicsDiscovered(this, new EventArgs());
		}
        
		/// <summary>
		/// Resets every characteristic, dropping all external subscribers to their events.
		/// </summary>
		public void ResetEvents()
		{
			if (Characteristics != null)
			{
				foreach (IGattCharacteristic characteristic in Characteristics)
				{
					(characteristic as Characteristic).ResetEvents();
				}
			}
		}


		protected Device ParentDevice { get; set; }

		protected BluetoothGatt nativeGatt
		{
			get
			{
				return ParentDevice.NativeDevice;
			}
		}


		public Service(BluetoothGattService nativeService,
			Device device)
		{
			_nativeService = nativeService;
			ParentDevice = device;
		}
	}
}
