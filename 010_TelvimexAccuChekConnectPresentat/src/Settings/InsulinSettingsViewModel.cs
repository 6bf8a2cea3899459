/*
 * Lets the user choose the insulin type for three slots, reading and writing each choice directly
 * in IUserSettings. A slot change stores the new type, raises a change notification, and logs an
 * analytics event only when its Id differs from the default Id for that slot. Editing is reported
 * as disabled while the advisor is enabled. The insulins offered come from InsulinConfiguration
 * for the app's country code.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Configuration;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class InsulinSettingsViewModel : ScreenViewModel
    {
        #region Fields
        private readonly IUserSettings _userSettings;
        private readonly UserSettingsDefaults _userSettingsDefaults;
        private readonly IApplicationMetadata _appMetadata;
        private readonly IEventTracker _eventTracker;
        #endregion

        public InsulinSettingsViewModel(
            IUserSettings userSettings, 
            UserSettingsDefaults userSettingsDefaults, 
            IApplicationMetadata appMetadata,
            IEventTracker eventTracker)
        {
            _userSettings = userSettings;
            _userSettingsDefaults = userSettingsDefaults;
            _appMetadata = appMetadata;
            _eventTracker = eventTracker;
        }

        public InsulinType InsulinSlot1
        {
            get { return _userSettings.InsulinSlot1; }
            set
            {
                // Types are compared by Id, so assigning a different object with the same Id is
                // ignored.
                if (_userSettings.InsulinSlot1.Id == value.Id) return;
                _userSettings.InsulinSlot1 = value;
                // Tracking comes after the store and depends only on the new Id versus the default
                // Id. Each change to any non-default type logs again, while returning to the
                // default logs nothing.
                TrackEventIfInsulinChangedToNonDefault(value.Id, _userSettingsDefaults.InsulinSlot1, "insulinBolus");
                RaisePropertyChanged();
            }
        }

        public InsulinType InsulinSlot2
        {
            get { return _userSettings.InsulinSlot2; }
            set
            {
                if (_userSettings.InsulinSlot2.Id == value.Id) return;
                _userSettings.InsulinSlot2 = value;
                TrackEventIfInsulinChangedToNonDefault(value.Id, _userSettingsDefaults.InsulinSlot2, "insulinBasal");
                RaisePropertyChanged();
            }
        }

        public InsulinType InsulinSlot3
        {
            get { return _userSettings.InsulinSlot3; }
            set
            {
                if (_userSettings.InsulinSlot3.Id == value.Id) return;
                _userSettings.InsulinSlot3 = value;
                TrackEventIfInsulinChangedToNonDefault(value.Id, _userSettingsDefaults.InsulinSlot3, "insulinOther");
                RaisePropertyChanged();
            }
        }

        public bool InsulinSlotEditingEnabled
        {
            // Inverse of AdvisorEnabled: while the advisor is on, slot editing is reported as
            // disabled.
            get { return !_userSettings.AdvisorEnabled; }
        }

        public InsulinSet InsulinSetForCountry
        {
            // Looked up on every read rather than cached.
            get { return InsulinConfiguration.ForCountry(_appMetadata.CountryCode); }
        }

        private void TrackEventIfInsulinChangedToNonDefault(int newValue, int defaultValue, string action)
        {
            if (newValue == defaultValue) return;

            // settings_<action> (insulin bolus [insulinBolus], insulin basal [insulinBasal], insulin other [insulinOther])
            _eventTracker.TrackEvent(
                "settings",
                action,
                "notDefault",
                1
            );
        }
    }
}
