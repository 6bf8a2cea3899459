/*
 * Restores a backup into the local repositories and user settings, all inside one SQLite
 * transaction. Import first clears existing rows unless the backup is appended, then restores
 * structured tests with their days and the logbook entries. Version-2 data (meters, readings,
 * recommendations, HCP flags) follows only when the file version is at least 2.0, then units,
 * bolus settings and URLs. The last step unlinks entries from incomplete three-day test days. The
 * dictionary _dayMap is shared state: ImportStructuredTests fills it with backup-to-inserted day
 * IDs, and ImportLogBookEntries reads it, so tests must be restored before entries.
 */
using System;
using Autofac;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.DomainModel;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.Logging;
using System.Linq;
using TinyMessenger;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Configuration;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;
using Telvimex.AccuChekConnect.Core.Reminders;
using System.Globalization;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using SQLite;
using Telvimex.AccuChekConnect.Core.Utilities.Time;

namespace  Telvimex.AccuChekConnect.Core.Persistence.Backup
{
	public class BackupDataImporter
	{
		private readonly SQLiteConnection _sqlConnection;
		private ILogBookEntryRepository _logbookEntryRepo;
		private IStructuredTestRepository _structuredTestRepository;
		private IUserSettings _userSettings;
		private IBolusSettingsRepository _bolusSettingsRepo;
		private IHealthStateRepository _healthStateRepo;
		private IEntryFieldRepository _entryFieldRepo;
		private IPictureEntryRespository _pictureEntryRepo;
		private IDayRepository _dayRepository;
		private IMeterReadingRepository _meterReadingRepository;
		private IRegisteredMeterRepository _registeredMeterRepository;
		private IRecommendationActionRepository _recommendationActionRepo;
		private IRecommendationSettingsRepository _recommendationSettingsRepo;
		private IReminderHistoryRepository _reminderHistoryRepo;
		private IReminderRepository _reminderRepo;
		private IStructuredTestReminderRepository _structuredTestReminderRepo;
		private ITimeBlockRepository _timeBlockRepo;
		private IEntryTimeRepository _entryTimeRepo;
		private IWebRecordRepository _webRecordRepo;
		private IAssociationRepository _credentialsRepo;
		private IAlarmBuilder _alarmBuilder;
		/// <summary>
		/// Maps each day ID from the backup to the row ID returned by its insert. Entries use it to
		/// point at the restored days.
		/// </summary>
		private Dictionary<int, int> _dayMap = new Dictionary<int, int>();
		private ITinyMessengerHub _messageHub;
		private Dictionary<int, int> _testMap = new Dictionary<int, int>();
		private ITimeKeeper _timeKeeper;

		public BackupDataImporter (	IDatabaseConnectionFactory databaseConnectionFactory, 
		                           	ILogBookEntryRepository logbookEntryRepo, 
		                           	IStructuredTestRepository structuredTestRepoistory, 
		                           	IUserSettings userSettings, 
		                           	IBolusSettingsRepository bolusSettingsRepo, 
		                           	IEntryFieldRepository entryFieldRepo, 
		                           	IHealthStateRepository healthStateRepo, 
		                           	IPictureEntryRespository pictureEntryRepo, 
		                           	IDayRepository dayRepository, 
		                           	IMeterReadingRepository meterReadingRepo, 
		                           	IRegisteredMeterRepository registeredMeterRepo, 
		                           	IRecommendationActionRepository recommendationActionRepo,
									IRecommendationSettingsRepository recommendationSettingsRepo, 
									IReminderHistoryRepository reminderHistoryRepo, 
									IReminderRepository reminderRepo, 
									IStructuredTestReminderRepository structuredTestReminderRepo, 
									ITimeBlockRepository timeBlockRepo, 
									IEntryTimeRepository entryTimeRepo, 
									IWebRecordRepository webRecordRepo, 
									IAssociationRepository credentialsRepo,
		                           	IAlarmBuilder alarmBuilder,
		                          	ITinyMessengerHub messageHub,
									ITimeKeeper timeKeeper)
		{
			// The connection is created once per importer. Import uses it only to wrap every
			// restore step in one transaction.
			_sqlConnection = databaseConnectionFactory.Create ();
			_userSettings = userSettings;
			_logbookEntryRepo = logbookEntryRepo;
			_structuredTestRepository = structuredTestRepoistory;
			_bolusSettingsRepo = bolusSettingsRepo;
			_entryFieldRepo = entryFieldRepo;
			_healthStateRepo = healthStateRepo;
			_pictureEntryRepo = pictureEntryRepo;
			_dayRepository = dayRepository;
			_meterReadingRepository = meterReadingRepo;
			_registeredMeterRepository = registeredMeterRepo;
			_recommendationActionRepo = recommendationActionRepo;
			_recommendationSettingsRepo = recommendationSettingsRepo;
			_reminderHistoryRepo = reminderHistoryRepo;
			_reminderRepo = reminderRepo;
			_structuredTestReminderRepo = structuredTestReminderRepo;
			_timeBlockRepo = timeBlockRepo;
			_entryTimeRepo = entryTimeRepo;
			_webRecordRepo = webRecordRepo;
			_credentialsRepo = credentialsRepo;
		    _alarmBuilder = alarmBuilder;
		    _messageHub = messageHub;
		    _timeKeeper = timeKeeper;
		}


