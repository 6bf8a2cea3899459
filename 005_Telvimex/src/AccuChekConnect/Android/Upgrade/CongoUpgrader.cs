/*
 * Migrates data from a legacy SQLite logbook database into the current repositories, running
 * inside Android's SQLiteOpenHelper upgrade callback. TryUpgrade stores the progress sink and
 * opens the database. When the file's stored schema version is below 11, Android then calls
 * OnUpgrade, which reads each legacy table through upgrader classes and a shared Deserializer,
 * saves the results through the injected repositories, and reports fractional progress. A string
 * flag in user settings storage records whether an upgrade is in progress, finished successfully
 * or failed, and both NeedsUpgrade and OnUpgrade read it to decide whether to act. Old ids are
 * mapped to new ids in dictionaries so later steps can relink actions, days, entries and
 * reminders. On success the legacy tables are emptied; on any exception the new database is
 * destroyed and recreated and the flag records failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database.Sqlite;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Core.Upgrade;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.Logging;
using Telvimex.AccuChekConnect.Localization.Legacy;
using Encrypter = Com.Telvimex.Bluenileupgraderandroidcomponent.Encrypter;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    /// <summary>
    /// Acts as both the IUpgrader entry point and the open helper for the legacy file, so the
    /// migration runs through Android's version check rather than through a direct call.
    /// </summary>
    public class CongoUpgrader : SQLiteOpenHelper, IUpgrader
    {
        private const string BlueNileDatabase = "logbook.db";
        /// <summary>
        /// Key of the upgrade state flag in user settings storage. UpgradeValueDoesNotExist is
        /// never written; it is only the default passed to GetString when nothing is stored, and
        /// any stored value other than the three written states counts as indeterminate.
        /// </summary>
        private const string BlueNileToCongoUpgradeKey = "BlueNileToCongoUpgradeKey";
        private const string UpgradeInProgress = "UpgradeInProgress";
        private const string UpgradeFinishedSuccessfully = "UpgradeFinishedSuccessfully";
        private const string UpgradeFinishedFailed = "UpgradeFinishedFailed";
        private const string UpgradeValueDoesNotExist = "UpgradeValueDoesNotExist";

        /// <summary>
        /// Android calls OnUpgrade only when the file's stored version is lower than this number,
        /// so a legacy file already stamped with 11 is never migrated.
        /// </summary>
        private const int DatabaseVersionForUpgrade = 11;

        private readonly IDisplayUnits _displayUnits;
        private readonly Context _context;
        private readonly IUserSettingsStorage _userSettingsStorage;
        private readonly IUserSettings _currentSettings;
        private readonly IApplicationMetadata _appMetadata;
        private readonly IWebSettings _webSettings;
        private readonly UserSettingsDefaults _userSettingsDefaults;
        private readonly ITimeBlockRepository _timeBlockRepository;
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly IHealthStateRepository _healthStateRepository;
        private readonly IEntryFieldRepository _entryFieldRepository;
        private readonly IPictureEntryRespository _pictureEntryRepository;
        private readonly IMeterReadingRepository _meterReadingRepository;
        private readonly IEntryTimeRepository _entryTimeRepository;
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IDayRepository _dayRepository;
        private readonly IWebRecordRepository _webRecordRepository;
        private readonly IRegisteredMeterRepository _registeredMeterRepository;
        private readonly IAssociationRepository _credentialsRepository;
        private readonly IBolusSettingsRepository _bolusSettingRepository;
        private readonly IRecommendationActionRepository _recommendationActionRepository;
        private readonly IRecommendationSettingsRepository _recommendationSettingsRepository;
        private readonly IReminderHistoryRepository _reminderHistoryRepository;
        private readonly IReminderRepository _reminderRepository;
        private readonly IStructuredTestReminderRepository _structuredTestReminderRepository;
        private readonly IReminderScheduler _reminderScheduler;
        private readonly DatabaseInitialize _databaseInitialize;
        private readonly IEventTracker _eventTracker;
        private readonly ISendToWebRepository _sendToWebRepository;
        /// <summary>
        /// This is the only field not set in the constructor. TryUpgrade assigns it, and OnUpgrade
        /// reports through it on every path, so OnUpgrade must only run after TryUpgrade has set
        /// it.
        /// </summary>
        private IProgress<UpgradeProgress> _progress;

        /// <summary>
        /// The base call only names logbook.db, with no cursor factory and the target version; the
        /// SQLiteOpenHelper constructor does not open the file.
        /// </summary>
        public CongoUpgrader(
            IDisplayUnits displayUnits,
            Context context,
            IUserSettingsStorage userSettingsStorage,
            IUserSettings userSettings,
            IApplicationMetadata appMetadata,
            IWebSettings webSettings,
            UserSettingsDefaults userSettingsDefaults,
            ITimeBlockRepository timeBlockRepository,
            ILogBookEntryRepository logBookEntryRepository,
            IHealthStateRepository healthStateRepository,
            IEntryFieldRepository entryFieldRepository,
            IPictureEntryRespository pictureEntryRepository,
            IMeterReadingRepository meterReadingRepository,
            IEntryTimeRepository entryTimeRepository,
            IStructuredTestRepository structuredTestRepository,
            IDayRepository dayRepository,
            IWebRecordRepository webRecordRepository,
            IRegisteredMeterRepository registeredMeterRepository,
            IAssociationRepository credentialsRepository,
            IBolusSettingsRepository bolusSettingsRepository,
            IRecommendationActionRepository recommendationActionRepository,
            IRecommendationSettingsRepository recommendationSettingsRepository,
            IReminderHistoryRepository reminderHistoryRepository,
            IReminderRepository reminderRepository,
            IStructuredTestReminderRepository structuredTestReminderRepository,
            IReminderScheduler reminderScheduler,
            DatabaseInitialize databaseInitialize,
            IEventTracker eventTracker,
            ISendToWebRepository sendToWebRepository)
            : base(context, BlueNileDatabase, null, DatabaseVersionForUpgrade)
        {
            _displayUnits = displayUnits;
            _context = context;
            _userSettingsStorage = userSettingsStorage;
            _sendToWebRepository = sendToWebRepository;
            _currentSettings = userSettings;
            _appMetadata = appMetadata;
            _webSettings = webSettings;
            _userSettingsDefaults = userSettingsDefaults;
            _timeBlockRepository = timeBlockRepository;
            _logBookEntryRepository = logBookEntryRepository;
            _healthStateRepository = healthStateRepository;
            _entryFieldRepository = entryFieldRepository;
            _pictureEntryRepository = pictureEntryRepository;
            _meterReadingRepository = meterReadingRepository;
            _entryTimeRepository = entryTimeRepository;
            _structuredTestRepository = structuredTestRepository;
            _dayRepository = dayRepository;
            _webRecordRepository = webRecordRepository;
            _registeredMeterRepository = registeredMeterRepository;
            _credentialsRepository = credentialsRepository;
            _bolusSettingRepository = bolusSettingsRepository;
            _recommendationActionRepository = recommendationActionRepository;
            _recommendationSettingsRepository = recommendationSettingsRepository;
            _reminderHistoryRepository = reminderHistoryRepository;
            _reminderRepository = reminderRepository;
            _structuredTestReminderRepository = structuredTestReminderRepository;
            _reminderScheduler = reminderScheduler;
            _databaseInitialize = databaseInitialize;
            _eventTracker = eventTracker;
        }

        /// <summary>
        /// Called by the base helper when logbook.db does not exist yet. It creates no tables, and
        /// the helper then stamps the new empty file with version 11, so OnUpgrade does not run for
        /// it.
        /// </summary>
        public override void OnCreate(SQLiteDatabase db)
        {
            return;
        }

        public int Order => 1;

        /// <summary>
        /// True when the legacy file exists and the flag is either absent or InProgress. A success
        /// flag, a failure flag or any unknown value stops further attempts, so a failed upgrade is
        /// not retried.
        /// </summary>
        public bool NeedsUpgrade => _context.GetDatabasePath(BlueNileDatabase).Exists() &&
                                    !IsUpgradeFlagInIndetermineState() &&
                                    !IsUpgradeFlagSetToUpgradeFinished();

        /// <summary>
        /// Steps run in a fixed order because later ones use id maps built earlier: recommendation
        /// settings before actions, structured tests before days, days before entries, and the test
        /// map before reminders.
        /// </summary>
        public override void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion)
        {
            if (IsUpgradeFlagInIndetermineState())
            {
                Logger.Log(
                    "Indetermine state encountered during upgrade.  No upgrade operations performed.");
                // Completion is still reported so the caller sees an end state, even though
                // nothing was migrated.
                _progress.Report(UpgradeProgress.CompletedProgress());
                return;
            }
            if (IsUpgradeFlagSetToUpgradeFinished())
            {
                Logger.Log(
                    "Upgrade has already been performed.  No additional upgrade action will occur.");
                _progress.Report(UpgradeProgress.CompletedProgress());
                return;
            }
            else if (IsUpgradeFlagSetToUpgradeInProgress())
            {
                // Reached both when an earlier run stopped midway and when no flag is stored yet,
                // because IsUpgradeFlagSetToUpgradeInProgress treats a missing value the same way.
                // In both cases the new database and user settings are reset before migrating.
                DeleteCongo(
                    _currentSettings, _userSettingsStorage, _userSettingsDefaults, _databaseInitialize);
            }

            // Set before any data is written, so if the process dies mid-migration, the next run
            // sees InProgress and wipes the partial data first.
            SetUpgradeFlagToUpgradeInProgress();

            var workDone = 0d;
            // Total work units are one per item counted by EntriesUpgrader.Count plus 17 for the
            // other steps. Each step reports workDone++ / work, which uses the value before
            // incrementing. For example, with Count 83, work is 100, and the ten reports before
            // the entries step read 0/100 through 9/100.
            var work = EntriesUpgrader.Count(db) + 17;

            try
            {
                // One deserializer, built from an Encrypter created from the context, is shared by
                // every upgrader below except EntryTimesUpgrader.
                var deserializer = new Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer(Encrypter.GenerateEncrypter(_context));

                var recSettings = RecommendationSettingsUpgrader.Upgrade(deserializer, db);
                // Maps each legacy recommendation setting id to the id returned by Save.
                // Dictionary.Add throws on a duplicate legacy id, which sends the run to the
                // failure path.
                var recSettingsIdMap = new Dictionary<int, int>();
                foreach (var recommendationSetting in recSettings)
                {
                    var newSettingId =
                        _recommendationSettingsRepository.Save(recommendationSetting.RecommendationSetting);
                    recSettingsIdMap.Add(recommendationSetting.BlueNileRecommendationSettingId, newSettingId);
                }
                _progress.Report(UpgradeProgress.PartialProgress(workDone++ / work));

                foreach (var recAction in RecommendationActionUpgrader.Upgrade(deserializer, db))
                {
                    // An action whose legacy settings id was not mapped is still saved, keeping
                    // whatever RecommendationSettingsId the upgrader gave it.
                    if (recSettingsIdMap.ContainsKey(recAction.BlueNileRecommendationSettingsId))
                    {
                        // The value taken from the map is the new settings id; it is stored on the
                        // action as a string.
                        var blueNileRecSettingId =
                            recSettingsIdMap[recAction.BlueNileRecommendationSettingsId];
                        recAction.RecommendationAction.RecommendationSettingsId = blueNileRecSettingId.ToString();
                    }
                    _recommendationActionRepository.Save(recAction.RecommendationAction);
                }
                _progress.Report(UpgradeProgress.PartialProgress(workDone++ / work));

                var bolusSettings = BolusSettingsUpgrader.Upgrade(deserializer, db);
                // When the upgrader returns null, no bolus settings are saved and the step still
                // counts one unit of progress.
                if (bolusSettings != null)
                {
                    _bolusSettingRepository.SaveBolusSettings(bolusSettings);
                }
                _progress.Report(UpgradeProgress.PartialProgress(workDone++ / work));

                // The list is built once, so the save loop and the Any check below both see the
                // same credentials without running the upgrader twice.
                var credentials = CredentialsUpgrader.Upgrade(deserializer, db).ToList();
                foreach (var credential in credentials)
                {
                    _credentialsRepository.SaveAssociation(credential);
                }

                // The device model name changes only when at least one association was migrated.
                if (credentials.Any())
                {
                    _webSettings.SetDeviceModelName(LegacyResources.LegacyShortAppName);
                }
                _progress.Report(UpgradeProgress.PartialProgress(workDone++/work));

                foreach (var registeredMeter in RegisteredMeterUpgrader.Upgrade(deserializer, db))
                {
                    _registeredMeterRepository.SaveRegisteredMeter(registeredMeter);
                }

                foreach (var webRecord in WebRecordUpgrader.Upgrade(deserializer, db))
                {
                    _webRecordRepository.Save(webRecord);
                }
                _progress.Report(UpgradeProgress.PartialProgress(workDone++/work));

                // Distinct is given a comparer built from a lambda that treats two send-log
                // records as equal when their Uuid values match.
                foreach (var sendToWebItem in
                    WebRecordSendLogUpgrader.Upgrade(deserializer, db)
                        .Distinct(Equal.Create<WebRecordSendLog>((a, b) => a.Uuid == b.Uuid)))
                {
                    _sendToWebRepository.AddRecord(sendToWebItem.Uuid);
                }
                _progress.Report(UpgradeProgress.PartialProgress(workDone++/work));

                foreach (var block in TimeBlockUpgrader.Upgrade(deserializer, db))
                {
                    _timeBlockRepository.InsertTimeBlock(block);
                }
                _progress.Report(UpgradeProgress.PartialProgress(workDone++/work));

                var tests = StructuredTestUpgrader.Upgrade(deserializer, db);
                var structuredTestIdMap = new Dictionary<int, int>();
                foreach (var test in tests)
                {
                    // Any structured test that is not a TipTest is cast to ThreeDayTest. An object
                    // of any other type throws InvalidCastException, which is handled by the
                    // general catch below.
                    int id = test.StructuredTest is TipTest
                        ? _structuredTestRepository.SaveStructuredTest((TipTest)test.StructuredTest)
                        : _structuredTestRepository.SaveStructuredTest((ThreeDayTest)test.StructuredTest);
                    structuredTestIdMap.Add(test.BlueNileStructuredTestId, id);
                }
                _progress.Report(UpgradeProgress.PartialProgress(workDone++/work));

                var days = DayUpgrader.Upgrade(deserializer, db);
                var dayIdMap = new Dictionary<int, int>();
                foreach (var day in days)
                {
                    // Days whose legacy test id has no mapped test are saved without a call to
                    // SetTestId.
                    if (structuredTestIdMap.ContainsKey(day.BlueNileTestId))
                    {
                        day.Day.SetTestId(structuredTestIdMap[day.BlueNileTestId]);
                    }

                    var id = _dayRepository.SaveDay(day.Day);
                    // The entry loop later translates legacy day ids through this map. As with the
                    // other maps, a duplicate legacy day id throws.
                    dayIdMap.Add(day.BlueNileDayId, id);
                }
                _progress.Report(UpgradeProgress.PartialProgress(workDone++ / work));

                // Entry times, advisor records and meter readings share the single progress report
                // after the meter reading loop.
                foreach (var entryTime in EntryTimesUpgrader.Upgrade(db))
                {
                    _entryTimeRepository.Save(entryTime);
                }

                var advisorRecords = HealthStatesExercisesUpgrader.Upgrade(deserializer, db);
                _healthStateRepository.UpdateAdvisorExercises(advisorRecords.ExerciseItems);
                _healthStateRepository.UpdateAdvisorHealthEvents(advisorRecords.HealthItems);

                // Meter readings are saved before the entries step, which is handed this same
                // meter reading repository.
                foreach (var meterReading in MeterReadingUpgrader.Upgrade(deserializer, db))
                {
                    _meterReadingRepository.Save(meterReading);
                }
                _progress.Report(UpgradeProgress.PartialProgress(workDone++/work));

                // Entries arrive in sections from Partition(100). Each section is inserted with
                // one InsertAllForUpgrade call and followed by one progress report, while workDone
                // grows by one per entry. Continuing the example, if 83 entries are yielded,
                // workDone goes from 10 to 93 and the last report in this loop reads 93/100.
                foreach (var section in EntriesUpgrader.Upgrade(
                    deserializer, _displayUnits, db, _meterReadingRepository).Partition(100))
                {
                    // The section is copied to an array because its items are modified in the loop
                    // and then inserted; the array keeps those changes and avoids enumerating the
                    // section a second time.
                    var items = section.ToArray();
                    foreach (var item in items)
                    {
                        workDone++;
                        if (item.BlueNileDayId != null)
                        {
                            // An entry gets a structured test type only when its old day was
                            // mapped. Otherwise it is marked None, and so is any entry
                            // with no day id.
                            if (dayIdMap.ContainsKey(item.BlueNileDayId.Value))
                            {
                                item.Entry.DayId = dayIdMap[item.BlueNileDayId.Value];
                                // The entry takes the type of its day's structured test, looked up
                                // through the repositories using the day id saved earlier in this
                                // run.
                                var day = _dayRepository.GetDay(item.Entry.DayId.Value);
                                var test = _structuredTestRepository.GetStructuredTest(day.GetTestId());
                                item.Entry.StructuredTestType = test.Type;
                                continue;
                            }
                        }
                        item.Entry.StructuredTestType = Core.DomainModel.StructuredTestType.None;
                    }
                    _logBookEntryRepository.InsertAllForUpgrade(items.Select(e => e.Entry));
                    // No increment here, because workDone was already advanced once per entry in
                    // the loop above.
                    _progress.Report(UpgradeProgress.PartialProgress(workDone / work));
                }

                foreach (var fieldItem in EntryFieldUpgrader.Upgrade(deserializer, db))
                {
                    // Each field item writes itself through the entry field repository.
                    fieldItem.Store(_entryFieldRepository);
                }
                _progress.Report(UpgradeProgress.PartialProgress(workDone++/work));
                foreach (var pictureItem in PictureUpgrader.Upgrade(deserializer, db))
                {
                    _pictureEntryRepository.SavePictures(pictureItem.Pictures, pictureItem.LogBookId);
                }
                _progress.Report(UpgradeProgress.PartialProgress(workDone++/work));

                // The same legacy shared-preferences file, opened in multi-process mode, feeds
                // both the reminders step and the user settings step.
                var preferences = _context.GetSharedPreferences("Amazon_Settings", FileCreationMode.MultiProcess);
                // structuredTestIdMap is passed on, so this step must stay after the structured
                // tests are saved.
                RemindersUpgrader.Upgrade(
                    preferences,
                    deserializer,
                    db,
                    _reminderScheduler,
                    _reminderRepository,
                    _structuredTestReminderRepository,
                    _reminderHistoryRepository,
                    structuredTestIdMap);
                _progress.Report(UpgradeProgress.PartialProgress(workDone++/work));

                UserSettingsUpgrader.UpgradeUserSettings(
                    preferences,
                    _currentSettings,
                    _appMetadata,
                    deserializer,
                    _userSettingsDefaults);
                _progress.Report(UpgradeProgress.PartialProgress(workDone++/work));

                // The flag is set to success before the legacy tables are cleared. If
                // DeleteBlueNile throws, a catch below overwrites the flag with failure and resets
                // the new database.
                SetUpgradeFlagToUpgradeSuccess();
                DeleteBlueNile(db);

                _progress.Report(UpgradeProgress.CompletedProgress());
                // Reported only after completion progress, so the success metric is sent only once
                // every step has run.
                _eventTracker.TrackEvent("metrics", "metrics", "upgradeSuccess", 1);

            }
            catch (InfoForAnalyticException ex)
            {
                // This handler must come before the general one and differs from it only in
                // sending ex.AnalyticInfo as the error label. Both leave the legacy data in place,
                // reset the new database and record failure, which keeps NeedsUpgrade false from
                // then on.
                SetUpgradeFlagToUpgradeFailure();
                Logger.Log("Error encountered while upgrading: " + ex.Message);
                DeleteCongo(
                    _currentSettings,
                    _userSettingsStorage,
                    _userSettingsDefaults,
                    _databaseInitialize);
                _progress.Report(UpgradeProgress.FailedProgress());
                _eventTracker.TrackEvent("metrics", "errors", ex.AnalyticInfo, 1);
            }
            catch (Exception ex)
            {
                // Any other exception, including duplicate map keys and invalid casts above, takes
                // the same reset path with a fixed error label.
                SetUpgradeFlagToUpgradeFailure();
                Logger.Log("Error encountered while upgrading: " + ex.Message);
                DeleteCongo(
                    _currentSettings,
                    _userSettingsStorage,
                    _userSettingsDefaults,
                    _databaseInitialize);
                _progress.Report(UpgradeProgress.FailedProgress());
                _eventTracker.TrackEvent("metrics", "errors", "upgradeFailure", 1);
            }
        }

        /// <summary>
        /// Reading ReadableDatabase is what runs the migration: Android calls OnUpgrade
        /// synchronously inside the open when the file's version is below 11. Otherwise nothing is
        /// migrated and no progress is reported. The returned database is not used further here.
        /// </summary>
        public void TryUpgrade(IProgress<UpgradeProgress> progress)
        {
            _progress = progress;
            var db = ReadableDatabase;
        }

        /// <summary>
        /// Drops and recreates the new database's tables, waiting two seconds between the two
        /// calls, then resets the user settings through UserSettingsUpgrader. The parameters
        /// receive the same fields the class holds, while _appMetadata is read from its field
        /// directly.
        /// </summary>
        private void DeleteCongo(
            IUserSettings userSettings,
            IUserSettingsStorage userSettingsStorage,
            UserSettingsDefaults userSettingsDefaults,
            DatabaseInitialize databaseInitialize)
        {
            databaseInitialize.DestroyDatabase();
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
            databaseInitialize.CreateTables();
            UserSettingsUpgrader.DeleteCongoUserSettings(
                userSettings,
                _appMetadata,
                userSettingsStorage,
                userSettingsDefaults);
        }

        /// <summary>
        /// Empties each listed legacy table with an unconditional delete. The file and its schema
        /// remain, so after a successful run NeedsUpgrade stays false because of the flag, not
        /// because of the file.
        /// </summary>
        private void DeleteBlueNile(SQLiteDatabase db)
        {
            db.Delete("timeblocks", null, null);
            db.Delete("health_states_exercises", null, null);
            db.Delete("entryfields", null, null);
            db.Delete("entries", null, null);
            db.Delete("pictures", null, null);
            db.Delete("meterreadings", null, null);
            db.Delete("entrytimes", null, null);
            db.Delete("structuredtests", null, null);
            db.Delete("days", null, null);
            db.Delete("web_record", null, null);
            db.Delete("web_record_send_log", null, null);
            db.Delete("registeredmeters", null, null);
            db.Delete("credentials", null, null);
            db.Delete("bolussettings", null, null);
            db.Delete("bolusadvancedsettings", null, null);
            db.Delete("recommendation_action", null, null);
            db.Delete("recommendation_settings", null, null);
            db.Delete("reminderslogentries", null, null);
        }

        /// <summary>
        /// A stored value that matches none of the three written states is indeterminate. OnUpgrade
        /// then reports completion without touching any data.
        /// </summary>
        private bool IsUpgradeFlagInIndetermineState()
        {
            string upgradeFlagValue = _userSettingsStorage.GetString(
                BlueNileToCongoUpgradeKey, UpgradeValueDoesNotExist);
            return upgradeFlagValue != UpgradeValueDoesNotExist &&
                   upgradeFlagValue != UpgradeFinishedSuccessfully &&
                   upgradeFlagValue != UpgradeFinishedFailed &&
                   upgradeFlagValue != UpgradeInProgress;
        }

        private bool IsUpgradeFlagSetToUpgradeInProgress()
        {
            string upgradeFlagValue = _userSettingsStorage.GetString(
                BlueNileToCongoUpgradeKey, UpgradeValueDoesNotExist);
            return upgradeFlagValue == UpgradeInProgress ||
                   upgradeFlagValue == UpgradeValueDoesNotExist;
        }

        /// <summary>
        /// Failure counts as finished, so NeedsUpgrade and OnUpgrade treat a failed upgrade the
        /// same way as a completed one.
        /// </summary>
        private bool IsUpgradeFlagSetToUpgradeFinished()
        {
            string upgradeFlagValue = _userSettingsStorage.GetString(
                BlueNileToCongoUpgradeKey, UpgradeValueDoesNotExist);
            return upgradeFlagValue == UpgradeFinishedSuccessfully ||
                   upgradeFlagValue == UpgradeFinishedFailed;
        }

        private void SetUpgradeFlagToUpgradeSuccess()
        {
            _userSettingsStorage.SetString(
                BlueNileToCongoUpgradeKey, UpgradeFinishedSuccessfully);
        }

        private void SetUpgradeFlagToUpgradeFailure()
        {
            _userSettingsStorage.SetString(
                BlueNileToCongoUpgradeKey, UpgradeFinishedFailed);
        }

        private void SetUpgradeFlagToUpgradeInProgress()
        {
            _userSettingsStorage.SetString(
                BlueNileToCongoUpgradeKey, UpgradeInProgress);
        }
    }
}
