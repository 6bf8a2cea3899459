/*
 * Drives a download of glucose readings from a connected Bluetooth LE meter as a small state
 * machine. VerifyMeterStatsAndDownloadRecords first requests the meter's clock and unit of
 * measure, and each batch of replies reaching HandleResponse is routed by the current state to a
 * verify, records or missing-records handler, which in turn sends the next batch. Every batch is
 * sent from a background task after a per-device delay. A failed send or any terminal outcome
 * raises Final with success or failure. The connected address, device type and two busy-dialog
 * handles are shared between calls, so HandleResponse only does useful work after the start method
 * has set them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.DomainModel.Devices;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Utilities.Time;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.BLELib.Profile.Core;
using Telvimex.Logging;
using Telvimex.PclSupport;
using Telvimex.AccuChekConnect.Core.Application;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;


namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    public class GetMeterRecordsCommsHandler
    {
		private readonly IUserSettings _userSettings;
		private readonly TaskFactory _taskFactory;
        private readonly IMeterRecordReceiver _meterRecordReceiver;
        private readonly ITimeKeeper _timeKeeper;
        private readonly IPlatformCommsHandler _commsHandler;
        private readonly IApplicationState _applicationState;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly ICommunicationDelayConfiguration _delayConfiguration;

        /// <summary>
        /// Selects which handler receives the next HandleResponse call; while still Inactive,
        /// incoming responses are only logged.
        /// </summary>
        private State _state = State.Inactive;
        /// <summary>
        /// Captured when a download starts and reused for every later request batch and for the
        /// meter-time record, while recorded measurements use the deviceId passed to
        /// HandleResponse.
        /// </summary>
        private MacAddress _connectedMeterMacAddress;
        private readonly RequestFactory _requestFactory = new RequestFactory();
        /// <summary>
        /// Replaced by the caller's device type when a download starts; both SupportsMealTimeFlags
        /// and the per-device transfer delay read it.
        /// </summary>
        private DeviceType _deviceType = (DeviceType)(-1);
        /// <summary>
        /// Busy-dialog handles are null when no dialog is showing; the Create methods only open one
        /// when the field is null, and the Teardown methods dispose and clear it.
        /// </summary>
        private IDisposable _transferDialog;
        private IDisposable _savingDialog;

        public GetMeterRecordsCommsHandler(IUserSettings userSettings, TaskFactory taskFactory, IMeterRecordReceiver meterRecordReceiver, ITimeKeeper timeKeeper, IPlatformCommsHandler commsHandler, IApplicationState applicationState, IDialogBuilder dialogBuilder, ICommunicationDelayConfiguration delayConfiguration)
        {
			_userSettings = userSettings;
            // Background request batches run on a factory bound to the default scheduler, which is
            // the thread pool, not on the caller's thread.
            _taskFactory = new TaskFactory(TaskScheduler.Default);
            _meterRecordReceiver = meterRecordReceiver;
            _timeKeeper = timeKeeper;
            _commsHandler = commsHandler;
            _applicationState = applicationState;
            _dialogBuilder = dialogBuilder;
            _delayConfiguration = delayConfiguration;
        }

        #region Public Methods

        /// <summary>
        /// Raised with true when a download completes with no records missing, and with false on a
        /// send failure, a unit problem or a receiver popup; it can fire from a background task or
        /// from the thread that delivered a response.
        /// </summary>
        public event CommsHandler.FinalEvent Final;

        /// <summary>
        /// Only closes any open busy dialogs; the state, stored address and device type are left as
        /// they are.
        /// </summary>
        public void Disconnect()
        {
            TeardownTransferDialog();
            TeardownSavingDialog();
        }

        public void VerifyMeterStatsAndDownloadRecords(MacAddress macAddress, DeviceType deviceType)
        {
            // The transfer dialog appears before any request goes out and stays up until a
            // terminal outcome or until the missing-records stage swaps it for the saving dialog.
            CreateTransferDialog();

            _connectedMeterMacAddress = macAddress;
            _deviceType = deviceType;
            // Both requests go in one batch, so their replies arrive together in a single
            // ResponseList for HandleVerifyMeterResponse.
            var requests = new List<BleRequest> { _requestFactory.GetBaseTime(), _requestFactory.GetUnitOfMeasure() };
            Logger.Log<GetMeterRecordsCommsHandler>("Starting data transfer - getting meter time and units of measure");

            // The state is set before the task starts so a reply cannot arrive while the handler
            // still reports Inactive.
            _state = State.WaitForVerifyMeterResponse;
            _taskFactory.StartNew(() =>
            {
                var delay = _delayConfiguration.GetRecordTransferDelay(deviceType);
                Logger.Log<GetMeterRecordsCommsHandler>("Delaying before requesting records => " + delay);
                // Wait blocks a pool thread for the whole delay; if GetData then reports failure
                // no reply is expected, so Final(false) ends the run without closing the transfer
                // dialog.
                Task.Delay(delay).Wait();

                if (!RequestData(requests, macAddress))
                {
                    Final(false);
                }
            });
        }

        public void HandleResponse(string deviceId, ResponseDataArgs e)
        {
            Logger.Log<GetMeterRecordsCommsHandler>("HandleResponse");

            switch (_state)
            {
                case State.WaitForVerifyMeterResponse:
                    HandleVerifyMeterResponse(deviceId, e);
                    break;

                case State.WaitForMeterRecordsResponse:
                    HandleMeterRecordsResponse(deviceId, e);
                    break;

                case State.WaitForMissingRecordsResponse:
                    HandleMissingRecordsResponse(deviceId, e);
                    break;

                case State.Inactive:
                    Logger.Log<GetMeterRecordsCommsHandler>("Cannot handle responses while in inactive state");
                    break;

                default:
                    break;
            }
        }

        #endregion

        #region response data handling
        /// <summary>
        /// Records the meter clock and works out the meter's glucose unit, then either fails the
        /// download or moves on to fetching records depending on that unit.
        /// </summary>
        private void HandleVerifyMeterResponse(string deviceId, ResponseDataArgs e)
        {
            Logger.Log<GetMeterRecordsCommsHandler>("ProcessInitialData");

            // Stays null if the unit reply is absent, failed or reports an unrecognised unit, and
            // a null unit fails the download below.
            BloodGlucoseUnit? unit = null;
            foreach (var response in e.ResponseList)
            {
                Logger.Log<GetMeterRecordsCommsHandler>("requestType = " + response.RequestType + ", IsSuccess = " + response.IsSuccess);

                switch (response.RequestType)
                {
                    case BleRequest.Type.BaseTime:
                        if (response.IsSuccess)
                        {
                            var timeSettings = (TimeOffsetSettings)response.Data;
                            // The meter time is passed to the time keeper even when the time fault
                            // flag is set; the RTC failure is reported afterwards.
                            RecordMeterTime(timeSettings, _connectedMeterMacAddress);
                            if (timeSettings.IsTimeFault)
                            {
                                _meterRecordReceiver.RtcFailureDetected();
                            }
                        }
                        break;

                    case BleRequest.Type.GlucoseUnitOfMeasure:
                        if (response.IsSuccess)
                        {
                            var measurementUnits = ((GlucoseUnitSettings)response.Data).UnitValue;
                            if (measurementUnits == Units.Mgdl)
                            {
                                unit = BloodGlucoseUnit.Mgdl;
                            }
                            else if (measurementUnits == Units.mmolL)
                            {
                                unit = BloodGlucoseUnit.Mmoll;
                            }
                            else
                            {
                                unit = null;
                            }
                        }
                        break;

                    default:
                        Logger.Log<GetMeterRecordsCommsHandler>("Unexpected initial data request: " + response.RequestType);
                        break;
                }

            }

            // Example: the meter reports mmol/L while the user setting is mg/dL, so unit is Mmoll,
            // which differs from Mgdl; the transfer dialog closes, the mismatch error is shown and
            // Final(false) is raised.
            if (!unit.HasValue)
            {
                Logger.Log<GetMeterRecordsCommsHandler>("ProcessInitialData => bG unit has no value");
                TeardownTransferDialog();
                Final(false);
            }
            else if (unit.Value != _userSettings.BgUnit)
            {
                Logger.Log<GetMeterRecordsCommsHandler>("ProcessInitialData => meter units do not match!");

                TeardownTransferDialog();
                DisplayMeterUnitsMismatchError(unit.Value);

                Final(false);
            }
            else
            {
                GetMeterRecords(_connectedMeterMacAddress);
            }

        }

        /// <summary>
        /// Collects device info, readings and (for V2 meters) meal-time records from one batch,
        /// stores them through the receiver, and uses the receiver's result to finish or to fetch
        /// gaps.
        /// </summary>
        private void HandleMeterRecordsResponse(string deviceId, ResponseDataArgs e)
        {
            Logger.Log<GetMeterRecordsCommsHandler>("Processing meter records");

            var allMeasurements = new List<GlucoseMeasurement>();
            // Meal-time records are kept only for V2 meters and are keyed by sequence number, so
            // two records with the same number leave just the later one; other meters pass null to
            // the receiver.
            var allMealTimes = SupportsMealTimeFlags() ? new Dictionary<int, RpcMealTime>() : null;
            string manufacturer = null;
            string modelNumber = null;
            string serialNumber = null;
            string firmwareVersion = null;

            foreach (var response in e.ResponseList)
            {
                Logger.Log<GetMeterRecordsCommsHandler>("requestType = " + response.RequestType + ", IsSuccess = " + response.IsSuccess);

                switch (response.RequestType)
                {
                    case BleRequest.Type.Manufacturer:
                        if (response.IsSuccess)
                        {
                            manufacturer = ParseStringResponse(response.Data);
                        }
                        break;
                    case BleRequest.Type.ModelNumber:
                        if (response.IsSuccess)
                        {
                            modelNumber = ParseStringResponse(response.Data);
                        }
                        break;
                    case BleRequest.Type.SerialNumber:
                        if (response.IsSuccess)
                        {
                            serialNumber = ParseStringResponse(response.Data);
                        }
                        break;
                    case BleRequest.Type.FirmwareRevision:
                        if (response.IsSuccess)
                        {
                            firmwareVersion = ParseStringResponse(response.Data);
                        }
                        break;

                    // Valid record responses
                    case BleRequest.Type.FirstRecord:
                    case BleRequest.Type.LastRecord:
                    case BleRequest.Type.AllRecords:
                    case BleRequest.Type.RecordRange:
                    case BleRequest.Type.Record:
                        if (response.IsSuccess)
                        {
                            var measurements = (MeasurementList<GlucoseMeasurement>)response.Data;
                            // Readings from several record replies are appended in the order the
                            // replies appear in the list.
                            allMeasurements.AddRange(measurements.Measurements);
                        }
                        break;

                    case BleRequest.Type.FirstMealTimeRecord:
                    case BleRequest.Type.LastMealTimeRecord:
                    case BleRequest.Type.AllMealTimeRecords:
                    case BleRequest.Type.MealTimeRecordRange:
                    case BleRequest.Type.MealTimeRecord:
                        if (response.IsSuccess)
                        {
                            var mealTimes = ((MeasurementList<RpcMealTime>)response.Data).Measurements;
                            foreach (var mealTime in mealTimes)
                            {
                                allMealTimes[mealTime.SequenceNumber] = mealTime;
                            }
                        }
                        break;

                    default:
                        Logger.Log<GetMeterRecordsCommsHandler>("Unexpected record data request: " + response.RequestType);
                        break;

                }
            }

            // Device info is only registered when manufacturer, model and serial number all came
            // back non-empty; the firmware version may still be null.
            RecordDeviceInfoIfPresent(
                deviceId,
                manufacturer,
                modelNumber,
                serialNumber,
                CommsHandler.GetMeterType(_deviceType),
                firmwareVersion);

            // Result blocks the calling thread until the receiver finishes storing the readings.
            var recordedRecordsResults = _meterRecordReceiver.RecordMeasurements(new MacAddress(deviceId), allMeasurements, allMealTimes).Result;

            // The receiver's result chooses one of three outcomes: a popup it showed stops the
            // download as a failure, reported gaps start another request round, and otherwise the
            // download succeeds.
            if (recordedRecordsResults.PopupDialogShown)
            {
                TeardownTransferDialog();
                Final(false);
            }
            else if (recordedRecordsResults.MissingRecords.Any())
            {
                // The transfer dialog stays up while the gaps are fetched; the missing-records
                // handler replaces it with the saving dialog.
                GetMissingRecords(_connectedMeterMacAddress, recordedRecordsResults.MissingRecords);
            }
            else
            {
                TeardownTransferDialog();
                Final(true);
            }
        }

        /// <summary>
        /// Parses only readings and meal-time records (no device info), then stores them under the
        /// saving dialog and repeats the gap check until the receiver reports none missing or shows
        /// a popup.
        /// </summary>
        private void HandleMissingRecordsResponse(string deviceId, ResponseDataArgs e)
        {
            var allMeasurements = new List<GlucoseMeasurement>();
            var allMealTimes = SupportsMealTimeFlags() ? new Dictionary<int, RpcMealTime>() : null;

            foreach (var response in e.ResponseList)
            {
                Logger.Log<GetMeterRecordsCommsHandler>("requestType = " + response.RequestType + ", IsSuccess = " + response.IsSuccess);

                switch (response.RequestType)
                {
                    // Valid record responses
                    case BleRequest.Type.FirstRecord:
                    case BleRequest.Type.LastRecord:
                    case BleRequest.Type.AllRecords:
                    case BleRequest.Type.RecordRange:
                    case BleRequest.Type.Record:
                        if (response.IsSuccess)
                        {
                            var measurements = (MeasurementList<GlucoseMeasurement>)response.Data;
                            allMeasurements.AddRange(measurements.Measurements);
                        }
                        break;

                    case BleRequest.Type.FirstMealTimeRecord:
                    case BleRequest.Type.LastMealTimeRecord:
                    case BleRequest.Type.AllMealTimeRecords:
                    case BleRequest.Type.MealTimeRecordRange:
                    case BleRequest.Type.MealTimeRecord:
                        if (response.IsSuccess)
                        {
                            var mealTimes = ((MeasurementList<RpcMealTime>)response.Data).Measurements;
                            foreach (var mealTime in mealTimes)
                            {
                                allMealTimes[mealTime.SequenceNumber] = mealTime;
                            }
                        }
                        break;
                    default:
                        Logger.Log<GetMeterRecordsCommsHandler>("Unexpected record data request: " + response.RequestType);
                        break;
                }
            }

            TeardownTransferDialog();
            // On later rounds the saving dialog is already open, and its null check keeps a second
            // one from appearing.
            CreateSavingDialog();

            var recordedRecordsResults = _meterRecordReceiver.RecordMeasurements(new MacAddress(deviceId), allMeasurements, allMealTimes).Result;

            if (recordedRecordsResults.PopupDialogShown)
            {
                TeardownSavingDialog();
                Final(false);
            }
            else if (recordedRecordsResults.MissingRecords.Any())
            {
                // Each round that still reports gaps sends another request and stays in
                // WaitForMissingRecordsResponse, so this loop ends only when the receiver reports
                // no gaps or shows a popup.
                GetMissingRecords(_connectedMeterMacAddress, recordedRecordsResults.MissingRecords);
            }
            else
            {
                TeardownSavingDialog();
                Final(true);
            }
        }

        #endregion

        #region request handling

        /// <summary>
        /// Builds the second request batch: device info if it is not yet stored, then either the
        /// first and last records or every record, adding the meal-time counterparts for V2 meters.
        /// </summary>
        private void GetMeterRecords(MacAddress macAddress)
        {
            Logger.Log<GetMeterRecordsCommsHandler>("GetMeterRecords");

            var requests = new List<BleRequest>();

            // If we haven't parsed this meter's info then request it
            if (!_meterRecordReceiver.IsMeterInfoAvailable(macAddress))
            {
                // Device info is requested until a reply carries all three key strings, because
                // only then does the records handler register the meter.
                requests.Add(_requestFactory.GetManufacturer());
                requests.Add(_requestFactory.GetModelNumber());
                requests.Add(_requestFactory.GetSerialNumber());
                requests.Add(_requestFactory.GetFirmwareRevision());
            }

            if (_meterRecordReceiver.HasAnyRecordsForMeter(macAddress))
            {
                // Get records that are newer than the last downloaded record
                requests.Add(_requestFactory.GetFirstRecord());
                // Only the two end records are fetched here; any gaps the receiver then finds come
                // back as MissingRecords and are requested by GetMissingRecords.
                requests.Add(_requestFactory.GetLastRecord());

                if (SupportsMealTimeFlags())
                {
                    requests.Add(_requestFactory.GetFirstMealRecord());
                    requests.Add(_requestFactory.GetLastMealRecord());
                }
            }
            else
            {
                // Get all records that the meter has
                requests.Add(_requestFactory.GetAllRecords());

                if (SupportsMealTimeFlags())
                {
                    requests.Add(_requestFactory.GetAllMealRecords());
                }
            }

            // As at the start, the state changes before the background task can send anything.
            _state = State.WaitForMeterRecordsResponse;

            _taskFactory.StartNew(() =>
            {
                Task.Delay(_delayConfiguration.GetRecordTransferDelay(_deviceType)).Wait();

                if (!RequestData(requests, macAddress))
                {
                    Final(false);
                }
            });
        }

        /// <summary>
        /// Turns one gap description into requests: a single sequence number becomes a record
        /// request, a range becomes a range request, each with its meal-time counterpart on V2
        /// meters; any other subtype yields no requests and is skipped.
        /// </summary>
        private IEnumerable<BleRequest> MissingInfoToRequest(MissingRecordInfo info)
        {
            var missingIndividualRecordInfo = info as MissingIndividualRecordInfo;
            if (missingIndividualRecordInfo != null)
            {
                return MissingRecord(missingIndividualRecordInfo.SequenceNumber);
            }

            var missingRangeRecordInfo = info as MissingRangeRecordInfo;
            if (missingRangeRecordInfo != null)
            {
                return MissingRecordRange(
                    missingRangeRecordInfo.Start, 
                    missingRangeRecordInfo.End);
            }

            return new BleRequest[0];
        }

        /// <summary>
        /// Example: a gap at 12 plus a range 20 to 25 on a V2 meter yields four requests (record
        /// 12, meal record 12, range 20 to 25, meal range 20 to 25); on other meters it yields two.
        /// </summary>
        private void GetMissingRecords(MacAddress macAddress, IEnumerable<MissingRecordInfo> missingRecords)
        {
            // ToList runs the lazy iterators now, on the current thread, before the state changes
            // and before the list reaches the background task.
            var requests = missingRecords.
                SelectMany(missingInfo => MissingInfoToRequest(missingInfo))
                .ToList();

            _state = State.WaitForMissingRecordsResponse;

            _taskFactory.StartNew(() =>
            {
                Task.Delay(_delayConfiguration.GetRecordTransferDelay(_deviceType)).Wait();
    
                if (!RequestData(requests, macAddress))
                {
                    Final(false);
                }
            });
        }

        /// <summary>
        /// Registers the meter only when manufacturer, model and serial number are all non-empty,
        /// so a partial reply leaves the meter unregistered and its info is requested again on the
        /// next download.
        /// </summary>
        private void RecordDeviceInfoIfPresent(string deviceId, string manufacturer, string modelNumber, string serialNumber, MeterType meterType, string firmwareVersion)
        {
            if (!string.IsNullOrEmpty(manufacturer) && !string.IsNullOrEmpty(modelNumber) && !string.IsNullOrEmpty(serialNumber))
            {
                _meterRecordReceiver.RegisterMeter(deviceId, manufacturer, modelNumber, serialNumber, meterType, firmwareVersion);
            }
        }

        /// <summary>
        /// Treats the meter's reported date as UTC, converts it to milliseconds since 1970 and
        /// pairs it with the current elapsed-time reading, tagged as a meter source with the
        /// meter's address.
        /// </summary>
        private void RecordMeterTime(TimeOffsetSettings timeSettings, MacAddress macAddress)
        {
            var utcTimeSettings = new DateTimeWrapper(timeSettings.Date, TimeZoneId.Utc);
			_timeKeeper.ReceiveTimeUpdate(new TimeSourceUpdate(
			    utcTimeSettings.TimeInMillisSinceJan1970, 
                SystemTime.EllapsedTime(),
                TimeSource.Meter,
			    macAddress.Value));
        }

        #endregion

        #region ui interaction handling

        /// <summary>
        /// If the app is in the foreground it shows an alert whose text depends on whether the
        /// advisor is enabled; otherwise the receiver schedules a notification with the same unit
        /// text.
        /// </summary>
        private void DisplayMeterUnitsMismatchError(BloodGlucoseUnit meterUnit)
        {
            var unitStr = BloodGlucoseUnitToStringConverter.Convert(meterUnit);
            if (_applicationState.IsApplicationActive)
            {
                if (_userSettings.AdvisorEnabled)
                {
                    _dialogBuilder.ShowAlert(string.Empty, string.Format(AppResources.MeterUnitMismatchAdvisorError, unitStr), AppResources.OkButton);
                }
				else
				{
					_dialogBuilder.ShowAlert(string.Empty, string.Format(AppResources.MeterUnitMismatchError, unitStr), AppResources.OkButton);
				}
            }
            else
            {
                _meterRecordReceiver.ScheduleUnitsMismatchNotification(String.Format(AppResources.MeterUnitMismatchNotificationError, unitStr));
            }
        }

        #endregion
        

        #region multi request helpers

        /// <summary>
        /// Lazy iterator, so the V2 check runs when the sequence is enumerated, which
        /// GetMissingRecords does at once through ToList.
        /// </summary>
        private IEnumerable<BleRequest> MissingRecordRange(int sequenceNumberStart, int sequenceNumberEnd)
        {
            yield return _requestFactory.GetRecordRange(sequenceNumberStart, sequenceNumberEnd);

            if (SupportsMealTimeFlags())
            {
                yield return _requestFactory.GetMealRecordRange(sequenceNumberStart, sequenceNumberEnd);
            }
        }

        /// <summary>
        /// Same pattern as MissingRecordRange for a single sequence number: the record request
        /// always, the meal-time request only for V2 meters.
        /// </summary>
        private IEnumerable<BleRequest> MissingRecord(int sequenceNumber)
        {
            yield return _requestFactory.GetRecord(sequenceNumber);

            if (SupportsMealTimeFlags())
            {
                yield return _requestFactory.GetMealRecord(sequenceNumber);
            }
        }

        /// <summary>
        /// Returns GetData's result unchanged; every caller treats false as a failed send and
        /// raises Final(false).
        /// </summary>
        private bool RequestData(List<BleRequest> requests, MacAddress deviceId)
        {
            Logger.Log<GetMeterRecordsCommsHandler>("RequestData");
            return _commsHandler.GetData(requests, deviceId.Value);
        }

        /// <summary>
        /// Assumes the reply data is StringData, as for the manufacturer, model, serial and
        /// firmware requests that call it.
        /// </summary>
        private static string ParseStringResponse(IData responseData)
        {
            return ((StringData)responseData).Data;
        }

        /// <summary>
        /// Meal-time records are requested and parsed only when the stored device type is V2.
        /// </summary>
        private bool SupportsMealTimeFlags()
        {
            return _deviceType == DeviceType.V2;
        }
        

        #endregion

        #region UI

        /// <summary>
        /// Opens the saving dialog only if none is showing, so repeated missing-record rounds reuse
        /// one dialog.
        /// </summary>
        private void CreateSavingDialog()
        {
            if (_savingDialog == null)
            {
                _savingDialog = _dialogBuilder.ShowBusyDialog(AppResources.SavingDataTitle, AppResources.SavingDataMessage);
            }
        }

        /// <summary>
        /// Clearing the field after disposal lets a later CreateSavingDialog open a new dialog.
        /// </summary>
        private void TeardownSavingDialog()
        {
            _savingDialog.SafeDispose();
            _savingDialog = null;
        }

        private void CreateTransferDialog()
        {
            if (_transferDialog == null)
            {
                _transferDialog = _dialogBuilder.ShowBusyDialog(AppResources.TransferringDataTitle, AppResources.PleaseWait);
            }
        }

        /// <summary>
        /// Clearing the field after disposal lets the next download's CreateTransferDialog show a
        /// new dialog.
        /// </summary>
        private void TeardownTransferDialog()
        {
            _transferDialog.SafeDispose();
            _transferDialog = null;
        }

        #endregion

        /// <summary>
        /// Stages of a download; the three wait stages follow one another in the order listed, and
        /// the last one can repeat.
        /// </summary>
        private enum State
        {
			Inactive,
            WaitForVerifyMeterResponse,
            WaitForMeterRecordsResponse,
            WaitForMissingRecordsResponse
        }
    }
}