		/// <summary>
		/// The step order matters: clearing precedes inserts, tests and days precede the entries
		/// that reference them, and the three-day cleanup runs last so it sees everything saved
		/// before it.
		/// </summary>
		public void Import (BackupData data)
		{
			// sqlite-net rolls the transaction back and rethrows if any step throws, so a failed
			// import leaves the previous data in place.
			_sqlConnection.RunInTransaction(() => {
			    ClearData (data);
			    // Version-1 data (tests, days, entries) is restored for every file version.
			    RestoreVersion1Features (data);

			    if (FileSupportsVersion2Features (data))
			    {
			        RestoreVersion2Features (data);
			    }

				// This runs after RestoreVersion2Features, whose settings reset would otherwise
				// wipe the restored units and targets.
				RestoreUserSettings (data);

				// Only an override backup that declares bolus advice rebuilds the bolus settings.
				// Every other import keeps the existing settings but clears their completed-setup
				// flag.
				if (data.Override && data.BolusAdviceDeclared) {
					SetupVerificationModeForBolusSettings (data);
				} else {
					var bolusSettings = _bolusSettingsRepo.GetBolusSettings();
				    bolusSettings.CompletedBasicSetup = false;
					_bolusSettingsRepo.SaveBolusSettings(bolusSettings);
				}    

                if (data.Override) {
                	SetConfigurationUrls(data);
                }

				// Data.Override is passed as the flag that stops tests from being marked
				// incomplete.
				UnlinkEntriesFromPartialThreeDayTest(data.Override);
			});

		}

		/// <summary>
		/// Does nothing when data.Append is true, so appended imports keep all existing rows.
		/// </summary>
		private void ClearData(BackupData data)
		{

			try
			{
				if (!data.Append)
				{
                    // Test notifications are stopped while the reminders can still be read,
                    // because the reminder table is emptied below.
                    foreach (var structuredTestReminder in _structuredTestReminderRepo.GetStructuredTestReminders())
				    {
				        _alarmBuilder.StopNotificationForTest(structuredTestReminder);
				    }

					_logbookEntryRepo.DeleteAllRows();
					_entryFieldRepo.DeleteAllRows();
					_healthStateRepo.DeleteAllRows();
					_pictureEntryRepo.DeleteAllRows();
					_structuredTestRepository.DeleteAllRows();
					_dayRepository.DeleteAllRows();
					_meterReadingRepository.DeleteAllRows();
					_registeredMeterRepository.DeleteAllRows();
					_recommendationActionRepo.DeleteAllRows();
					_recommendationSettingsRepo.DeleteAllRows();
					_reminderHistoryRepo.DeleteAllRows();
					_reminderRepo.DeleteAllRows();
					_structuredTestReminderRepo.DeleteAllRows();
					_timeBlockRepo.DeleteAllRows();
					_entryTimeRepo.DeleteAllRows();
					_webRecordRepo.DeleteAllRows();
					_credentialsRepo.DeleteAllRows();
				}
			}
			catch (Exception ex)
			{
				Logger.Log<BackupDataImporter>("Problem cleaning up data before import", ex);
				throw ex;
			}

		}

