/*
 * Builds one BackupData snapshot for a backup from the repositories and the current user settings.
 * Export creates the object and stamps it with the application version. It then runs the populate
 * steps in a fixed order, and each step sets fields on that object or appends to its collections.
 * Apart from the injected dependencies, nothing is kept between calls, so every Export queries the
 * repositories again and returns a new object. PopulateRecommendedActions reads back the
 * LogbookEntries collection of the same object, so it must run after the steps that store entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Configuration;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    public class BackupDataExporter
    {
        private ILogBookEntryRepository _logbookEntryRepo;
        private IStructuredTestRepository _structuredTestRepository;
        private IUserSettings _userSettings;
        private IHealthStateRepository _healthStateRepo;
        private IMeterReadingRepository _meterReadingRepository;
        private IRegisteredMeterRepository _registeredMeterRepository;
        private ITimeBlockRepository _timeBlockRepo;
        private IEntryTimeRepository _entryTimeRepo;
        private IApplicationMetadata _appMetadata;
        private IEntryFieldRepository _entryFieldRepo;

        /// <summary>
        /// Stores the dependencies without null checks. A null one only surfaces as an exception
        /// when Export reaches the step that uses it.
        /// </summary>
        public BackupDataExporter(ILogBookEntryRepository logbookEntryRepo, 
            IStructuredTestRepository structuredTestRepoistory,
            IUserSettings userSettings, 
            IHealthStateRepository healthStateRepo,
            IMeterReadingRepository meterReadingRepo,
            IRegisteredMeterRepository registeredMeterRepo,
            ITimeBlockRepository timeBlockRepo,
            IEntryTimeRepository entryTimeRepo,
            IApplicationMetadata appMetadata,
            IEntryFieldRepository entryFieldRepo)
        {
            _userSettings = userSettings;
            _logbookEntryRepo = logbookEntryRepo;
            _structuredTestRepository = structuredTestRepoistory;
            _healthStateRepo = healthStateRepo;
            _meterReadingRepository = meterReadingRepo;
            _registeredMeterRepository = registeredMeterRepo;
            _timeBlockRepo = timeBlockRepo;
            _entryTimeRepo = entryTimeRepo;
            _appMetadata = appMetadata;
            _entryFieldRepo = entryFieldRepo;
        }

        public BackupData Export()
        {
            var backupData = new BackupData()
            {
                ProductVersion = _appMetadata.ApplicationVersion
            };
            PopulateUserSettings(backupData);
            PopulateMetersAndMeterReadings(backupData);
            PopulateLogbookEntries(backupData);
            PopulateStructuredTests(backupData);
            PopulateTimeBlocks(backupData);
            PopulateHealthStatesAndExercises(backupData);
            // Must stay after PopulateLogbookEntries, because it filters the entries already
            // stored in backupData rather than querying a repository.
            PopulateRecommendedActions(backupData);
            PopulateInsulins(backupData);
            PopulateListEntries(backupData);
            PopulateDiagnosticData(backupData);
            return backupData;
        }

        private void PopulateListEntries(BackupData backupData)
        {
            // A fixed list of five labels, written whatever the stored data holds.
            backupData.Lists["EnergyLevels"] = new List<string>()
            {
                "Poor",
                "Low",
                "Medium",
                "High",
                "Great"
            };

            // Preset titles come first, followed by the title of every stored unique health event.
            // Int32.MaxValue is passed as the limit, so no cap applies. Nothing removes
            // duplicates, so a title that is both a preset and stored appears twice.
            backupData.Lists["HealthStates"] = HealthEvent
                                                 .Presets
                                                 .Select(he => he.Title)
                                                 .Concat(_entryFieldRepo
                                                 .GetUniqueHealthEvents(Int32.MaxValue)
                                                 .Select(he => he.Title))
                                                 .ToList();

            // Presets come first. A stored medication is added only if its Text matches no preset
            // Text exactly (ordinal, case-sensitive). So "Aspirin" stored beside an "Aspirin"
            // preset appears once, but "aspirin" would appear twice.
            backupData.Lists["Medications"] = Medication
                .Presets
                .Concat(_entryFieldRepo.GetUniqueMedications(Int32.MaxValue)
                .Where(m => Medication
                        .Presets
                        .All(p => m.Text != p.Text)))
                .Select(m => m.Text)
                .ToList();

            // Gets the names of the configured insulin slots in slot order, 1 then 2 then 3,
            // skipping any slot marked IsNone, so it holds zero to three names.
            backupData.Lists["Insulins"] = new List<string>();
            if (!_userSettings.InsulinSlot1.IsNone)
            {
                backupData.Lists["Insulins"].Add(_userSettings.InsulinSlot1.Name);
            }
            
            if (!_userSettings.InsulinSlot2.IsNone)
            {
                backupData.Lists["Insulins"].Add(_userSettings.InsulinSlot2.Name);
            }

            if (!_userSettings.InsulinSlot3.IsNone)
            {
                backupData.Lists["Insulins"].Add(_userSettings.InsulinSlot3.Name);
            }
        }

        /// <summary>
        /// Looks up the insulin configuration for the app's country code. Each slot is itself a
        /// sequence, so SelectMany flattens slot 1, then slot 2, then slot 3 into one run of
        /// insulins.
        /// </summary>
        private void PopulateInsulins(BackupData backupData)
        {
            // static insulins
            var insulinSet = InsulinConfiguration
                .ForCountry(_appMetadata.CountryCode);
            backupData.Insulins.AddRange(new[]
            {
                insulinSet.Slot1,
                insulinSet.Slot2,
                insulinSet.Slot3  
            }.SelectMany(a => a));
        }

        /// <summary>
        /// Only entries with HasRecommendation contribute, each adding its RecommendationAction. If
        /// no entries are stored yet, nothing is added.
        /// </summary>
        private static void PopulateRecommendedActions(BackupData backupData)
        {
            backupData.RecommendationActions
                      .AddRange(backupData.LogbookEntries
                      .Where(le => le.HasRecommendation)
                      .Select(le => le.RecommendationAction));
        }

        private void PopulateHealthStatesAndExercises(BackupData backupData)
        {
            backupData.HealthStates
                      .AddRange(_healthStateRepo.GetAllHealthEvents());
            backupData.Exercises
                      .AddRange(_healthStateRepo.GetAllExerciseTypes());
        }
        
        /// <summary>
        /// Appends every registered meter, then every meter reading, taken from their own
        /// repositories.
        /// </summary>
        private void PopulateMetersAndMeterReadings(BackupData backupData)
        {
            var meters = _registeredMeterRepository.GetAllRegisteredMeters();

            backupData.RegisteredMeters
                      .AddRange(meters);

            var readings = _meterReadingRepository.GetAllMeterReadings();

            backupData.MeterReadings
                      .AddRange(readings);

            // The count is taken from backupData.MeterReadings, so it would include any readings
            // that were already in that collection.
            Logger.Log<BackupDataExporter>("Found " + backupData.MeterReadings.Count + " Readings");
        }

        private void PopulateTimeBlocks(BackupData backupData)
        {
            backupData.TimeBlocks
                      .AddRange(_timeBlockRepo.GetTimeBlocks());
        }

        private void PopulateUserSettings(BackupData data)
        {
            // The blood glucose unit is copied as is. The other display units go through
            // UnitBackupConversions into their backup form.
            data.BGDisplayUnit = _userSettings.BgUnit;
            data.BpDisplayUnit = UnitBackupConversions.ToBackup(_userSettings.BloodPressureUnit);
            data.CarbDisplayUnit = UnitBackupConversions.ToBackup(_userSettings.CarbUnit);
            data.CalorieDisplayUnit = UnitBackupConversions.ToBackup(_userSettings.CalorieUnit);
            data.WeightDisplayUnit = UnitBackupConversions.ToBackup(_userSettings.WeightUnit);
            data.HCPCodeValidation = _userSettings.HcpCodeValidated;
            data.FmdbaHcpCodeValidation = _userSettings.FmdbaHcpCodeValidated;
			data.UseFixedMealAdvisor = _userSettings.UseFixedMealAdvisor;
            
            // The targets are stored as mg/dL strings formatted with the invariant culture, so the
            // decimal separator is always "." whatever the device locale (180.5 becomes "180.5",
            // never "180,5").
            data.HyperglycemiaLevel = _userSettings.BgTargetHigh.ValueInMgdl()
                                                   .ToString(System.Globalization.CultureInfo.InvariantCulture);
            data.HypoglycemiaLevel = _userSettings.BgTargetHypo.ValueInMgdl()
                                                  .ToString(System.Globalization.CultureInfo.InvariantCulture);
            data.PreprandialLow = _userSettings.BgTargetPreLow.ValueInMgdl()
                                               .ToString(System.Globalization.CultureInfo.InvariantCulture);
            data.PreprandialHigh = _userSettings.BgTargetPreHigh.ValueInMgdl()
                                                .ToString(System.Globalization.CultureInfo.InvariantCulture);
            data.PostprandialLow = _userSettings.BgTargetPostLow.ValueInMgdl()
                                                .ToString(System.Globalization.CultureInfo.InvariantCulture);
            data.PostprandialHigh = _userSettings.BgTargetPostHigh.ValueInMgdl()
                                                 .ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Unlike the target strings, HypoLimit follows the display unit. It is the mg/dL value
            // when BGDisplayUnit is Mgdl and the mmol/L value otherwise, converted to double.
            data.HypoLimit = Convert.ToDouble(data.BGDisplayUnit == DomainModel.Units.BloodGlucoseUnit.Mgdl ? 
                _userSettings.BgTargetHypo.ValueInMgdl() : _userSettings.BgTargetHypo.ValueInMmoll());
        }
        
        private void PopulateDiagnosticData(BackupData data)
        {
            data.DiagnosticMeterDeltas = _userSettings.MeterDeltas;
            data.DiagnosticTimeKeeperKey = _userSettings.TimeKeeperKey;
            data.DiagnosticTimeKeeperGmt = _userSettings.TimeKeeperGmt;
            data.DiagnosticTimeKeeperEt = _userSettings.TimeKeeperEt;
        }

        /// <summary>
        /// Each entry is keyed by its Id formatted with the invariant culture, for example 42
        /// becomes "42". Entry times are added in a separate pass after all entries.
        /// </summary>
        private void PopulateLogbookEntries(BackupData data)
        {
            foreach (var entry in _logbookEntryRepo.GetAllEntries())
            {
                data.AddEntry(
                    entry.Id.ToString(
                        System.Globalization.CultureInfo.InvariantCulture), 
                        entry);
            }
            
			foreach (var time in _entryTimeRepo.GetAllEntryTimes()) 
            {
                data.AddEntryTime(time);
			}
        }

        /// <summary>
        /// Three-day tests go in before tip tests. Both kinds are appended to the same
        /// StructuredTests and Days lists, so the position of each kind depends on this order.
        /// </summary>
        private void PopulateStructuredTests(BackupData data)
        {
            PopulateThreeDayTests(data);
            PopulateTipTests(data);
        }

        private void PopulateThreeDayTests(BackupData data)
        {
            var tests = _structuredTestRepository.GetThreeDayTests(-1);
            data.StructuredTests.AddRange(tests);
            // Adds every day of every three-day test, flattened in test order.
            data.Days.AddRange(tests.SelectMany(t => t.GetDays()));
        }

        private void PopulateTipTests(BackupData data)
        {
            var tests = _structuredTestRepository.GetTipTests(-1);
            data.StructuredTests.AddRange(tests);
            // Tip tests add their event pairs to Days, so Days holds both three-day days and
            // tip-test pairs.
            data.Days.AddRange(tests.SelectMany(t => t.GetEventPairs()));
        }
    }
}
