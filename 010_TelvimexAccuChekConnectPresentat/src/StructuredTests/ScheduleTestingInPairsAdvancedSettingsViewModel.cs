/*
 * Exposes the tip reminder settings (tone, vibration and snooze) as bindable properties that read
 * and write IUserSettings directly. Vibration and snooze always read the settings value. Their
 * setters only write and raise a change when the value differs. The constructor builds a menu
 * without settings items. It also builds the initial Tone from the stored TipToneUri, with the
 * display name looked up through the ringtone provider.
 */
using System;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings.Reminders;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class ScheduleTestingInPairsAdvancedSettingsViewModel : ScreenViewModel
    {
        private readonly IUserSettings _userSettings;
        private readonly IRingtoneProvider _toneProvider;

        private readonly MenuViewModel _menuViewModel;
        private ToneViewModel _tone;

        #region ViewModel Properties
        public MenuViewModel MenuViewModel
        {
            get { return _menuViewModel; }
        }

        public ToneViewModel Tone
        {
            get { return _tone; }
            set
            {
                // The URI is written to settings before the change check, so settings are updated
                // even when the same tone is assigned again. A null value fails here when its
                // ToneUrl is read.
                _userSettings.TipToneUri = value.ToneUrl;
                RaiseAndSetIfChanged(ref _tone, value);
            }
        }

        public bool VibrationEnabled
        {
            get
            {
                return _userSettings.TipVibrateEnabled;
            }
            set
            {
                // An unchanged value returns early, so no redundant PropertyChanged is raised.
                if (_userSettings.TipVibrateEnabled.Equals(value))
                    return;

                _userSettings.TipVibrateEnabled = value;
                RaisePropertyChanged("VibrationEnabled");
            }
        }

        public bool SnoozeEnabled
        {
            get
            {
                return _userSettings.TipSnoozeEnabled;
            }
            set
            {
                if (_userSettings.TipSnoozeEnabled.Equals(value))
                    return;

                _userSettings.TipSnoozeEnabled = value;
                RaisePropertyChanged("SnoozeEnabled");
            }
        }

        #endregion
        public ScheduleTestingInPairsAdvancedSettingsViewModel(IUserSettings userSettings, IRingtoneProvider toneProvider, IMenuViewModelFactory menuViewModelFactory)
        {
            _userSettings = userSettings;
            _toneProvider = toneProvider;
            _menuViewModel = menuViewModelFactory.Create(DefaultMenuItemsWithoutSettings); // we don't want any settings available from this screen.

            // Assigning through the setter writes the same URI back to settings. A derived
            // constructor runs after this and can rely on Tone being set.
            Tone = new ToneViewModel
            {
                Selected = true,
                Name = GetRingtoneNameByUri(_userSettings.TipToneUri),
                ToneUrl = _userSettings.TipToneUri
            };
        }

        public string GetRingtoneNameByUri(Uri uri)
        {
            // Delegates to the ringtone provider. How an unknown URI is handled is up to the
            // provider.
            return _toneProvider.GetRingtoneNameByUri(uri);
        }
    }
}
