using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Telvimex.AccuChekConnect.Core.DomainModel.Devices;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.BLELib.Profile.Core;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
	/// <summary>
	/// Handles commands and received responses between pairing process and meter.
	/// </summary>
	public class PairingCommsHandler
	{
		private readonly TaskFactory _taskFactory;
		private readonly RequestFactory _requestFactory = new RequestFactory();

		private readonly ICommunicationDelayConfiguration _delayConfiguration;

		private readonly IMeterRecordReceiver _meterRecordReceiver;
		private readonly IPlatformCommsHandler _commsHandler;
		private readonly IEventTracker _tracker;
		private DeviceType _meterDeviceType = DeviceType.Unknown;

		private TaskCompletionSource<MeterSetUpResult> _initialSetupComplete;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="taskFactory">task factory for processing commands</param>
		/// <param name="delayConfiguration">Communication Delay Configuration</param>
		/// <param name="commsHandler">Communication Handler</param>
		/// <param name="meterRecordReceiver">Meter Record Receiver</param>
		/// <param name="tracker">Event Tracker for analytics</param>
		public PairingCommsHandler(
				TaskFactory taskFactory,
				ICommunicationDelayConfiguration delayConfiguration,
				IPlatformCommsHandler commsHandler,
				IMeterRecordReceiver meterRecordReceiver,
				IEventTracker tracker)
		{
			// The taskFactory argument is not stored; setup work always runs on the default
			// thread-pool scheduler.
			_taskFactory = new TaskFactory(TaskScheduler.Default);
			_delayConfiguration = delayConfiguration;
			_commsHandler = commsHandler;
			_meterRecordReceiver = meterRecordReceiver;
			_tracker = tracker;
		}

		/// <summary>
		/// Meter setup finalized
		/// </summary>
		public event Action Final;

		/// <summary>
		/// Perform meter set up
		/// </summary>
		/// <param name="meterOptions">Selected pairing options</param>
		/// <param name="deviceType">Type of the meter being paired</param>
		/// <returns>MeterSetUpResult</returns>
		public Task<MeterSetUpResult> PerformMeterSetUpAsync(PairingOptions meterOptions, DeviceType deviceType)
		{
			Logger.Log<PairingCommsHandler>("PairMeter => AutoSendEnabled = "
				+ meterOptions.AutoSendEnabled
				+ ", SyncTimeEnabled = " + meterOptions.SyncTimeEnabled);

			
			_meterDeviceType = deviceType;
			// Only MainStream meters get their target range status reset to NotSynced before
			// pairing starts; other meter types keep their current status.
			if (CommsHandler.GetMeterType(deviceType) == MeterType.MainStream)
			{
				_commsHandler.TargetRangeSuccess = TargetRangeSyncStatus.NotSynced;
			}

			// Setup awaiter to block execution
			_initialSetupComplete = new TaskCompletionSource<MeterSetUpResult>();

			var autoSendRequest = meterOptions.AutoSendEnabled
				? _requestFactory.EnableAutoSend()
				: _requestFactory.DisableAutoSend();

			var timeSyncRequest = meterOptions.SyncTimeEnabled
				? _requestFactory.EnableTimeSync()
				: _requestFactory.DisableTimeSync();

			// Request order matters: device info is read first, the settings are written next, and
			// the settings are read back last, so the reported result shows the state the meter
			// actually holds.
			var requests = new List<BleRequest>
			{
				// Start with device info
				_requestFactory.GetManufacturer(),
				_requestFactory.GetModelNumber(),
				_requestFactory.GetSerialNumber(),
				_requestFactory.GetFirmwareRevision(),

				// Set up commands
				autoSendRequest,
				timeSyncRequest,

				// Read back state just to make sure new mode set
				_requestFactory.GetAutoSend(),
				_requestFactory.GetTimeSync()
			};

			_taskFactory.StartNew(() =>
				{
					// Delay before making a connection to give meter time to get ready
					var delay = _delayConfiguration.GetPairingSetupDelay(deviceType);
					Logger.Log<PairingCommsHandler>("Delaying before performing pairing setup => " + delay);
					// This blocks a pool thread for the whole delay, which keeps the caller's
					// thread free while the meter gets ready.
					Task.Delay(delay).Wait();

					// A false return means nothing was sent, so no response will come; the task
					// must be completed here or the caller would wait forever.
					if (!RequestData(requests, meterOptions.MacAddress))
					{
						Logger.Log<PairingCommsHandler>("Error trying to perform meter set up - GetData returned false");
						_initialSetupComplete.SetResult(new MeterSetUpResult
						{
							AutoSendEnabled = false,
							SyncTimeEnabled = false
						});
						// Final is raised without a null check, so at least one handler must be
						// subscribed before setup starts.
						Final();
					}
				}).ContinueWith(
					t => _initialSetupComplete.TrySetException(t.Exception.InnerExceptions),
					TaskContinuationOptions.OnlyOnFaulted);
			
			return _initialSetupComplete.Task;
		}

		/// <summary>
		/// Handles response from meter. This is the callback for Gatt requests.
		/// </summary>
		/// <param name="deviceId">gatt serverdeviceId</param>
		/// <param name="dataArgs">Data returned from gatt</param>
		/// <remarks>
		/// This method is not marked as async because the callback from Gatt
		/// is async void and it waits for this method to execute, meaning the data response is not
		/// dealt with properly if this method is called in async manner.
		/// </remarks>
		public void HandleResponse(string deviceId, ResponseDataArgs dataArgs)
		{
			Logger.Log<PairingCommsHandler>("Data received for initial set up => " + deviceId);

			// Settings default to false, so a missing or failed read-back is reported as disabled.
			bool autoSendEnabled = false;
			bool timeSyncEnabled = false;
			string manufacturer = null;
			string modelNumber = null;
			string serialNumber = null;
			string firmwareVersion = null;

			foreach (BleResponse response in dataArgs.ResponseList)
			{
				Logger.Log<PairingCommsHandler>("Request = " + response.RequestType
					+ ", IsSuccess = " + response.IsSuccess);

				switch (response.RequestType)
				{
					case BleRequest.Type.Manufacturer:
						if (response.IsSuccess)
							manufacturer = ParseStringResponse(response.Data);
						break;
					case BleRequest.Type.ModelNumber:
						if (response.IsSuccess)
							modelNumber = ParseStringResponse(response.Data);
						break;
					case BleRequest.Type.SerialNumber:
						if (response.IsSuccess)
							serialNumber = ParseStringResponse(response.Data);
						break;
					case BleRequest.Type.FirmwareRevision:
						if (response.IsSuccess)
							firmwareVersion = ParseStringResponse(response.Data);
						break;
					case BleRequest.Type.GetAutoSend:
						// The result comes only from the read-back, never from the write request,
						// so a write the meter ignored shows up as disabled.
						if (response.IsSuccess && response.Data != null)
							autoSendEnabled = ((AutoSendSetting)response.Data).isEnabled();
						break;
					case BleRequest.Type.GetTimeSync:
						if (response.IsSuccess && response.Data != null)
							timeSyncEnabled = ((TimeSyncSetting)response.Data).isEnabled();
						break;
					case BleRequest.Type.EnableAutoSend:
					case BleRequest.Type.DisableAutoSend:
					case BleRequest.Type.EnableTimeSync:
					case BleRequest.Type.DisableTimeSync:
						// No further action required for these items
						break;
					default:
						Logger.Log<PairingCommsHandler>("Unknown data response for initial pairing set up => "
							+ response.RequestType);
						break;
				}
			}

			// Store device info if available
			RecordDeviceInfoIfPresent(
					deviceId, manufacturer, modelNumber, serialNumber,
					CommsHandler.GetMeterType(_meterDeviceType),
					firmwareVersion
			);

			// Set initial setup result
			_initialSetupComplete.SetResult(new MeterSetUpResult
			{
				AutoSendEnabled = autoSendEnabled,
				SyncTimeEnabled = timeSyncEnabled
			});
			
			Final();
		}
		
		/// <summary>
		/// Request list of data for meter
		/// </summary>
		/// <param name="requests">requests to get data from ble device</param>
		/// <param name="deviceId">deviceId</param>
		/// <returns>true if the request was sent</returns>
		private bool RequestData(List<BleRequest> requests, MacAddress deviceId)
		{
			Logger.Log<PairingCommsHandler>("RequestData");
			return _commsHandler.GetData(requests, deviceId.Value);
		}

		/// <summary>
		/// Records device information into the database if they are available
		/// </summary>
		/// <param name="deviceId">deviceId</param>
		/// <param name="manufacturer">manufacturer</param>
		/// <param name="modelNumber">modelNumber</param>
		/// <param name="serialNumber">serialNumber</param>
		/// <param name="meterType">meterType</param>
		/// <param name="firmwareVersion">firmwareVersion</param>
		private void RecordDeviceInfoIfPresent(
				string deviceId, string manufacturer,
				string modelNumber, string serialNumber, MeterType meterType,
				string firmwareVersion)
		{
			// If meter info already in DB, then record analytics event
			var macAddress = new MacAddress(deviceId);
			// A repeat pairing is tracked before the record is updated, so re-registering never
			// hides that the meter was known.
			if (_meterRecordReceiver.IsMeterInfoAvailable(macAddress))
			{
				_tracker.TrackEvent(
					"meterPairing",
					"metrics",
					"pairedWithPreviouslyPairedMeter",
					1
				);
			}

			// The meter is registered only when manufacturer, model and serial were all read; the
			// firmware version may be null.
			if (!string.IsNullOrEmpty(manufacturer)
				&& !string.IsNullOrEmpty(modelNumber)
				&& !string.IsNullOrEmpty(serialNumber))
			{
				// Record event for analytics
				_tracker.TrackEvent(
					"meter",
					"model",
					modelNumber,
					1
				);

				_meterRecordReceiver.RegisterMeter(
					deviceId, manufacturer, modelNumber, serialNumber, meterType, firmwareVersion);
			}
		}

		private static string ParseStringResponse(IData responseData)
		{
			// This assumes every string characteristic response carries StringData; any other type
			// throws an invalid cast exception.
			return ((StringData)responseData).Data;
		}
	}
}