        /// <summary>
        /// Parses the version with the invariant culture so "2.1" reads the same on every device
        /// locale. For example, "2.1" gives true and "1.5" gives false, while null or non-numeric
        /// text makes TryParse fail and gives false.
        /// </summary>
        private bool FileSupportsVersion2Features(BackupData data)
        {
            var value = 0.0;

            if (double.TryParse(data.FileVersion, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
            {
                return value >= 2.0;
            }

            return false;
        }

        /// <summary>
        /// Each setting is overwritten only when the backup carries a value. Null, empty or
        /// whitespace strings and a null ValidateSSL keep the current setting.
        /// </summary>
        private void SetConfigurationUrls(BackupData data)
        {
            if (!String.IsNullOrWhiteSpace(data.WebUrl))
            {
                _userSettings.WebUrl = data.WebUrl;
            }

            if (!String.IsNullOrWhiteSpace(data.WebBrowserUrl))
            {
                _userSettings.WebBrowserUrl = data.WebBrowserUrl;
            }

            if (!String.IsNullOrWhiteSpace(data.RegistrationUrl))
            {
                _userSettings.RegistrationUrl = data.RegistrationUrl;
            }

            if (!String.IsNullOrWhiteSpace(data.ActivationUrl))
            {
                _userSettings.ActivationUrl = data.ActivationUrl;
            }

            if (!String.IsNullOrWhiteSpace(data.GoogleAnalyticsAndroid))
            {
                _userSettings.GoogleAnalyticsAndroid = data.GoogleAnalyticsAndroid;
            }

            if (!String.IsNullOrWhiteSpace(data.GoogleAnalyticsiOS))
            {
                _userSettings.GoogleAnalyticsiOS = data.GoogleAnalyticsiOS;
            }

            if (data.ValidateSSL.HasValue)
            {
                _userSettings.ValidateSSL = data.ValidateSSL.Value;
            }
        }

        private void RestoreVersion2Features(BackupData data)
        {
            // Settings are reset before anything else here, and the web association is the only
            // part kept.
            _userSettings.ResetAllSettingsExceptWebAssociation();

            ImportRegisteredMeters(data);
            ImportMeterReadings(data);
            ImportRecommendationActions(data);
            ImportHcpValidation(data);
        }

        /// <summary>
        /// Readings are grouped by the UUID of their logbook entry, so each group holds every
        /// reading claiming the same entry. A failure in any group is logged and replaced by the
        /// same collision exception, which aborts the whole import.
        /// </summary>
        private void ImportMeterReadings(BackupData data)
        {
            try
            {
                foreach (var grouping in data.MeterReadings.GroupBy(mr => mr.LogBookEntryUuid))
                {
                    var readings = grouping.ToArray();

                    if (data.Append)
                    {
                        // When appending, the reading already stored for this entry joins the
                        // group, so it must match the backup's copy. Nulls are dropped when
                        // nothing is stored.
                        readings = readings.Concat(new[] { _meterReadingRepository.GetMeterReadingForLogBookEntry(readings[0].LogBookEntryUuid) })
                                           .Where(x => x != null)
                                           .ToArray();
                    }

                    // Readings with this placeholder key share no real entry, so they are saved
                    // one by one instead of being compared.
                    if (grouping.Key == "corrupt_meter_reading")
                    {
                        SaveCorruptMeterReadings(readings);
                    }
                    else
                    {
                        SaveMeterReadings(readings);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log<BackupDataImporter>("Problem importing meter readings", ex);
                throw new Exception("Meter Reading had a Logbook UUID Collision");
            }
        }

        /// <summary>
        /// Each reading in the group must be flagged corrupt. The first one that is not stops the
        /// loop with an ArgumentException, and readings before it have already been saved.
        /// </summary>
        private void SaveCorruptMeterReadings(MeterReading[] meterReadings)
        {
            foreach (var meterReading in meterReadings)
            {
                if (!meterReading.IsCorruptReading)
                {
                    throw new ArgumentException("Meter reading was not corrupt: " + meterReading);
                }

                _meterReadingRepository.Save(meterReading);
            }
        }

        /// <summary>
        /// Saves one reading per entry. A lone reading is saved as is, and a group is saved as its
        /// first member only when every reading equals it on all the compared fields. For example,
        /// two identical copies from a backup and the database store one row, but different
        /// sequence numbers throw.
        /// </summary>
        private void SaveMeterReadings(MeterReading[] meterReadings)
        {
            var meterReading = meterReadings[0];

            if (meterReadings.Length == 1 || meterReadings.All(mr => Equals(mr.GlucoseValue, meterReading.GlucoseValue) &&
                                                                     mr.HasAnyFlags == meterReading.HasAnyFlags &&
                                                                     mr.HasHiOrLoFlag == meterReading.HasHiOrLoFlag &&
                                                                     mr.MacAddress.Value == meterReading.MacAddress.Value &&
                                                                     Equals(mr.MeasurementContextFlag, meterReading.MeasurementContextFlag) &&
                                                                     mr.MeterControl == meterReading.MeterControl &&
                                                                     mr.MeterFlagHI == meterReading.MeterFlagHI &&
                                                                     mr.MeterFlagLO == meterReading.MeterFlagLO &&
                                                                     mr.ReadingDate.TimeInMillisSinceJan1970 == meterReading.ReadingDate.TimeInMillisSinceJan1970 &&
                                                                     mr.RtcFailure == meterReading.RtcFailure &&
                                                                     mr.SequenceNumber == meterReading.SequenceNumber))
            {
                _meterReadingRepository.Save(meterReading);
            }
            else
            {
                throw new Exception("Meter Reading had a Logbook UUID Collision");
            }
        }

        /// <summary>
        /// Each registered meter is saved as it comes; any failure is logged and rethrown.
        /// </summary>
        private void ImportRegisteredMeters(BackupData data)
        {
            try
            {
                foreach (var registeredMeter in data.RegisteredMeters)
                {
                    _registeredMeterRepository.SaveRegisteredMeter(registeredMeter);
                }
            }
            catch (Exception ex)
            {
                Logger.Log<BackupDataImporter>("Problem importing registered meters", ex);
                throw ex;
            }
        }

        private void ImportRecommendationActions(BackupData data)
        {
            try
            {
                foreach (var recAction in data.RecommendationActions)
                {
                    _recommendationActionRepo.Save(recAction);
                }
            }
            catch (Exception ex)
            {
                Logger.Log<BackupDataImporter>("Problem importing recommendation actions", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Both HCP validation flags are copied from the backup unconditionally, including false
        /// values.
        /// </summary>
        private void ImportHcpValidation(BackupData data)
        {
            _userSettings.HcpCodeValidated = data.HCPCodeValidation;
            _userSettings.FmdbaHcpCodeValidated = data.FmdbaHcpCodeValidation;
        }

		/// <summary>
		/// BgUnit is always taken from the backup. Each other unit and target changes only when its
		/// field is non-null.
		/// </summary>
		private void RestoreUserSettings(BackupData data)
		{
			_userSettings.BgUnit = data.BGDisplayUnit;

			if(data.BpDisplayUnit != null)
			{
				_userSettings.BloodPressureUnit = UnitBackupConversions.ToBloodPressureUnit(data.BpDisplayUnit);
			}

		    if (data.CarbDisplayUnit != null)
		    {
                _userSettings.CarbUnit = UnitBackupConversions.ToCarbUnit(data.CarbDisplayUnit);
		    }

			if(data.CalorieDisplayUnit != null)
			{
                _userSettings.CalorieUnit = UnitBackupConversions.ToCalorieUnit(data.CalorieDisplayUnit);
			}

			if(data.WeightDisplayUnit != null)
			{
                _userSettings.WeightUnit = UnitBackupConversions.ToWeightUnit(data.WeightDisplayUnit);
			}

		    if (data.PreprandialLow != null)
		    {
		        // Targets are parsed with the invariant culture and always stored as mg/dL,
		        // whatever BgUnit says. For example, "70" becomes 70 mg/dL, and unparsable text
		        // throws a FormatException that aborts the import.
		        _userSettings.BgTargetPreLow = new Bg(decimal.Parse(data.PreprandialLow, CultureInfo.InvariantCulture),
		                                              BloodGlucoseUnit.Mgdl);
		    }

		    if (data.PreprandialHigh != null)
		    {
		        _userSettings.BgTargetPreHigh = new Bg(decimal.Parse(data.PreprandialHigh, CultureInfo.InvariantCulture),
		                                               BloodGlucoseUnit.Mgdl);
		    }

		    if (data.PostprandialLow != null)
		    {
		        _userSettings.BgTargetPostLow = new Bg(decimal.Parse(data.PostprandialLow, CultureInfo.InvariantCulture),
		                                               BloodGlucoseUnit.Mgdl);
		    }

		    if (data.PostprandialHigh != null)
		    {
		        _userSettings.BgTargetPostHigh = new Bg(decimal.Parse(data.PostprandialHigh, CultureInfo.InvariantCulture),
		                                                BloodGlucoseUnit.Mgdl);
		    }
		}

		private double? FromCarb(Carb carb)
		{
			var carbValue = 0m;

			switch(_userSettings.CarbUnit)
			{
			case CarbUnit.Grams:
				carbValue = carb.ValueInGram();
				break;

			case CarbUnit.BE:
				carbValue = carb.ValueInBe();
				break;

			case CarbUnit.BW:
				carbValue = carb.ValueInBw();
				break;

			case CarbUnit.CB:
				carbValue = carb.ValueInCb();
				break;

			case CarbUnit.CE_112:
				carbValue = carb.ValueInCe112();
				break;

			case CarbUnit.CE_115:
				carbValue = carb.ValueInCe115();
				break;

			case CarbUnit.CE_120:
				carbValue = carb.ValueInCe120();
				break;

			case CarbUnit.KE:
				carbValue = carb.ValueInKe();
				break;

			case CarbUnit.PTGL:
				carbValue = carb.ValueInPtgl();
				break;
			}

			return Convert.ToDouble(carbValue);
		}

        /// <summary>
        /// Accepts "h:mm" or a bare minute count. For example, "1:30" gives 1 h 30 min and "90"
        /// gives 90 minutes, while any parts after a second colon are ignored.
        /// </summary>
        private TimeSpan FromTimeString(string timeString)
        {
            if (timeString.Contains(":"))
            {
                var components = timeString.Split(':');
                return new TimeSpan(int.Parse(components[0]), int.Parse(components[1]), 0);
            }
            return new TimeSpan(0, int.Parse(timeString), 0);
        }

        /// <summary>
        /// Replaces the bolus settings with ones built from the backup and marked as set up. It
        /// also replaces the time blocks, advisor exercises, health events, insulin slot and hypo
        /// limit, then switches the time keeper into bypass mode.
        /// </summary>
        private void SetupVerificationModeForBolusSettings(BackupData data)
        {
            var timeBlock = data.TimeBlocks.FirstOrDefault();

            _bolusSettingsRepo.DeleteBolusSettings();

            var bolusSettings = new BolusSettings
                {
                    MealRise = data.MealRise,
                    MaxInsulinDose = data.MaxBolus,
                    CompletedBasicSetup = true,
                    SnackSize = data.SnackSize,
                    ActingTime = FromTimeString(data.ActingTime),
                    OffsetTime = FromTimeString(data.OffsetTime),
                    BolusIncrement = data.InsulinIncrement
                };

			if(data.UseFixedMealAdvisor)
            {
                // Fixed meal doses are set only when the fixed meal advisor is used; otherwise the
                // new settings keep their default.
                bolusSettings.FixedMealInsulinDoses = new Dictionary<FixedMeal, double?>
					{
						{FixedMeal.Breakfast, data.FixedMealBreakfast},
						{FixedMeal.Lunch, data.FixedMealLunch},
						{FixedMeal.Dinner, data.FixedMealDinner},
						{FixedMeal.Snack, data.FixedMealSnack}
					};
			}

		    // An unknown insulin ID falls back to the configuration with ID 0.
		    if (InsulinConfiguration.IsValidId(data.FastActingInsulinId))
		    {
		        bolusSettings.BolusInsulinId = InsulinConfiguration.ForId(data.FastActingInsulinId).Id;
		    }
		    else
		    {
                bolusSettings.BolusInsulinId = InsulinConfiguration.ForId(0).Id;             
		    }

            // Calc Chart
			if (timeBlock != null)
			{
			    _timeBlockRepo.DeleteAllRows();

				// Blocks are renumbered from 1 in backup order, so IDs from the backup are
				// discarded. For example, three blocks get IDs 1, 2 and 3.
				var id = 1;
				foreach (var validTimeBlock in data.TimeBlocks)
				{
					validTimeBlock.Id = id;
					_timeBlockRepo.InsertTimeBlock(validTimeBlock);
					id++;
				}

                // Only the first time block supplies the sensitivity, target range and carb ratio.
                bolusSettings.InsulinSensitivity = new InsulinSensitivity(timeBlock.InsulinSensitivityBg, (double) timeBlock.InsulinSensitivityInsulin);
                bolusSettings.TargetRange = timeBlock.TargetRange;
                bolusSettings.CarbRatio = new CarbRatio(timeBlock.CarbRatioCarb, (double) timeBlock.CarbRatioInsulin);
			}

			_bolusSettingsRepo.SaveBolusSettings(bolusSettings);

			ImportExercises(data);
			ImportHealthStates(data);

		    if (InsulinConfiguration.IsValidId(data.FastActingInsulinId))
		    {
                _userSettings.InsulinSlot1 = InsulinConfiguration.ForId(data.FastActingInsulinId);
		    }
		    else
		    {
                _userSettings.InsulinSlot1 = InsulinConfiguration.ForId(0);
		    }

		    _userSettings.HcpCodeValidated = true;
		    _userSettings.AdvisorEnabled = true;
		    _userSettings.UseFixedMealAdvisor = data.UseFixedMealAdvisor;
		    // The hypo limit is stored in mg/dL, like the glucose targets.
		    _userSettings.BgTargetHypo = new Bg(Convert.ToDecimal(data.HypoLimit), BloodGlucoseUnit.Mgdl);

		    _timeKeeper.EnableBypassMode(true);
		}


        /// <summary>
        /// A failure here is logged and rethrown, which aborts the import.
        /// </summary>
        private void ImportExercises(BackupData data)
		{
			try
			{
				_healthStateRepo.UpdateAdvisorExercises(data.Exercises);
			}
			catch (Exception ex)
			{
				Logger.Log<BackupDataImporter> ("Problem importing exercises", ex);
				throw ex;
			}
		}

		/// <summary>
		/// Unlike exercises, a failure here is only logged, and the import carries on without the
		/// health events.
		/// </summary>
		private void ImportHealthStates(BackupData data)
		{
			try
			{
				_healthStateRepo.UpdateAdvisorHealthEvents(data.HealthStates);
			}
			catch (Exception ex)
			{
				Logger.Log<BackupDataImporter> ("Problem importing health events", ex);
			}
		}


		/// <summary>
		/// Padding and entry-field merging change the backup data in memory before anything is
		/// inserted. Tests and days go in before entries because entries need _dayMap.
		/// </summary>
		private void RestoreVersion1Features(BackupData data)
		{

			CleanUpShortStructuredTests(data);

			CleanUpEntryFields(data);

			ImportStructuredTests(data);

			ImportLogBookEntries(data);
		}

		/// <summary>
		/// Note, medication and health state fields are grouped by entry ID and attached to the
		/// matching backup entry, replacing its lists. Fields whose entry is not in the backup are
		/// dropped.
		/// </summary>
		private void CleanUpEntryFields(BackupData data)
		{

			var notes = from ef in data.EntryFields
						where ef.Type == EntryField.EntryFieldType.Note
						group ef by ef.EntryId;


			foreach (var noteEntryIdGroup in notes)
			{
				Logger.Log<BackupDataImporter>("Note for " + noteEntryIdGroup.Key);
				var entry = data.GetEntry(noteEntryIdGroup.Key.ToString());
				if (entry != null)
				{
					entry.SetNotes(noteEntryIdGroup.Select(ef => ef.Value).ToList());
				}
			}

			var medications = from ef in data.EntryFields
							  where ef.Type == EntryField.EntryFieldType.Medication
							  group ef by ef.EntryId;

			foreach (var med in medications)
			{
				Logger.Log<BackupDataImporter>("Medication for " + med.Key);
				var medEntry = data.GetEntry(med.Key.ToString());
				if (medEntry != null)
				{
					medEntry.SetMedications(med.Select(m => m.Value).ToList());
				}
			}

			var healthstates = from ef in data.EntryFields
							   where ef.Type == EntryField.EntryFieldType.Healthstate
							   group ef by ef.EntryId;

			foreach (var hs in healthstates)
			{
				Logger.Log<BackupDataImporter>("HealthState for " + hs.Key);
				var hsEntry = data.GetEntry(hs.Key.ToString());
				if (hsEntry != null)
				{
					// Each health event takes its title from the field value and its creation time
					// from the field timestamp.
					hsEntry.SetHealthEvents(hs.Select(s => new HealthEvent {Title = s.Value, Created = s.TimeStamp}).ToList());
				}
			}
		}


		/// <summary>
		/// Pair tests are padded to 7 days and three-day tests to 3, while other test types are
		/// left as they are.
		/// </summary>
		private void CleanUpShortStructuredTests(BackupData data)
		{
			foreach(var structuredTest in data.StructuredTests)
			{
				if (structuredTest.Type == StructuredTestType.Pair)
				{
					FillTestWithDaysToCapacity(data, structuredTest, 7);
				}
				else if (structuredTest.Type == StructuredTestType.ThreeDay) {
					FillTestWithDaysToCapacity(data, structuredTest, 3);
				}
			}
		}

		/// <summary>
		/// Appends days to data.Days until the test owns dayCapacity of them. Each new day gets the
		/// next ID above the highest in the list (1 if empty), the next day number, and the test
		/// start date. For example, a three-day test with one day, where the largest ID is 10,
		/// gains days 11 and 12 numbered 2 and 3.
		/// </summary>
		private void FillTestWithDaysToCapacity(BackupData data, StructuredTest test, int dayCapacity)
		{
			var testId = test.GetId();
			var dayCount = (from d in data.Days where d.GetTestId().Equals(testId) select d).Count();

			while (dayCount < dayCapacity) {
				dayCount++;
				var newDate = test.GetStartDate().AddDays(0);
				var day = new Day (data.Days.Select(d => d.GetId()).DefaultIfEmpty(0).Max() + 1, test.GetId (), dayCount, newDate);
				data.Days.Add (day);
			}
        }

		/// <summary>
		/// Walks every historical three-day test in the repository, not just the imported ones. It
		/// strips entries from days that are not completed and saves every test. Tests are copied
		/// to lists first so saving does not disturb the enumeration.
		/// </summary>
		private void UnlinkEntriesFromPartialThreeDayTest(bool hasSpecialHash)
		{
		    foreach (ThreeDayTest threeDayTest in _structuredTestRepository.GetHistoricalTests(StructuredTestType.ThreeDay).Cast<ThreeDayTest>().ToList())
			{
		        foreach (Day day in threeDayTest.GetDays().ToList())
		        {
		            if (!day.IsCompleted())
		            {           
		                UnlinkEntriesFromIncompleteDay(day);
		            }
		        }
		        // An incomplete past test becomes INCOMPLETE only when the backup is not an
		        // override.
		        if (!threeDayTest.IsCompleted() && !hasSpecialHash && threeDayTest.GetStatus() == StructuredTestStatus.PAST)
		        {
		            threeDayTest.SetStatus (StructuredTestStatus.INCOMPLETE);
		        }
		        _structuredTestRepository.SaveStructuredTest(threeDayTest);
			}

		}

        /// <summary>
        /// Each entry loses its day link and gets the Other event before being saved. The day is
        /// then saved with an empty entry list.
        /// </summary>
        private void UnlinkEntriesFromIncompleteDay(Day day)
        {
            foreach (var logbookEntry in day.GetEntries().ToList())
            {
                logbookEntry.BgEventValue = BgEvent.Other;
                logbookEntry.DayId = null;
                _logbookEntryRepo.Save(logbookEntry);
            }
            day.SetEntries(new List<LogBookEntry>());
            _dayRepository.SaveDay(day);
        }


		/// <summary>
		/// Entries are saved only after their day IDs are remapped to the inserted days. An entry
		/// whose day ID is missing from _dayMap throws a KeyNotFoundException, which is logged and
		/// rethrown.
		/// </summary>
		private void ImportLogBookEntries(BackupData data)
		{
			try
			{
				if (data.Append)
				{
					//make sure we save previously soft-deleted entries.
					foreach (var entry in data.LogbookEntries)
					{
						entry.Id = 0;
					}
				}

				foreach (var entry in data.LogbookEntries)
				{
					if (entry.DayId != null)
					{
						entry.DayId = _dayMap[entry.DayId.Value];
						// The test type is read back from the repository through the new day ID,
						// so it reflects the restored test.
						entry.StructuredTestType = _structuredTestRepository.GetStructuredTestFromDayId(entry.DayId.Value).Type;
					}
				}
				_logbookEntryRepo.SaveAll(data.LogbookEntries, true);

				// The message carries the UUID of every entry in the backup, not only the ones
				// with days.
				_messageHub.Publish(new LogBookEntriesImportedMessage(data.LogbookEntries.Select(entry => entry.Uuid)));

				DoSpecialHashLogicForVerification(data);

			}
			catch (Exception ex) 
			{
				Logger.Log <BackupDataImporter> ("Problem importing log book entries", ex);
				throw ex;
			}
		}

		/// <summary>
		/// Only override backups write entry-time records, each holding the entry UUID, its
		/// timestamp in milliseconds since 1970 and 0. Appended imports cover just the backup's
		/// entries, and otherwise every entry in the repository after the import.
		/// </summary>
		private void DoSpecialHashLogicForVerification(BackupData data)
		{
            if (data.Override)
			{
                var entries = data.Append ? data.LogbookEntries : _logbookEntryRepo.GetAllEntries();
				foreach (var entryTime in entries.Select(lbe => new EntryTime(lbe.Uuid, lbe.Timestamp.TimeInMillisSinceJan1970, 0)))
				{
					_entryTimeRepo.Save(entryTime);
				}
			}
		}

		/// <summary>
		/// Inserts each test and then its days, recording old-to-new day IDs. The first test and
		/// day are preselected so the log line has values even if the failure happens before the
		/// loop. Every test needs at least one day in the backup, or the lookup below throws;
		/// padding guarantees this only for pair and three-day tests.
		/// </summary>
		private void ImportStructuredTests(BackupData data)
		{
			StructuredTest test = data.StructuredTests.FirstOrDefault();
			Day day = data.Days.FirstOrDefault();

			try
			{
                // Days are grouped by their original test ID before any test is inserted and
                // renumbered.
                var days = data.Days.GroupBy(d => d.GetTestId()).ToDictionary(a => a.Key);
                foreach (var structuredTest in data.StructuredTests)
                {
                    test = structuredTest;
                    var testId = structuredTest.GetId();
                    var testRestoredId = _structuredTestRepository.SaveViaInsert(structuredTest);
                    // Dictionary.Add throws if two tests in the backup share an ID, which aborts
                    // the import.
                    _testMap.Add(testId, testRestoredId);

                    foreach (var originalDay in days[testId])
                    {
                        day = originalDay;
                        var dayId = originalDay.GetId();
                        // The day is relinked to the test's Id as it stands after the insert, not
                        // to the backup ID.
                        originalDay.SetTestId(structuredTest.Id);
                        var dayRestoredId = _dayRepository.SaveViaInsert(originalDay);
                        _dayMap.Add(dayId, dayRestoredId);					
                    }
                }
			}
			catch (Exception ex)
			{
				Logger.Log<BackupDataImporter> ("Problem importing structured test testid+" + test.Id + " dayid=" + day.GetId(), ex);
				throw ex;
			}
		}
	}
}
