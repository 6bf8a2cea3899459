/*
 * Holds the settings screen for sharing blood glucose results by text message: it toggles SMS
 * sharing and demographics sharing, and keeps an editable list of recipient phone numbers. Every
 * toggle and list change is written straight through to IUserSettings. Recipients are copied into
 * a tracking collection once, at construction. After that, each add, edit or delete changes that
 * collection and writes the whole list back to the settings. Turning sharing on shows an alert,
 * and turning demographics on opens personal info when the name or date of birth is missing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class BgSmsTextViewModel : ScreenViewModel
    {
        public MenuViewModel MenuViewModel { get; }

        #region Fields
        /// <summary>
        /// Working copy of the recipient numbers; each change to it is followed by assigning it
        /// back to DataSharingRecipients.
        /// </summary>
        private readonly ItemTrackingObservableCollection<string> _recipients = new ItemTrackingObservableCollection<string>();

        private readonly IUserSettings _userSettings;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly ISettingsNavigator _settingsNavigator;
        private readonly IEventTracker _eventTracker;
        #endregion
        public BgSmsTextViewModel(IMenuViewModelFactory menuViewModelFactory,
            IUserSettings userSettings, IDialogBuilder dialogBuilder,
            ISettingsNavigator settingsNavigator,
            IEventTracker eventTracker)
        {
            MenuViewModel = menuViewModelFactory.Create(
                MenuItem.PushToWeb, 
                MenuItem.PullFromMeter, 
                MenuItem.Instructions
            );

            _userSettings = userSettings;
            _dialogBuilder = dialogBuilder;
            _settingsNavigator = settingsNavigator;
            _eventTracker = eventTracker;

            // Recipients are read from settings only here, so the list reflects what was stored
            // when the view model was built.
            _recipients.AddRange(_userSettings.DataSharingRecipients);

            AddRecipientCommand = new DelegateCommand<string>(AddRecipient);
            EditRecipientCommand = new DelegateCommand<EditRecipientInfo>(EditRecipient);
        }

        public bool SmsDataSharingEnabled
        {
            get { return _userSettings.SmsDataSharingEnabled; }
            set
            {
                // Returning on an unchanged value stops the alert from showing again and avoids a
                // redundant change notification.
                if (value == _userSettings.SmsDataSharingEnabled) return;

                _userSettings.SmsDataSharingEnabled = value;
                // The stored value, not the argument, decides whether the alert shows, so it
                // appears only when sharing ends up enabled.
                if (_userSettings.SmsDataSharingEnabled)
                {
                    ShowAlertForSmsEnabled();
                }
                RaisePropertyChanged();
            }
        }

        public bool ShareBgDemographicsViaText
        {
            get { return _userSettings.SmsDataSharingDemographicsEnabled; }
            set
            {
                if (value == _userSettings.SmsDataSharingDemographicsEnabled) return;

                _userSettings.SmsDataSharingDemographicsEnabled = value;
                if (_userSettings.SmsDataSharingDemographicsEnabled)
                {
                    ShowMissingPersonalInfo();
                }
                RaisePropertyChanged();
            }
        }

        public IReadOnlyItemTrackingCollection<string> Recipients => _recipients;
        /// <summary>
        /// True while there is room for another number; with a maximum of 3 and 2 stored numbers it
        /// is true, and after one more add it becomes false.
        /// </summary>
        public bool CanAddMoreRecipients => _recipients.Count < _userSettings.MaxDataSharingRecipients;

        public ICommand AddRecipientCommand { get; private set; }
        public ICommand EditRecipientCommand { get; private set; }

        /// <summary>
        /// Turns demographics sharing off when the data is not ready; if the flag is already off,
        /// the setter returns early, so nothing changes and no notification is raised.
        /// </summary>
        public void CheckDemographics()
        {
            if (!_userSettings.SmsDataSharingDemographicsReady || !_userSettings.SmsDataSharingDemographicsEnabled)
            {
                ShareBgDemographicsViaText = false;
            }
        }

        private bool MissingDemographics()
        {
            return string.IsNullOrWhiteSpace(_userSettings.FirstName)
                   || string.IsNullOrWhiteSpace(_userSettings.LastName)
                   || _userSettings.DateOfBirth == null;
        }

        public async System.Threading.Tasks.Task<bool> TryDeleteRecipient(int index)
        {
            // The recipient is removed only after the user confirms; on cancel the list is left as
            // it is and the method returns false.
            if (await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.SettingsDataSharingConfirmDeleteTitle, AppResources.SettingsDataSharingConfirmDeleteMessage, AppResources.Yes, AppResources.No) == ConfirmCancelDialogResult.Cancel)
            {
                // CanAddMoreRecipients is raised on both paths, so anything bound to it re-reads
                // the value after the dialog.
                RaisePropertyChanged(nameof(CanAddMoreRecipients));
                return false;
            }

            _recipients.RemoveAt(index);
            _userSettings.DataSharingRecipients = _recipients;

            RaisePropertyChanged(nameof(CanAddMoreRecipients));
            return true;
        }

        private void AddRecipient(string phoneNumber)
        {
            // A null or empty number is ignored without an error or an analytics event.
            if (string.IsNullOrEmpty(phoneNumber)) return;

            // Callers must check CanAddMoreRecipients first, since adding to a full list throws
            // instead of being ignored.
            if (!CanAddMoreRecipients)
            {
                throw new InvalidOperationException("Can not add more recipients than 10");
            }
            _recipients.Add(phoneNumber);
            _userSettings.DataSharingRecipients = _recipients;
            TrackBgSmsTextRecipientAddedEvent();
            RaisePropertyChanged(nameof(CanAddMoreRecipients));
        }

        private void TrackBgSmsTextRecipientAddedEvent()
        {
            // settings_bgSmsTexts_added
            _eventTracker.TrackEvent(
                "settings",
                "bgSmsTexts",
                "added",
                1
            );
        }

        private void EditRecipient(EditRecipientInfo info)
        {
            // Replaces the number at the given index in place; the count is unchanged, so
            // CanAddMoreRecipients is not raised here.
            _recipients[info.Index] = info.NewPhoneNumber;
            _userSettings.DataSharingRecipients = _recipients;
        }

        private void ShowAlertForSmsEnabled()
        {
            _dialogBuilder.ShowAlert(AppResources.SettingsDataSharingEnableSmsText, AppResources.SettingsDataSharingSmsEnabled, AppResources.OkButton);
        }

        private void ShowMissingPersonalInfo()
        {
            if (MissingDemographics())
            {
                _settingsNavigator.ShowPersonalInfo();
            }
        }
    }
}
