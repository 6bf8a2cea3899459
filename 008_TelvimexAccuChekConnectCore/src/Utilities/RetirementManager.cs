/*
 * Handles the app's retirement. Once the clock from ITimeKeeper passes a fixed local moment, a
 * flag is saved in settings. From then on, each prompt check deletes all rows from the reminder,
 * structured test and registered meter repositories. It also turns off SMS data sharing, empties
 * the recipient list, stops reminder and test notifications and deletes any web association.
 * Before that moment, the reminder prompt is due at most once per RETIREMENT_PROMPT_FREQUENCY,
 * timed from a last-shown time in settings storage.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Core.Utilities.Time;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core.Utilities {
    public class RetirementManager : IRetirementManager {

        public static readonly TimeSpan RETIREMENT_PROMPT_FREQUENCY = new TimeSpan( 24, 0, 0 );
        public static readonly DateTime DAY_OF_RETIREMENT_DATETIME_LOCAL = new DateTime(2023, 1, 1, 0, 0, 0, DateTimeKind.Local);
        
        private readonly ITimeKeeper _timeKeeper;
        private readonly IUserSettings _userSettings;
        private readonly IUserSettingsStorage _settingsStorage;
        private readonly IReminderRepository _reminderRepository;
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IStructuredTestReminderRepository _structuredTestReminderRepository;
        private readonly IRegisteredMeterRepository _registeredMeterRepository;
        private readonly IWebAssociationManager _webAssociationManager;
        private readonly IAlarmBuilder _alarmBuilder;
        
        public static GmtTimeReference DAY_OF_RETIREMENT {
            get {
                return new GmtTimeReference( new DateTimeWrapper( DAY_OF_RETIREMENT_DATETIME_LOCAL, TimeZoneId.Local ).TimeInMillisSinceJan1970, 0L );
            }
        }

        public RetirementManager(ITimeKeeper timeKeeper, IUserSettings userSettings, IUserSettingsStorage settingsStorage, IReminderRepository reminderRepository, IStructuredTestRepository structuredTestRepository, IStructuredTestReminderRepository structuredTestReminderRepository, IAlarmBuilder alarmBuilder, IRegisteredMeterRepository registeredMeterRepository, IWebAssociationManager webAssociationManager) {
            _timeKeeper = timeKeeper;
            _userSettings = userSettings;
            _settingsStorage = settingsStorage;
            _reminderRepository = reminderRepository;
            _structuredTestRepository = structuredTestRepository;
            _structuredTestReminderRepository = structuredTestReminderRepository;
            _alarmBuilder = alarmBuilder;
            _registeredMeterRepository = registeredMeterRepository;
            _webAssociationManager = webAssociationManager;
        }

        public bool HasRetired {
            get {
                //The tripwire keeps a record of whether we've retired or not
                bool didRetire = _settingsStorage.GetBoolean( "retirement_tripwire", false );
                // Once set, the flag keeps HasRetired true even if the device clock is later moved
                // back before the retirement moment.
                if (didRetire) {
                    return true;
                }

                long? currentGmt = _timeKeeper.GetNow().GmtTime;
                long? retireGmt = DAY_OF_RETIREMENT.GmtTime;

                // Lifted comparison on long?: a null time on either side yields false and leaves
                // the tripwire unset. Reading this property writes the flag the first time it
                // becomes true.
                if ( currentGmt > retireGmt ) {
                    _settingsStorage.SetBoolean( "retirement_tripwire", true );
                    return true;
                }
                return false;
            }
        }

        public bool PromptReminderRequired() {
            if ( HasRetired ) {
                // Runs on every call once retired, not only the first; the wipe is started here
                // but not awaited.
                DumpPostRetirementData();
                return true;
            }
            
            var currentGmtDateTime = new DateTimeWrapper( _timeKeeper.GetNow().GmtTime.Value, TimeZoneId.Utc );
            var lastShown          = _settingsStorage.GetDateTime( "retirement_page_last_shown", DateTimeWrapper.LocalEpoch );    
            // Before retirement, the prompt is due at most once per 24 hours. Example: shown at
            // 09:00, a call at 20:00 the same day returns false; a call at 09:30 the next day
            // returns true and stores that time. When nothing is stored, the difference is taken
            // from DateTimeWrapper.LocalEpoch.
            if ( currentGmtDateTime.Subtract( lastShown ) < RETIREMENT_PROMPT_FREQUENCY ) {
                return false;
            }

            _settingsStorage.SetDateTime("retirement_page_last_shown", currentGmtDateTime );
            return true;
        }

        /// <summary>
        /// async void: the synchronous deletions below finish before control returns to the caller,
        /// while the association deletion completes later and callers cannot await it.
        /// </summary>
        public async void DumpPostRetirementData() {
            _registeredMeterRepository.DeleteAllRows();
            _userSettings.SmsDataSharingEnabled = false;
            _userSettings.DataSharingRecipients = new string[] { };
            _alarmBuilder.StopAllReminderNotifications();
            _alarmBuilder.StopAllTestNotifications();
            _reminderRepository.DeleteAllRows();
            _structuredTestRepository.DeleteAllRows();
            _structuredTestReminderRepository.DeleteAllRows();

            // The web association is removed only when one exists, and only after all local data
            // has been cleared.
            if (_webAssociationManager.HasAssociation) {
                await _webAssociationManager.DeleteCurrentAssociationAsync();
            }
            
        }
    }
}
