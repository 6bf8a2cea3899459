/*
 * Wraps an Android GATT characteristic so callers can read, write and switch notifications without
 * touching the native GATT object. The connection is fetched from the parent Device on every use,
 * so each operation runs against whatever connection that device holds at that moment. Switching
 * notifications takes two steps: SetNotify writes the client configuration descriptor and
 * subscribes to the device's descriptor-write event, then OnDescriptorWrite settles IsNotifiying
 * and raises NotificationStateChanged. Value updates and write completions are pushed in by Device
 * through riseValueUpdatedEvent and OnCharacteristicsWrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Runtime;
using Telvimex.BLELib.Gatt.Droid;
using static Android.Bluetooth.BluetoothGattDescriptor;

namespace Telvimex.BLELib.Gatt
{
	public class Characteristic : IGattCharacteristic
	{
		private BluetoothGattCharacteristic nativeCharacteristic;
		protected IList<IGattDescriptor> _descriptorList;
		public event EventHandler<CharacteristicEventArgs> ValueUpdated;
		/// <summary>
		/// Formats each byte as two lowercase hex digits followed by ", ", so {0x0A, 0xFF} gives
		/// "0a, ff, " with a trailing separator; an empty array gives an empty string.
		/// </summary>
		public static string ByteArrayToString(byte[] ba)
		{
			if (ba == null)
				return "NULL";
           
			StringBuilder hex = new StringBuilder(ba.Length * 2);
			foreach (byte b in ba)
				hex.AppendFormat("{0:x2}, ", b);
			return hex.ToString();
		}
		public event EventHandler<CharacteristicEventArgs> NotificationStateChanged;
		public event EventHandler<CharacteristicEventArgs> WroteCharacteristicValues;
		public Guid ID
		{
			get
			{
				// The "d" format accepts only the hyphenated 36-character form and throws
				// FormatException for anything else.
				return Guid.ParseExact(nativeCharacteristic.Uuid.ToString(), "d");
			}
		}

		public string Uuid
		{
			get
			{
				return nativeCharacteristic.Uuid.ToString();
			}
		}



		public byte[] Value
		{
			get
			{
				return nativeCharacteristic.GetValue();
			}
		}

		public IGattDescriptor GetDescriptor(Guid uuid)
		{
			IGattDescriptor retVal = null;
			if (Descriptors != null)
			{
				retVal = Descriptors.FirstOrDefault(descriptor => descriptor.ID == uuid);
			}
           
			return retVal;
		}


		public IGattService Service { get; protected set; }
		public IList<IGattDescriptor> Descriptors
		{
			get
			{
				// Built from the native list on first access and then cached, so later changes to
				// the native descriptors are not reflected.
				if (_descriptorList == null)
				{
					_descriptorList = new List<IGattDescriptor>();
					foreach (BluetoothGattDescriptor descroptor in nativeCharacteristic.Descriptors)
					{
						_descriptorList.Add(new Descriptor(descroptor, this));
					}
				}

				return _descriptorList;
			}
		}

		public BluetoothGattCharacteristic NativeCharacteristic
		{
			get
			{
				return nativeCharacteristic;
			}
		}
		/// <summary>
		/// The standard client characteristic configuration descriptor (0x2902), whose value turns
		/// notifications or indications on or off.
		/// </summary>
		public static readonly Guid ClientCharacteristicConfigurationGuid
				= Guid.ParseExact("00002902-0000-1000-8000-00805f9b34fb", "d");
		public CharacteristicProperty Properties { get; protected set; }

		/// <summary>
		/// Indication wins when both are supported. Returns null when the characteristic supports
		/// neither, and SetNotify then takes its failure path.
		/// </summary>
		byte[] GetNotificationBytes(bool notify)
		{
			byte[] value = null;
            
			if (notify)
			{
				if (Properties.CanIndicate)
				{
					value = BluetoothGattDescriptor.EnableIndicationValue.ToArray();
				}
				else if (Properties.CanNotify)
				{
					value = BluetoothGattDescriptor.EnableNotificationValue.ToArray();
				}
			}
			else
			{
				if (Properties.CanIndicate || Properties.CanNotify)
				{
					value = BluetoothGattDescriptor.DisableNotificationValue.ToArray();
				}
			}
			return value;
		}

		/// <summary>
		/// Linear scan that returns the first descriptor whose UUID matches, or null.
		/// </summary>
		BluetoothGattDescriptor GetClientCharConfigDescriptor()
		{
			BluetoothGattDescriptor descriptor = null;
            
			foreach (var tempdesc in nativeCharacteristic.Descriptors)
			{
				var guid = Guid.ParseExact(tempdesc.Uuid.ToString(), "d");
                
				if (ClientCharacteristicConfigurationGuid.Equals(guid))
				{
					descriptor = tempdesc;
					break;
				}
			}
			return descriptor;
		}

		/// <summary>
		/// Requires ParentDevice to be a Device. The outcome is reported later through
		/// NotificationStateChanged, not through a return value.
		/// </summary>
		public void SetNotify(bool notify)
		{
            
			Log.Debug("SetNotify - " + notify.ToString() + ID.ToString());
			var value = GetNotificationBytes(notify);
			bool result = false;
			if (value != null && nativeCharacteristic.Descriptors.Count > 0)
			{
				var desc = GetClientCharConfigDescriptor();
				if (desc != null)
				{
					// Set before the write is attempted; OnDescriptorWrite or the failure path
					// below overwrites it with the real outcome.
					IsNotifiying = true;
					// After the value is staged, the handler is removed and then added again, so
					// repeated calls leave only one subscription from this instance.
					desc.SetValue(value);
					(ParentDevice as Device).WroteDescriptorValue -= OnDescriptorWrite;
					(ParentDevice as Device).WroteDescriptorValue += OnDescriptorWrite;
					if (_gatt != null)
					{
						_gatt.SetCharacteristicNotification(nativeCharacteristic, notify);
						// Trace: the first write fails, so cntretr becomes 1 and the thread blocks
						// 200 ms. The second write fails, so cntretr becomes 2, the thread blocks
						// again and the loop exits. At most two attempts are made.
						int cntretr = 0;
						//retry for 2 times.
						do
						{
							result = _gatt.WriteDescriptor(desc);
							if (result)
							{
								break;
							}
							cntretr++;
							Log.Debug("Retry to write desriptor - after 0 .2s" + ID.ToString());
							Task.Delay(200).Wait();
						} while (cntretr < 2);
                        
                        
					}
				}
				else {
					Log.Debug("Client characteristics descriptor not found for characterisitcs uuid - " + Uuid);
				}
			}
			// Reached when there are no bytes, no descriptors, no configuration descriptor, no
			// connection, or both writes were rejected. Callers still get NotificationStateChanged
			// with ErrorCode -1, raised on a background task.
			if (!result)
			{
               

				(ParentDevice as Device).WroteDescriptorValue -= OnDescriptorWrite;
				var args = new CharacteristicEventArgs();
				args.Characteristic = this;
				args.ErrorCode = -1;
				IsNotifiying = false;
				Task.Factory.StartNew(() =>
				{
					riseNotificationStateChangedEvent(this, args);
				});
            
			}
		}

		/// <summary>
		/// Device raises its descriptor-write event for every descriptor on the connection. This
		/// handler ignores writes to other characteristics or descriptors, and unsubscribes after
		/// the first matching write.
		/// </summary>
		public void OnDescriptorWrite(object sender, DescriptorEventArgs args)
		{
			Log.Debug("OnDescriptorWrite - " + args.Descriptor.Characteristic.ID.ToString());
			if (args != null && args.Descriptor != null
				&& args.Descriptor.NativeDescriptor != null
				&& args.Descriptor.NativeDescriptor.Characteristic.Uuid.ToString().Equals(Uuid))
			{

				if (args.Descriptor.ID.Equals(ClientCharacteristicConfigurationGuid))
				{
					var eventargs = new CharacteristicEventArgs
					{
						Characteristic = this,
						ErrorCode = (int)args.ErrorCode
					};

					(ParentDevice as Device).WroteDescriptorValue -= OnDescriptorWrite;
					// True only when the write succeeded and the written bytes differ from the
					// disable value. A null value is compared as an empty array, which counts as
					// enabled.
					IsNotifiying = (args.ErrorCode == GattStatus.Success)
						&& !BluetoothGattDescriptor.DisableNotificationValue.SequenceEqual(args.Descriptor.NativeDescriptor.GetValue() ?? new byte[0]);
					riseNotificationStateChangedEvent(this, eventargs);
				}

			}
		}

		/// <summary>
		/// Returns whether the native stack accepted the write request. Completion arrives later
		/// through WroteCharacteristicValues. Null data or a characteristic that cannot be written
		/// gives false without any call.
		/// </summary>
		public bool Write(byte[] data)
		{
			bool success = false;
			if (data != null && Properties.CanWrite)
			{
				nativeCharacteristic.SetValue(data);
				success = _gatt.WriteCharacteristic(nativeCharacteristic);
			}
			return success;
		}

		/// <summary>
		/// The value arrives later through ValueUpdated, when Device handles the read callback.
		/// </summary>
		public bool ReadValue()
		{
			bool success = false;
            
			if (Properties.CanRead)
			{
				success = _gatt.ReadCharacteristic(nativeCharacteristic);
			}
          
       
			return success;
		}


		public bool IsNotifiying
		{
			get;
			protected set;
		}
      
		/// <summary>
		/// The handlers assigned here are replaced straight away by ResetEvents at the end of the
		/// constructor.
		/// </summary>
		public Characteristic(BluetoothGattCharacteristic nativeCharacteristic,
			IGattService service, IGattDevice iParentDevice)
		{
          
			ValueUpdated = (object sender, CharacteristicEventArgs e) =>
			{
				Log.Error("Data-Received " + ByteArrayToString(e.Characteristic.Value));
			};
			NotificationStateChanged = (object e, CharacteristicEventArgs u) => { };
			WroteCharacteristicValues = (object e, CharacteristicEventArgs u) => { };
			this.nativeCharacteristic = nativeCharacteristic;
			ParentDevice = iParentDevice;
			Properties = new CharacteristicProperty((CharacteristicPropertyType)this.nativeCharacteristic.Properties);
			this.Service = service;
			ResetEvents();
		}
		/// <summary>
		/// Read through the parent on each access, so it is null after the device closes its GATT
		/// connection.
		/// </summary>
		protected BluetoothGatt _gatt
		{
			get
			{
				return (ParentDevice as Device).NativeDevice;
			}
		}

		protected IGattDevice ParentDevice
		{
			get;
			set;
		}

		protected internal void riseValueUpdatedEvent(object sender, CharacteristicEventArgs args)
		{
			ValueUpdated(sender, args);
		}
		/// <summary>
		/// Any non-success code forces IsNotifiying to false before handlers run.
		/// </summary>
		protected internal void riseNotificationStateChangedEvent(object sender, CharacteristicEventArgs args)
		{
			if (args.ErrorCode != (int)GattStatus.Success)
			{
				IsNotifiying = false;
			}
			NotificationStateChanged(sender, args);
		}
		/// <summary>
		/// The event args carry a new wrapper around the native characteristic rather than this
		/// instance, so that wrapper has none of this instance's subscribers.
		/// </summary>
		public void OnCharacteristicsWrite(BluetoothGattCharacteristic characteristic, GattStatus status)
		{
			var eventargs = new CharacteristicEventArgs();
			eventargs.Characteristic = new Characteristic(characteristic, Service, ParentDevice);
			eventargs.ErrorCode = (int)status;
			WroteCharacteristicValues(this, eventargs);
		}



		public byte[] LastReceivedValues
		{
			get;
			set;
		}
		/// <summary>
		/// Replaces all three events and drops every external subscriber. The default ValueUpdated
		/// handler logs the bytes and stores them in LastReceivedValues. Service.ResetEvents calls
		/// this after each successful discovery.
		/// </summary>
		public void ResetEvents()
		{
			LastReceivedValues = null;
			ValueUpdated = (object sender, CharacteristicEventArgs e) =>
			{
				Log.Error("Data-Received " + ByteArrayToString(e.Characteristic.Value) + "Service uuid -"
						 + NativeCharacteristic.Service.Uuid?.ToString());
				LastReceivedValues = e.Characteristic.Value;
			};
			NotificationStateChanged = (object e, CharacteristicEventArgs u) => { };
			WroteCharacteristicValues = (object e, CharacteristicEventArgs u) => { };
		}
	}
}
