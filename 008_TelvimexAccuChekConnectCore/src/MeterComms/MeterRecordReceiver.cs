/*
 * Turns glucose measurements received from a meter into stored meter readings and logbook entries,
 * then drives the notifications, reminders and UI messages that follow. RecordMeasurements runs
 * each batch on the injected scheduler: every measurement is converted, checked for duplicates and
 * validity, and saved. The batch then ends with a gap check over the meter's stored sequence
 * numbers, a notification for the last saved entry, structured-test reminder updates and a
 * downloaded message. Per-connection state such as the address, the most recent entry, the
 * RTC-failure flag and the gap tracker is reset by OnDeviceConnected. Once both disconnection and
 * communication completion have been reported, the RTC failure is handled and an SMS may be sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.BLELib.Profile.Core;
using TinyMessenger;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.Logging;
using Telvimex.AccuChekConnect.Core.Sms;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Utilities.Time;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.DomainModel.Devices;
using Telvimex.AccuChekConnect.Localization.App;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading.Tasks;
using Telvimex.PclSupport;
using Telvimex.AccuChekConnect.Core.Application;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    public class MeterRecordReceiver : IMeterRecordReceiver
    {
        /// <summary>
        /// Newest saved entry of the current connection, compared by timestamp in milliseconds.
        /// After the session ends it decides whether an SMS is sent.
        /// </summary>
        private LogBookEntry _mostRecentRecord;
        /// <summary>
        /// Meter address of the current session, set on connect and again by each
        /// RecordMeasurements call. The gap tracker, corrupt-reading saves, UI updates and
        /// RTC-failure handling all use it.
        /// </summary>
        private MacAddress _macAddress;

        private readonly IMeterReadingRepository _repository;
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly IRegisteredMeterRepository _registeredMeterRepository;
        private readonly IUserSettings _userSettings;
        private readonly IEntryTimeRepository _entryTimes;
        private readonly ITinyMessengerHub _messageHub;
        private readonly ISmsMessageBuilder _smsMessageBuilder;
        private readonly IThreeDayTestLogic _threeDayTestLogic;
        /// <summary>
        /// Counts batches that are still saving. The missing-record check only runs when a batch
        /// brings this back to zero; a batch that finishes while another is still counted gets an
        /// empty missing list.
        /// </summary>
        private volatile int _concurrencyCounter;
        
        /// <summary>
        /// Every RecordMeasurements body runs through this factory, so it runs on the scheduler
        /// passed to the constructor rather than on the caller's thread.
        /// </summary>
        private readonly TaskFactory _taskFactory;
        private readonly ITimeKeeper _timeKeeper;

        /// <summary>
        /// Id of the last entry saved from the meter. A duplicate reading sets it back to null, and
        /// it is not cleared between batches. FinalActions notifies for it and advances reminders
        /// when it has a value.
        /// </summary>
        private int? _recentLogbookNotificationId = null;

        private readonly IEventTracker _eventTracker;
        private readonly IStructuredTestRepository _testRepository;
        private readonly IStructuredTestReminderRepository _testReminderRepository;
        private readonly IAlarmBuilder _alarmBuilder;
        private readonly IReminderScheduleHistory _history;
        private readonly IReminderScheduler _reminderScheduler;
        private readonly ITipTestLogic _tipTestLogic;
        private readonly IApplicationState _applicationState;

        /// <summary>
        /// Collects only readings that were saved and linked to a logbook entry, guarded by the
        /// lock object below. It is cleared on connect.
        /// </summary>
        private readonly List <MeterReading> _currentTransmissionMeterReadings = new List<MeterReading>();
        private readonly object _currentTransmissionMeterReadingsLock = new object();
        /// <summary>
        /// Post-session work in HandleAdditionalNotifications needs this false and
        /// _transferComplete true. Each of the two flags flips once per connection, so that work
        /// runs once, whichever event arrives last.
        /// </summary>
        private bool _connected;
        private bool _transferComplete;
        /// <summary>
        /// Set when a new reading carries the time-fault flag. It also suppresses the hypo screen
        /// and the HI/LO dialog while set, and is cleared after the failure is handed to the time
        /// keeper.
        /// </summary>
        private bool _rtcFailureDetected;
        /// <summary>
        /// Records every sequence number reported missing during this connection; its counts decide
        /// when a number is given up as corrupt.
        /// </summary>
        private readonly List<int> _sequenceNumberTracker = new List<int>();
        private readonly IMainDispatcher _dispatcher;
        private readonly IDataTransferDialogBuilder _dialogBuilder;
        /// <summary>
        /// A concentration in kg/L times 100000 gives mg/dL, so 0.0012 kg/L becomes 120 mg/dL.
        /// </summary>
        private const int KgPerLiterToMgdl = 100000;
        /// <summary>
        /// Bit masks tested against the measurement's sensor status annunciation by
        /// MeasurementHasFlag.
        /// </summary>
        private const int ResultHigherThanDeviceCanProcess = 32;
        private const int ResultLowerThanDeviceCanProcess = 64;
        private const int TimeFault = 2048;

        /// <summary>
        /// Only stores dependencies and wires the history-reset event; no repository is touched
        /// until a method is called.
        /// </summary>
        public MeterRecordReceiver(
            IMeterReadingRepository meterRepository,
            ILogBookEntryRepository logBookRepository,
            IRegisteredMeterRepository registeredMeterRepository,
            IUserSettings userSettings,
            IEntryTimeRepository entryTimes,
            ITimeKeeper timeKeeper,
            ITinyMessengerHub messageHub,
            ISmsMessageBuilder smsMessageBuilder,
            IEventTracker eventTracker,
            IStructuredTestRepository testRepository,
            IStructuredTestReminderRepository testReminderRepository,
            IAlarmBuilder alarmBuilder,
            IReminderScheduleHistory history,
            IReminderScheduler reminderScheduler,
            ITipTestLogic tipTestLogic,
            IThreeDayTestLogic threeDayTestLogic,
            IApplicationState applicationState,
            IDataTransferDialogBuilder dialogBuilder,
            IMainDispatcher dispatcher,
            TaskScheduler scheduler)
        {
            _repository = meterRepository;
            _logBookEntryRepository = logBookRepository;
            _registeredMeterRepository = registeredMeterRepository;
            _userSettings = userSettings;
            _entryTimes = entryTimes;
            _timeKeeper = timeKeeper;
            _messageHub = messageHub;
            _smsMessageBuilder = smsMessageBuilder;
            _eventTracker = eventTracker;
            _testRepository = testRepository;
            _testReminderRepository = testReminderRepository;
            _alarmBuilder = alarmBuilder;
            _history = history;
            _reminderScheduler = reminderScheduler;
            _tipTestLogic = tipTestLogic;
            _threeDayTestLogic = threeDayTestLogic;
            _applicationState = applicationState;
            _dialogBuilder = dialogBuilder;
            _dispatcher = dispatcher;

            _taskFactory = new TaskFactory(scheduler);

	    // Each time-keeper history reset is forwarded to the dialog builder so the user is told.
	    _timeKeeper.HistoryReset += (o, args) =>
	    {
                _dialogBuilder.NotifyHistoryReset();
	    };

            _concurrencyCounter = 0;
        }

        /// <summary>
        /// True when the repository holds at least one sequence number for this meter.
        /// </summary>
        public bool HasAnyRecordsForMeter(MacAddress macAddress)
        {
            return _repository.GetSequenceNumbersForMeter(macAddress).Any();
        }

        /// <summary>
        /// True when a registered meter record exists for the address.
        /// </summary>
        public bool IsMeterInfoAvailable(MacAddress macAddress)
        {
            return (GetMeterInfo(macAddress) != null);
        }

        public void ScheduleUnitsMismatchNotification (string notificationMessage)
        {
            _dialogBuilder.ScheduleUnitsMismatchNotification (notificationMessage);
        }

        public RegisteredMeter GetMeterInfo(MacAddress macAddress)
        {
            return _registeredMeterRepository.GetRegisteredMeter(macAddress);
        }

        /// <summary>
        /// Returns a task whose result lists missing sequence numbers and whether a popup was
        /// shown. An empty batch yields an empty list, no popup and no saves.
        /// </summary>
        public Task<RecordedRecordsResults> RecordMeasurements(MacAddress fromMacAddress, List<GlucoseMeasurement> currentMeasurements, Dictionary<int, RpcMealTime> mealTimeFlags)
        {
            Logger.Log<MeterRecordReceiver>("RecordMeasurements => Count = " + currentMeasurements.Count);
            return _taskFactory.StartNew(() =>
            {

                // The session address is replaced before the empty check, so even an empty batch
                // changes which meter the later UI update and corrupt-reading saves refer to.
                _macAddress = fromMacAddress;

                if (currentMeasurements != null && currentMeasurements.Count > 0)
                {
                    Logger.Log<MeterRecordReceiver> ("WITHIN THE RECORDS LIMIT");
                    IEnumerable<MissingRecordInfo> missingRecords = SaveMeasurementsAsLogbookEntries(fromMacAddress,
                                                                                                     currentMeasurements, 
                                                                                                     mealTimeFlags);
                    // Runs after all saves so the notification, reminders and UI message see the
                    // final state of the batch.
                    var popupDialogShown = FinalActions();
                    return new RecordedRecordsResults
                    {
                        MissingRecords = missingRecords,
                        PopupDialogShown = popupDialogShown
                    };
                }
                else
                {
                    return new RecordedRecordsResults
                    {
                        MissingRecords = new MissingRecordInfo[0],
                        PopupDialogShown = false
                    };
                }
            });
        }

        /// <summary>
        /// The model number is tracked on every call. A meter is only saved when its address is
        /// unknown, so a known address keeps its stored record unchanged, firmware version
        /// included.
        /// </summary>
        public void RegisterMeter(string macAddress, string manufacturer, string modelNumber, string serialNumber, MeterType meterType, string firmwareVersion)
        {
            _eventTracker.TrackEvent("metrics", "meterModelNumber", modelNumber, 1);
            if(_registeredMeterRepository.GetRegisteredMeter(new MacAddress(macAddress)) == null)
            {
                RegisteredMeter meterInfo =
                    new RegisteredMeter(DateTimeWrapper.Now, macAddress, manufacturer, modelNumber, serialNumber, null,
                                        firmwareVersion, null, meterType);
                _registeredMeterRepository.SaveRegisteredMeter(meterInfo);
            }
        }

        /// <summary>
        /// Resets all per-connection state before any measurements arrive, so the gap tracker, most
        /// recent record and RTC flag never carry over from an earlier session.
        /// </summary>
        public void OnDeviceConnected(MacAddress macAddress)
        {
            _currentTransmissionMeterReadings.Clear();
            _sequenceNumberTracker.Clear();
            _mostRecentRecord = null;
            _rtcFailureDetected = false;
            _macAddress = macAddress;

            _connected = true;
            _transferComplete = false;
        }

        /// <summary>
        /// The _connected guard makes a repeated disconnect, or one without a prior connect, do
        /// nothing.
        /// </summary>
        public void OnDeviceDisconnected()
        {
            if (_connected)
            {
                _connected = false;
                HandleAdditionalNotifications();
            }
        }

        /// <summary>
        /// Only the first completion since the last connect triggers the post-session check.
        /// </summary>
        public void OnDeviceCommunicationCompleted()
        {
            if (!_transferComplete)
            {
                _transferComplete = true;
                HandleAdditionalNotifications();
            }
        }

        /// <summary>
        /// Does nothing until the transfer is complete and the meter is disconnected.
        /// </summary>
        private void HandleAdditionalNotifications()
        {
            ISmsMessage smsMessage;

            if (_transferComplete && !_connected)
            {
                // The flag is cleared first so the failure is tracked and handled once; the
                // tracked value is 1 or 0 depending on whether the advisor is enabled.
                if (_rtcFailureDetected)
                {
                    _rtcFailureDetected = false;
                    _eventTracker.TrackEvent("meter", "metrics", "meterRtcFailureDetected", _userSettings.AdvisorEnabled ? 1 : 0);
                    _timeKeeper.HandleRTCFailure(_macAddress.Value);
                }

                // Only the newest entry of the session is considered, and its timestamp is moved
                // one minute earlier before the 24-hour check.
                if (_mostRecentRecord != null && DateTimeUtilities.TimestampWithin24Hours(_mostRecentRecord.Timestamp.Subtract(TimeSpan.FromMinutes(1))))
                {
                    if (_smsMessageBuilder.TryCreateBgMessage(_mostRecentRecord, out smsMessage))
                    {
                        Logger.Log<MeterRecordReceiver>("OnDeviceDisconnected -> Sending SMS message");
                        // The message is sent on the main dispatcher with an empty completion
                        // callback.
                        _dispatcher.Invoke(() => smsMessage.Send(() =>
                        {
                        }));
                    }
                }
            }
        }

        public void RtcFailureDetected ()
        {
            _rtcFailureDetected = true;
        }

        /// <summary>
        /// Converts and saves each measurement in order, then returns gaps found in the meter's
        /// stored sequence numbers. Only entries that were actually saved update the notification
        /// id, the time keeper and _mostRecentRecord.
        /// </summary>
        private IEnumerable<MissingRecordInfo> SaveMeasurementsAsLogbookEntries(MacAddress fromMacAddress,
                                                                                List<GlucoseMeasurement> currentMeasurements,
                                                                                Dictionary<int, RpcMealTime> mealTimes)
        {
            _concurrencyCounter++;

            Logger.Log<MeterRecordReceiver>("Saving measurements: " + currentMeasurements.Count);
            foreach (var measurement in currentMeasurements)
            {
                RpcMealTime mealTimeResponse = null;

                // When meal times are supplied, a measurement with no entry for its sequence
                // number is skipped entirely and never saved. When the dictionary is null, the
                // context comes from the measurement itself.
                if (mealTimes != null && (!mealTimes.TryGetValue (measurement.GetSequenceNumber (), out mealTimeResponse)))
                {
                    Logger.Log<MeterRecordReceiver>("Could not find a meal time response for measurement with sequence number = " + measurement.GetSequenceNumber());
                    continue;
                }

                // The meter's base time is rebuilt as a plain DateTime; the time offset in minutes
                // is added below to form the reading date, which is marked as local time.
                var measurementTime = new System.DateTime(
                        measurement.GetBaseTime().Year,
                        measurement.GetBaseTime().Month,
                        measurement.GetBaseTime().DayOfMonth,
                        measurement.GetBaseTime().HourOfDay,
                        measurement.GetBaseTime().Minute,
                        measurement.GetBaseTime().Second,
                        measurement.GetBaseTime().Millisecond);
                // HI and LO come from the status bits, and control comes from the measurement
                // type. A supplied meal time response takes precedence over the measurement's own
                // context.
                var reading = new MeterReading
                {
                    ReadingDate = new DateTimeWrapper(measurementTime.Add( TimeSpan.FromMinutes(measurement.GetTimeOffset())), TimeZoneId.Local),
                    MacAddress = fromMacAddress,
                    SequenceNumber = measurement.GetSequenceNumber(),
                    MeterFlagLO = MeasurementHasFlag(measurement, ResultLowerThanDeviceCanProcess),
                    MeterFlagHI = MeasurementHasFlag(measurement, ResultHigherThanDeviceCanProcess),
                    MeterControl = GetMeterControlFlag(measurement),
                    MeasurementContextFlag = (mealTimeResponse != null) ? (MeterReading.ContextFlag?)
							    RpcMealTimeToContextFlagConverter.Convert (mealTimeResponse.MealTimeId) :
                                                            GetMealContextFlag(measurement),
                    RtcFailure = MeasurementHasFlag(measurement, TimeFault),
                };

                LogBookEntry logBookEntry;

                // HI and LO results carry no value. Otherwise the concentration is scaled by
                // KgPerLiterToMgdl to mg/dL.
                if (reading.MeterFlagHI || reading.MeterFlagLO)
                    reading.GlucoseValue = null;
                else
                    reading.GlucoseValue = (decimal)(measurement.GetGlucoseConcentration () * KgPerLiterToMgdl);

		// The duplicate check comes before ValidateMeterReading saves the reading, so a re-sent,
		// already stored record with a time fault does not raise the RTC flag again.
		if (reading.RtcFailure && !HasMeterReading (reading))
		    RtcFailureDetected ();
                Logger.Log<MeterRecordReceiver>("SAVING METER READING WITH BG " + reading.GlucoseValue);

                logBookEntry = ValidateMeterReading(reading, reading.MeasurementContextFlag);

                // Stashing must follow validation: only there does a saved reading get its logbook
                // entry UUID, and the stash keeps just those.
                StashMeterReading(reading);

                if (logBookEntry != null)
                {
                    // Unlike the reading date, this time is the base time without the offset,
                    // tagged with the GMT zone id, and passed to the time keeper in milliseconds
                    // since 1970.
                    var now = new DateTimeWrapper(
                        measurement.GetBaseTime().Year, 
                        measurement.GetBaseTime().Month,
                        measurement.GetBaseTime().DayOfMonth, 
                        measurement.GetBaseTime().HourOfDay,
                        measurement.GetBaseTime().Minute, 
                        measurement.GetBaseTime().Second,
                        measurement.GetBaseTime().Millisecond, 
                        LocalTimeZoneProvider.GetGmtTimeZoneId());
                    _timeKeeper.SaveMeterEntry(logBookEntry.Uuid, now.TimeInMillisSinceJan1970, fromMacAddress);
                    

                    // The last saved entry of the batch becomes the one FinalActions notifies
                    // about.
                    _recentLogbookNotificationId = logBookEntry.Id;

                    // Keep track of the most recent record.
                    if (_mostRecentRecord == null || logBookEntry.Timestamp.TimeInMillisSinceJan1970 > _mostRecentRecord.Timestamp.TimeInMillisSinceJan1970)
                        _mostRecentRecord = logBookEntry;
                }
            }

            // Negative values are clamped to zero, so the check runs whenever no other batch is
            // still counted.
            _concurrencyCounter --;
            if (_concurrencyCounter <= 0)
            {
                Logger.Log<MeterRecordReceiver>(" Checking for missing records");
                _concurrencyCounter = 0;
                return CheckForMissingRecords(fromMacAddress);
            }
            
            return new MissingRecordInfo[0];
        }

        /// <summary>
        /// All bits of the mask must be set; e.g. a status of 2048+32 matches both TimeFault and
        /// ResultHigherThanDeviceCanProcess.
        /// </summary>
        private bool MeasurementHasFlag(GlucoseMeasurement measurement, int flagToLookFor)
        {
            return ((measurement.GetSensorStatusAnnunciation() & flagToLookFor) == flagToLookFor);
        }

        /// <summary>
        /// Both control-solution measurement types count as control readings.
        /// </summary>
        private bool GetMeterControlFlag(GlucoseMeasurement measurement)
        {
            var type = measurement.GetMeasurementType();
            return type == GlucoseMeasurement.MeasurementType.ControlSolutionGeneral ||
                type == GlucoseMeasurement.MeasurementType.ControlSolutionProvidedWithMeter;
        }

        /// <summary>
        /// A missing context gives null, and ValidateMeterReading then passes null on for the event
        /// type. NotApplicable maps to ReservedForFutureUse, which makes ValidateMeterReading
        /// discard any non-control reading.
        /// </summary>
        public static MeterReading.ContextFlag? GetMealContextFlag(GlucoseMeasurement measurement)
        {
            if (measurement.GetContext() == null)
                return (MeterReading.ContextFlag?) null;

            switch(measurement.GetContext().GetMeal())
            {
                case GlucoseMeasurementContext.Meal.Preprandial:
                    return MeterReading.ContextFlag.BeforeMeal;
                case GlucoseMeasurementContext.Meal.Postprandial:
                    return MeterReading.ContextFlag.AfterMeal;
                case GlucoseMeasurementContext.Meal.Fasting:
                    return MeterReading.ContextFlag.Fasting;
                case GlucoseMeasurementContext.Meal.Casual:
                    return MeterReading.ContextFlag.Casual;
                case GlucoseMeasurementContext.Meal.Bedtime:
                    return MeterReading.ContextFlag.Bedtime;
                case GlucoseMeasurementContext.Meal.NotApplicable:
                    return MeterReading.ContextFlag.ReservedForFutureUse;
                default:
                    return MeterReading.ContextFlag.None;
            }
        }

        /// <summary>
        /// Readings without a logbook entry UUID, i.e. duplicates and invalid readings, are not
        /// kept.
        /// </summary>
        private void StashMeterReading (MeterReading measurements)
        {
            lock (_currentTransmissionMeterReadingsLock)
            {
                if (measurements.LogBookEntryUuid != null)
                    _currentTransmissionMeterReadings.Add (measurements);
            }
        }
        private IEnumerable<MissingRecordInfo> CheckForMissingRecords(MacAddress forMacAddress)
        {
            Logger.Log<MeterRecordReceiver>("check for missing records: " + forMacAddress);
            var records = _repository.GetSequenceNumbersForMeter(forMacAddress);
            Logger.Log<MeterRecordReceiver>("number of records: " + records.Count);
            // At least two stored sequence numbers are needed to have a gap between them.
            if (records.Count > 1)
                return GetMissingData(records);

            return new MissingRecordInfo[0];
        }

        /// <summary>
        /// Compares each number with the next one as the repository returns them. For [5, 6, 8,
        /// 12], 6 follows 5 (no gap), 7 is missing between 6 and 8, and 9 to 11 are missing between
        /// 8 and 12. A zero or negative difference adds nothing.
        /// </summary>
        private IEnumerable<MissingRecordInfo> GetMissingData(List<int> sequenceNumbers)
        {
            Logger.Log<MeterRecordReceiver>("Get missing data");
            var missingInfoRecords = new List<MissingRecordInfo>();
            MissingRecordInfo missingInfo;

            var i = 0;

            foreach (var seqNo in sequenceNumbers)
            {
                Logger.Log<MeterRecordReceiver>("SEQUENCE NUMBER - " + seqNo);
                // The last number has no successor, so it is skipped.
                if (i >= (sequenceNumbers.Count) - 1)
                    continue;
                var start = seqNo+1;
                var nextSeqNo = sequenceNumbers[i+1];
                var diff = nextSeqNo - start;
                if(diff == 1)
                {
                    if(ShouldAddMissingMeterData(start))
                    {
                        missingInfo = new MissingIndividualRecordInfo{ SequenceNumber = start};
                        missingInfoRecords.Add(missingInfo);                          
                    }
                }
                else if(diff > 1)
                {
                    // A range is reported only if every number in it passes the repeat check.
                    if(ShouldAddRangeOfMissingRecords(start, (nextSeqNo-1)))
                    {
                        missingInfo = new MissingRangeRecordInfo{ Start = start, End = (nextSeqNo-1)};
                        missingInfoRecords.Add(missingInfo);                          
                    }
                }
                i++;
            }
            Logger.Log<MeterRecordReceiver>("MISSING DATA INTENTS SIZE = " + missingInfoRecords.Count);
            return missingInfoRecords;
        }

        /// <summary>
        /// Counts how often this number has been reported missing in the current connection. On the
        /// fourth report a corrupt reading is saved for it and it is no longer reported.
        /// </summary>
        private bool ShouldAddMissingMeterData(int seqNo)
        {
            _sequenceNumberTracker.Add(seqNo);
            int count = _sequenceNumberTracker.Count(value => value == seqNo);
            Logger.Log<MeterRecordReceiver>("Occurrency of sequence number " + seqNo + " = " + count);
            if (count > 3)
            {
                Logger.Log<MeterRecordReceiver>("SAVING OFF CORRUPTED METER READING FOR " +
                                                _macAddress + "|" + seqNo);
                _repository.Save(MeterReading.CorruptReading(_macAddress, seqNo, DateTimeWrapper.Now));
                return false;
            }
            return true;
        }

        private bool ShouldAddRangeOfMissingRecords(int start, int end)
        {
            bool shouldAdd = true;
            // Every number in the range is checked, with no early exit, so each one is tracked and
            // can reach the corrupt threshold even after an earlier one failed.
            for(int i = start; i <= end; i++)
            {
                if(!ShouldAddMissingMeterData(i))
                    shouldAdd = false;
            }

            return shouldAdd;
        }

        /// <summary>
        /// With no saved entry, only the UI update is sent. The popup flag comes from
        /// ShowNotification.
        /// </summary>
        private bool FinalActions()
        {
            var popupDialogShown = false;

            if (_recentLogbookNotificationId.HasValue)
            {
                popupDialogShown = ShowNotification(_recentLogbookNotificationId.Value);
                AdvanceReminders(_logBookEntryRepository.GetEntry(_recentLogbookNotificationId.Value));
            }
            SendUiUpdate(true);

            return popupDialogShown;
        }

        /// <summary>
        /// Only an active structured test that has a reminder is updated; the reminder is saved
        /// after every change. The TipTest cast only happens for Pair tests, because the &amp;&amp;
        /// short-circuits.
        /// </summary>
        private void AdvanceReminders (LogBookEntry entry)
        {
            if (entry != null)
            {
                var runningTest = _testRepository.GetActiveStructuredTest();
                if (runningTest != null)
                {
                    var reminder = _testReminderRepository.GetReminderForTest(runningTest);
                    if (reminder != null)
                    {
                        reminder.RecordEvent(entry.BgEventValue, entry.Timestamp);
                        _alarmBuilder.StopNotificationForTest(reminder);
                        // A Pair test that just finished gets its reminder ended now and its
                        // expectations cleared, and it is not rescheduled.
                        if(runningTest.Type.Equals(StructuredTestType.Pair) && ((TipTest)runningTest).DidJustFinish())
                        {
                            reminder.SetEndDate(DateTimeWrapper.Now);
                            _history.ClearExpectationsForTest(reminder.GetId());
                        }
                        else
                        {
                            // An unfinished Pair test gets its end date cleared before
                            // rescheduling.
                            if(runningTest.Type.Equals(StructuredTestType.Pair))
                            {
                                reminder.SetEndDate(null);
                            }
                            _reminderScheduler.UpdateScheduleForTestReminder(reminder);
                            _reminderScheduler.SchedulePostEventNotificationForTest(reminder, entry);
                        }
                        _testReminderRepository.SaveForTest(reminder);
                    }
                }
            }

        }

        /// <summary>
        /// Publishes on the main dispatcher. With fromMeter, the message carries the latest
        /// reading's entry UUID and its value in mg/dL; an entry without a value, such as HI or LO,
        /// sends 0. With no reading or entry, an empty message is sent.
        /// </summary>
        private void SendUiUpdate(bool fromMeter)
        {
            if (fromMeter)
            {
                MeterReading reading = _repository.GetLatestMeterReading(_macAddress);
                LogBookEntry entry = null;
                if(reading != null)
                {
                    entry = _logBookEntryRepository.GetEntry(reading.LogBookEntryUuid);
                }
                if (entry != null)
                {
                    var bgvalue = default(decimal);

                    if (entry.BgValue.HasBgValue) {
                        bgvalue = entry.BgValue.DomainValue.ValueInMgdl ();
                    }

                    _dispatcher.Invoke (() =>
                        _messageHub.Publish (new MeterRecordsDownloadedMessage (new Bg (bgvalue, BloodGlucoseUnit.Mgdl), entry.Uuid)));
                }
                else {
                    _dispatcher.Invoke (() => _messageHub.Publish(new MeterRecordsDownloadedMessage()));
                }
            }
			else {
                _dispatcher.Invoke (() => _messageHub.Publish(new MeterRecordsDownloadedMessage()));
			}
        }

        /// <summary>
        /// Returns true only when the hypo screen or the HI/LO path was taken. A missing entry
        /// returns false and shows nothing.
        /// </summary>
        private bool ShowNotification(int logbookEntryId)
        {
            var contentText = AppResources.NewBloodGlucoseValue;
            LogBookEntry lastEntry = _logBookEntryRepository.GetEntry(logbookEntryId);
            var flaggedMeasurement = false;

            if(lastEntry == null)
                return false;

            MeterReading lastReading = _repository.GetMeterReadingForLogBookEntry(lastEntry.Uuid);

            NowTime now = _timeKeeper.GetNow();
            // A missing reading counts as unflagged, so such an entry is treated as a plain
            // result.
            if (!HasAnyReadingFlags(lastReading))
            {
                contentText = (IsBelowHypo(lastEntry)) ?
                    AppResources.LowBloodGlucoseValue : AppResources.NewBloodGlucoseValue;
                // The hypo screen is sent in addition to the notification built at the end. It is
                // skipped while an RTC failure from this session is pending.
                if ((lastEntry.Timestamp != null) && !_rtcFailureDetected && ShouldSendToHypoScreen(lastEntry, _entryTimes.GetEntryTime(lastEntry.Uuid), now))
                {
                    flaggedMeasurement = true;
                    _dispatcher.Invoke(() => _dialogBuilder.SendToHypoScreen(lastEntry));
                }
            }
            else
            {
                // The entry being notified about may not be the meter's latest stored reading; the
                // HI/LO dialog is only offered when they match.
                var latestReading = _repository.GetLatestMeterReading(_macAddress);
                var entryTime = _entryTimes.GetEntryTime(lastEntry.Uuid);
                var logEntryId = lastEntry.Uuid;

                if ((latestReading != null) && logEntryId != null)
                {
                    // A control reading only changes the notification text; a HI or LO reading
                    // that fails the checks below keeps the default text.
                    if (lastReading.MeterControl)
                        contentText = AppResources.NotificationControlReceivedAndStored;
                    else
                    {
                        if (!_rtcFailureDetected && entryTime != null &&
                            EntryTimeWithinTenMinutes(now, entryTime) &&
                            logEntryId != null &&
                            logEntryId.Equals(latestReading.LogBookEntryUuid))
                        {
                            // The dialog is only launched if the app is active, yet the method
                            // returns true either way and builds no notification on this path.
                            _dispatcher.Invoke(() =>
                            {
                                if(_applicationState.IsApplicationActive)
                                {
                                    Logger.Log<MeterRecordReceiver>($"LAUNCHING HI LO ACTIVITY WITH {lastReading.MeterFlagHI}");
                                    _dialogBuilder.LaunchHiLoDialog(lastReading.MeterFlagHI);
                                }
                            });
                            return true;
                        }
                    }
                }
            }
            
            Logger.Log<MeterRecordReceiver>("Show notification for logbook entry: " + logbookEntryId);
            _dispatcher.Invoke(() => _dialogBuilder.BuildNotification(contentText, logbookEntryId));
            return flaggedMeasurement;
        }
	
	/// <summary>
	/// Returns the new saved entry, or null if the reading is a duplicate or the entry fails
	/// validation. A null result means nothing was saved, and the reading gets no entry UUID.
	/// </summary>
	private LogBookEntry ValidateMeterReading (MeterReading reading, MeterReading.ContextFlag? bgFlag)
	{
            Logger.Log<MeterRecordReceiver> ("Reading: " + reading.MacAddress + " | " + reading.SequenceNumber + " | " +
                reading.GlucoseValue + " | " + bgFlag);

            // A duplicate also clears the pending notification id, so a batch ending in a
            // duplicate shows no notification.
            if (HasMeterReading (reading)) {
                Logger.Log<MeterRecordReceiver> ("RETURNING, already have logbook entry with reading");
                _recentLogbookNotificationId = null;
                return null; // We already have this reading so we don't need to add it again.
            }

            LogBookEntry newEntry;
            
            // HI and LO readings make an entry with no value, which matches the null GlucoseValue
            // set by the caller.
            if (reading.MeterFlagHI || reading.MeterFlagLO) {
                newEntry = LogBookEntry.NewFromMeter (null, _userSettings);
            }
            else {
                newEntry = LogBookEntry.NewFromMeter (new Bg (reading.GlucoseValue.Value, BloodGlucoseUnit.Mgdl), _userSettings);
            }

            newEntry.MeterReading = reading;
            newEntry.Timestamp = reading.ReadingDate;
            Logger.Log<MeterRecordReceiver> ("Creating new logbook entry with UUID: " + newEntry.Uuid);
            newEntry.ValidForRecommendation = true;

            // Control readings get no event and skip the context check, so a control result is not
            // dropped for an empty context.
            if (reading.MeterControl) {
                newEntry.BgEventValue = BgEvent.None;
            }
            else {
                if (bgFlag.HasValue && bgFlag == MeterReading.ContextFlag.ReservedForFutureUse) { // The "empty" context flag
                    Logger.Log<MeterRecordReceiver> ("Invalid entry, bg Value " + (newEntry.BgValue.HasBgValue ?
                        newEntry.BgValue.DomainValue.ValueInMgdl().ToString(CultureInfo.InvariantCulture) :
                        "-"));
                    // Do not save this reading, because it's invalid
                    return null;
                }

                // All other readings get an event type from the context flag, computed with the
                // logbook, settings and structured-test logic.
                newEntry.BgEventValue = MeterBgEventUtilities.GetBgEventTypeAndAssociateIfStructured(
                    newEntry,
                    bgFlag,
                    _logBookEntryRepository,
                    _userSettings,
                    _testRepository,
                    _threeDayTestLogic,
                    _tipTestLogic);
            }

	    reading.MeasurementContextFlag = bgFlag;

            // Sets advisor eligibility from the timestamp. ValidForRecommendation is then replaced
            // by whether the time keeper's current time source is valid, overriding the earlier
            // true.
            SetEntryEligibility(newEntry);
            newEntry.ValidForRecommendation = _timeKeeper.GetNow().IsValidTimeSource;
            
            // The reading is saved before the entry and carries the entry's UUID, so the reading
            // can later be found from the entry and the entry from the reading.
            if (IsEntryValid(newEntry))
            {
                var model = _registeredMeterRepository.GetRegisteredMeter (reading.MacAddress)?.ModelNumber ?? "unknown";
                TrackBgValueReceivedFromMeter ();
                TrackMeterModel (model);
                reading.LogBookEntryUuid = newEntry.Uuid;
                _repository.Save(reading);
                Logger.Log<MeterRecordReceiver>("Saved meter reading");
                SaveLogBookEntry(newEntry);
                return newEntry;
            }

            // Validation runs again here only to log each error.
            foreach (var e in newEntry.Validate (false))
                Logger.Log<MeterRecordReceiver> ("Invalid meter reading: " + e);

            Logger.Log<MeterRecordReceiver> ("Invalid entry, bg Value " + (newEntry.BgValue.HasBgValue ?
                newEntry.BgValue.DomainValue.ValueInMgdl().ToString(CultureInfo.InvariantCulture) :
                "-"));

            return null; // Do not save this reading, because it's invalid
	}

        /// <summary>
        /// The entry is eligible only if its timestamp lies strictly within five minutes before or
        /// after now. A result taken 6 minutes ago is not eligible.
        /// </summary>
        private void SetEntryEligibility(LogBookEntry newEntry)
        {
            var cutOffTime = DateTimeWrapper.Now.Subtract(TimeSpan.FromMinutes(5));
            var maxTime = DateTimeWrapper.Now.Add(TimeSpan.FromMinutes(5));
            var timeToEval = newEntry.Timestamp;

            if (timeToEval.After(cutOffTime) && timeToEval.Before(maxTime))
            {
                newEntry.AdvisorEligible = true;
            }
            else
            {
                newEntry.AdvisorEligible = false;
            }
        }

        /// <summary>
        /// Valid means validation without the flag produced no errors.
        /// </summary>
        private bool IsEntryValid(LogBookEntry currentEntry)
        {
            return currentEntry.Validate(false).IsEmpty();
        }

        private void TrackBgValueReceivedFromMeter()
        {
            _eventTracker.TrackEvent("metrics", "metrics", "bgValueReceivedFromMeter", 1);
        }

        private void TrackMeterModel(string meterModel)
        {
            _eventTracker.TrackEvent("meter", "model", meterModel, 1);
        }

        /// <summary>
        /// Publishes the saved message directly on the calling thread, not through the dispatcher,
        /// and marks that the user has added an entry.
        /// </summary>
        private void SaveLogBookEntry(LogBookEntry entry)
        {
            _logBookEntryRepository.Save(entry);
            Logger.Log<MeterRecordReceiver>("New result from meter.  BG " + entry.BgValue + " (if available/configured)");

            _messageHub.Publish(new LogbookEntrySavedMessage(entry, MethodOfEntry.Meter));

            // Keep track of whether the user has added an entry
            _userSettings.HasAddedAnEntry = true;
        }

        /// <summary>
        /// Duplicate means a reading with the same meter address and sequence number is already
        /// stored.
        /// </summary>
        private bool HasMeterReading(MeterReading reading)
        {
            var existingReading = _repository.GetMeterReadingByMacAddressAndSequenceNumber(reading.MacAddress, reading.SequenceNumber);

            return (existingReading != null);
        }

        public void ReceiveTimeUpdate (TimeSourceUpdate refTime)
        {
            _timeKeeper.ReceiveTimeUpdate (refTime);
        }

        /// <summary>
        /// Null counts as no flags.
        /// </summary>
        private static bool HasAnyReadingFlags(MeterReading reading)
        {
            if (reading == null)
                return false;

            return reading.MeterControl || reading.MeterFlagHI || reading.MeterFlagLO;
        }

        /// <summary>
        /// Below means strictly lower than the user's hypo target, compared in mg/dL; an entry
        /// without a value is never below.
        /// </summary>
        private bool IsBelowHypo(LogBookEntry entry)
        {
            if (entry != null && entry.BgValue.HasBgValue && entry.BgValue.DomainValue.ValueInMgdl() < _userSettings.BgTargetHypo.ValueInMgdl())
                return true;

            return false;
        }

        /// <summary>
        /// All four conditions must hold: advisor on, value below target, entry time inside the
        /// window, and an entry valid for recommendation.
        /// </summary>
        private bool ShouldSendToHypoScreen(LogBookEntry entry, EntryTime entryTime, NowTime nowTime)
        {
            return _userSettings.AdvisorEnabled &&
                   IsBelowHypo(entry) &&
                   EntryTimeWithinTenMinutes(nowTime, entryTime) &&
                   entry.ValidForRecommendation;
        }

        /// <summary>
        /// True when the entry time lies less than one minute after now and less than ten minutes
        /// before it. Either value being null gives false.
        /// </summary>
        private static bool EntryTimeWithinTenMinutes(NowTime nowTime, EntryTime entryTime)
        {
            if (nowTime == null || entryTime == null)
                return false;

            // The difference is compared with the MiscConstants millisecond values. An entry three
            // minutes old gives -180000, inside the range from -600000 to 60000, so it passes.
            var windowEpochTimeInSeconds = entryTime.GetCombinedTime() - nowTime.Now;

            if (windowEpochTimeInSeconds < MiscConstants.OneMinuteInMilliseconds &&
                windowEpochTimeInSeconds > -MiscConstants.TenMinutesInMilliseconds)
                return true;

            return false;
        }

        /// <summary>
        /// Holds a failure count that starts at zero and a sequence number that starts at -1.
        /// </summary>
        private class MultipleRtcFailureData
        {
            public int FailureCount;
            public int LastRtfcSeqNo;

            public MultipleRtcFailureData()
            {
                FailureCount = 0;
                LastRtfcSeqNo = -1;
            }
        }
    }
}
