/*
 * Backs the three-day structured test advanced settings screen: reminder tone, vibration, snooze
 * and whether the three-day target BG ranges are used. Most properties read and write
 * IUserSettings directly rather than caching values, so changes are stored at once. Only the tone
 * view model and the range summary text have backing fields. The constructor seeds Tone from the
 * stored URI and hands the four target BG values to a binding that rebuilds the summary text.
 * Enabling ranges must go through ValidateAndSetBgRangesEnabled, and a reset runs only after the
 * user confirms a dialog.
 */
using System;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings.Reminders;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class ScheduleThreeDayProfileAdvancedSettingsViewModel : ScreenViewModel
    {
        private readonly IUserSettings _userSettings;
        private readonly IRingtoneProvider _toneProvider;
        private readonly IStructuredTestingNavigator _structuredTestingNavigator;
        private readonly BgToStringConverter _bgToStringConverter;
        private readonly IDialogBuilder _dialogBuilder;
        /// <summary>
        /// Computed once from BgUnit at construction, so the range summary keeps the unit in effect
        /// when the screen was created.
        /// </summary>
        private readonly string _bgUnitText;

        private readonly MenuViewModel _menuViewModel;
        private string _targetBgRangesText;
        private ToneViewModel _tone;

        public AsyncCommand ResetDefaultsCommand;
        public ICommand ShowBgRangesDialogCommand;

        public MenuViewModel MenuViewModel
        {
            get { return _menuViewModel; }
        }

        /// <summary>
        /// The setter is private, so only ValidateAndSetBgRangesEnabled and ResetDefaults can
        /// change the stored flag.
        /// </summary>
        public bool BgRangesEnabled
        {
            get
            {
                return _userSettings.ThreeDayRangesEnabled;
            }
            private set
            {
                _userSettings.ThreeDayRangesEnabled = value;
                RaisePropertyChanged(()=>BgRangesEnabled);
            }
        }

        public string TargetBgRangesText
        {
            get { return _targetBgRangesText; }
            set { RaiseAndSetIfChanged(ref _targetBgRangesText, value, ()=>TargetBgRangesText); }
        }

        public ToneViewModel Tone
        {
            get { return _tone; }
            set { 
                // The URI is written to settings before the change check, so it is stored even
                // when the same instance is assigned again. A null value throws here.
                _userSettings.ThreeDayToneUri = value.ToneUrl;
                RaiseAndSetIfChanged(ref _tone, value, ()=>Tone);
            }
        }

        public bool VibrationEnabled
        {
            get
            {
                return _userSettings.ThreeDayVibrateEnabled;
            }

            set 
            { 
                // The setting is written and change is raised only when the value differs.
                // SnoozeEnabled below follows the same rule.
                if (!_userSettings.ThreeDayVibrateEnabled.Equals(value))
                {
                    _userSettings.ThreeDayVibrateEnabled = value;
                    RaisePropertyChanged(() => VibrationEnabled);
                }
                
            }
        }

        public bool SnoozeEnabled
        {
            get
            {
                return _userSettings.ThreeDaySnoozeEnabled;
            }

            set { 
                if (!_userSettings.ThreeDaySnoozeEnabled.Equals(value))
                {
                    _userSettings.ThreeDaySnoozeEnabled = value;
                    RaisePropertyChanged(() => SnoozeEnabled);
                }
                
            }
        }

        public ScheduleThreeDayProfileAdvancedSettingsViewModel(IUserSettings userSettings, 
            IRingtoneProvider toneProvider, 
            IMenuViewModelFactory menuViewModelFactory, 
            IStructuredTestingNavigator structuredTestingNavigator, 
            BgToStringConverter bgToStringConverter, 
            IDialogBuilder dialogBuilder)
        {
            _userSettings = userSettings;
            _toneProvider = toneProvider;
            _structuredTestingNavigator = structuredTestingNavigator;
            _menuViewModel = menuViewModelFactory.Create(DefaultMenuItemsWithoutSettings);
            _bgToStringConverter = bgToStringConverter;
            _dialogBuilder = dialogBuilder;
            // Going through the Tone setter writes the stored URI back to settings unchanged.
            // Subclasses may replace this instance with one from their own list.
            Tone = new ToneViewModel
            {
                Selected = true,
                Name = GetRingtoneNameByUri(_userSettings.ThreeDayToneUri),
                ToneUrl = _userSettings.ThreeDayToneUri
            };

            _bgUnitText = BloodGlucoseUnitToStringConverter.Convert(userSettings.BgUnit);

            // UpdateTargetBgRangesText is passed here with the pre- and post-meal high and low
            // targets. This binding is the only code that assigns TargetBgRangesText.
            Bindings.OneWayBind(
                _userSettings,
                us => us.BgTargetPostHigh,
                us => us.BgTargetPostLow,
                us => us.BgTargetPreHigh,
                us => us.BgTargetPreLow,
                UpdateTargetBgRangesText);
            
            ResetDefaultsCommand = new AsyncCommand(ResetDefaults);
            ShowBgRangesDialogCommand = new DelegateCommand(ShowBgRangesDialog);
        }

        public string GetRingtoneNameByUri(Uri uri)
        {
            return _toneProvider.GetRingtoneNameByUri(uri);
        }

        public bool ValidateAndSetBgRangesEnabled(bool isEnabled)
        {
            // Enabling fails when either low target is under the hypo threshold. For example, with
            // hypo 70 and a pre-meal low of 65, the error dialog shows, false is returned and the
            // flag is left as it was. Disabling always succeeds.
            if (isEnabled && (_userSettings.BgTargetPreLow < _userSettings.BgTargetHypo || _userSettings.BgTargetPostLow < _userSettings.BgTargetHypo))
            {
                _dialogBuilder.ShowErrors(new[] { ErrorResources.ErrorBgHypoGreaterThanBgLow });
                return false;
            }

            BgRangesEnabled = isEnabled;
            return true;
        }
        
        private void UpdateTargetBgRangesText()
        {
            // For example, converted values "70", "110", "90" and "140" with unit text U give
            // "70-110; 90-140 U". The pre-meal range comes first.
            TargetBgRangesText = string.Format("{0}-{1}; {2}-{3} {4}", _bgToStringConverter.Convert(_userSettings.BgTargetPreLow), _bgToStringConverter.Convert(_userSettings.BgTargetPreHigh),
                _bgToStringConverter.Convert(_userSettings.BgTargetPostLow), _bgToStringConverter.Convert(_userSettings.BgTargetPostHigh), _bgUnitText);
        }

        private async Task ResetDefaults()
        {
            var result = await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.SettingsTargetReset, AppResources.SettingsTargetResetMsg,
                                                                                          AppResources.Yes, AppResources.No);

            // Choosing No or cancelling leaves all settings untouched.
            if (result == ConfirmCancelDialogResult.Confirm)
            {
                _userSettings.ResetThreeDayTargetSettings();
                // Assigns the freshly reset value back to itself only so that the setter raises
                // PropertyChanged and the toggle shows the reset state.
                BgRangesEnabled = _userSettings.ThreeDayRangesEnabled;
            }
        }

        private void ShowBgRangesDialog()
        {
            _structuredTestingNavigator.ShowThreeDayBgRangesDialog();
        }
    }
}
