/*
 * Drives the bolus advisor home screen. It mirrors the stored advisor flags into AdvisorEnabled
 * and FmdbaEnabled, uses those flags to gate the commands that open each settings sub-screen, and
 * handles turning the advisor on, off or to another type. Turning it off and changing its type
 * both go through ResetAdvisorData, which clears the user flags and wipes exercise, health-event,
 * bolus-setting and time-block data. Whether the toggle is offered comes from the navigation data,
 * and it survives state saving as a plain bool string.
 */
using System;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Navigation.Data;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class AdvisorHomeViewModel : ScreenViewModel, IAcceptData<AdvisorSettingsHomeData>, ISerializeState
    {
        private readonly IBolusNavigator _bolusNavigator;
        private readonly IUserSettings _userSettings;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IEventTracker _eventTracker;
        private readonly IBolusSettingsRepository _bolusSettingsRepository;
        private readonly IHealthStateRepository _healthStateRepository;
        private readonly ITimeBlockRepository _timeBlockRepository;

        public event EventHandler AdvisorStatusChanged;

        public DelegateCommand ShowTimeBlocksCommand { get; private set; }
        public DelegateCommand ShowMealRiseCommand { get; private set; }
        public DelegateCommand ShowInsulinDetailsCommand { get; private set; }
        public DelegateCommand ShowExercisesCommand { get; private set; }
        public DelegateCommand ShowHealthEventsCommand { get; private set; }
        public DelegateCommand ShowChangeAdvisorTypeCommand { get; private set; }
        public ICommand ToggleAdvisorEnabledCommand { get; private set; }

        /// <summary>
        /// Read from the repository on every get, so it reflects the latest saved settings rather
        /// than a value cached at construction.
        /// </summary>
        public DateTimeWrapper AdvisorSettingsLastChanged { get { return _bolusSettingsRepository.GetBolusSettings().TimeStamp; } }

        private bool _advisorEnabled;
        public bool AdvisorEnabled {
            get { return _advisorEnabled; }
            private set {
                RaiseAndSetIfChanged(ref _advisorEnabled, value);
                // Each command's CanExecute is queried again after the value changes, so bound
                // buttons enable or disable as the advisor is switched.
                ShowTimeBlocksCommand.RaiseCanExecuteChanged();
                ShowMealRiseCommand.RaiseCanExecuteChanged();
                ShowInsulinDetailsCommand.RaiseCanExecuteChanged();
                ShowExercisesCommand.RaiseCanExecuteChanged();
                ShowHealthEventsCommand.RaiseCanExecuteChanged();
                ShowChangeAdvisorTypeCommand.RaiseCanExecuteChanged();
            }
        }

        private bool _fmdbaEnabled;
        public bool FmdbaEnabled {
            get { return _fmdbaEnabled; }
            private set {
                RaiseAndSetIfChanged(ref _fmdbaEnabled, value);
                // Raises the same six CanExecuteChanged notifications as the AdvisorEnabled
                // setter.
                ShowTimeBlocksCommand.RaiseCanExecuteChanged();
                ShowMealRiseCommand.RaiseCanExecuteChanged();
                ShowInsulinDetailsCommand.RaiseCanExecuteChanged();
                ShowExercisesCommand.RaiseCanExecuteChanged();
                ShowHealthEventsCommand.RaiseCanExecuteChanged();
                ShowChangeAdvisorTypeCommand.RaiseCanExecuteChanged();
            }
        }

        private bool _canToggleBolusAdvice;
        public bool CanToggleBolusAdvice {
            get { return _canToggleBolusAdvice; }
            private set { RaiseAndSetIfChanged(ref _canToggleBolusAdvice, value); }
        }

        public MenuViewModel MenuModel { get; private set; }

        public AdvisorHomeViewModel(IBolusNavigator bolusNavigator,
                                    IUserSettings userSettings,
                                    IDialogBuilder dialogBuilder,
                                    IEventTracker eventTracker,
                                    IBolusSettingsRepository bolusSettingsRepository,
                                    IHealthStateRepository healthStateRepository,
                                    ITimeBlockRepository timeBlockRepository,
                                    IMenuViewModelFactory menuViewModelFactory)
        {
            _bolusNavigator = bolusNavigator;
            _userSettings = userSettings;
            _dialogBuilder = dialogBuilder;
            _eventTracker = eventTracker;
            _bolusSettingsRepository = bolusSettingsRepository;
            _healthStateRepository = healthStateRepository;
            _timeBlockRepository = timeBlockRepository;

            // The menu on this screen offers only web push, meter pull and instructions.
            MenuModel = menuViewModelFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);

            // The sub-screens open only while an advisor is on.
            ShowTimeBlocksCommand = new DelegateCommand(_bolusNavigator.ShowTimeBlocks, IsEitherAdvisorEnabled);
            ShowMealRiseCommand = new DelegateCommand(ShowMealRise, IsEitherAdvisorEnabled);
            ShowInsulinDetailsCommand = new DelegateCommand(_bolusNavigator.ShowInsulinDetails, IsEitherAdvisorEnabled);
            ShowExercisesCommand = new DelegateCommand(_bolusNavigator.ShowExercises, IsEitherAdvisorEnabled);
            ShowHealthEventsCommand = new DelegateCommand(_bolusNavigator.ShowHealthEvents, IsEitherAdvisorEnabled);
            ShowChangeAdvisorTypeCommand = new DelegateCommand(ChangeAdvisorType, IsEitherAdvisorEnabled);
            // Built without a CanExecute predicate, unlike the six screen commands above;
            // CanToggleBolusAdvice is exposed separately for the view.
            ToggleAdvisorEnabledCommand = new DelegateCommand(ToggleAdvisorEnabled);

            // Both flags follow the stored settings, so a change made by the set-up screens shows
            // here too. The commands must exist first, since the setters refresh them.
            Bindings.OneWayBind(_userSettings, us => us.AdvisorEnabled, SetAdvisorEnabled);
            Bindings.OneWayBind(_userSettings, us => us.UseFixedMealAdvisor, SetFmdbaEnabled);
        }

        public void SetData(AdvisorSettingsHomeData data) {
            // CanToggleBolusAdvice is true only when the navigation data says the screen was
            // reached from settings.
            CanToggleBolusAdvice = data.NavigatedFromSettings;
        }

        string ISerializeState.GetSerializedState() {
            // Stored as bool.ToString(), that is "True" or "False", which DeserializeStateFrom
            // parses back.
            return CanToggleBolusAdvice.ToString();
        }

        void ISerializeState.DeserializeStateFrom(string serializedState) {
            // bool.Parse throws on any text other than true or false (case does not matter), so
            // only strings from GetSerializedState should reach here.
            CanToggleBolusAdvice = bool.Parse(serializedState);
        }

        public void ResetIsChangingBolusType()
        {
            // Clears the flag that ChangeAdvisorType sets before it opens the type selection.
            _userSettings.IsChangingAdvisorType = false;
        }

        private async void ToggleAdvisorEnabled()
        {
            // Turning the advisor on sets no flag here. It only opens the type selection, and
            // AdvisorEnabled changes later, when the stored setting does.
            if (!AdvisorEnabled) {
                ShowBolusTypeSelection();
            }
            else if (await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.SettingsTurnOffAdvisorTitle, AppResources.SettingsTurnOffAdvisorMessage, AppResources.Yes, AppResources.No) == ConfirmCancelDialogResult.Confirm) {
                ResetAdvisorData();
            }

            // Raised on every path, including when the user cancels the dialog or is only sent to
            // type selection. Listeners must therefore read the state again rather than assume it
            // changed.
            AdvisorStatusChanged.Raise(this);
        }

        private bool IsEitherAdvisorEnabled()
        {
            // Returns only AdvisorEnabled; FmdbaEnabled takes no part in this check.
            return AdvisorEnabled;
        }

        private void ShowMealRise()
        {
            // Compared to true explicitly, so any other value opens the meal rise screen instead
            // of the fixed-meal dosage screen.
            if (_userSettings.UseFixedMealAdvisor == true) {
                _bolusNavigator.ShowMealDosageAndRise();
            }
            else {
                _bolusNavigator.ShowMealRise();
            }
        }

        private void ResetBolusAdvice()
        {
            // Clears exercise and health-event effects, then deletes the bolus settings and every
            // time-block row. Nothing here asks for confirmation, so both callers do that before
            // calling ResetAdvisorData.
            _healthStateRepository.ResetEffectsForExercises();
            _healthStateRepository.ResetEffectsForHealthEvents();
            _bolusSettingsRepository.DeleteBolusSettings();
            _timeBlockRepository.DeleteAllRows();
        }

        private async void ChangeAdvisorType()
        {
            // The reset happens only on Confirm; cancelling leaves the settings and the advisor
            // type untouched.
            if (await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.SettingsChangeAdvisorTypeTitle, AppResources.SettingsChangeAdvisorTypeMessage, AppResources.Yes, AppResources.No) == ConfirmCancelDialogResult.Confirm) {
                ResetAdvisorData();
                // Set after the reset and before navigating; ResetIsChangingBolusType is the
                // matching clear.
                _userSettings.IsChangingAdvisorType = true;
                ShowBolusTypeSelection();
            }
        }

        private void ResetAdvisorData()
        {
            // The flags are cleared before the data is wiped. Through the constructor's bindings,
            // this also turns AdvisorEnabled off and disables the sub-screen commands.
            _userSettings.AdvisorEnabled = false;
            _userSettings.UseFixedMealAdvisor = false;
            ResetBolusAdvice();
            // The same event is tracked both when the advisor is turned off and when its type is
            // changed.
            _eventTracker.TrackEvent("ui", "uiButton", "settingsAdvisorToggleDisabled", 1);
        }

        private void ShowBolusTypeSelection()
        {
            // IsFromHome is false for both callers in this class.
            _bolusNavigator.ShowBolusTypeSelection(new HcpEntryInputs { IsFromHome = false });
        }

        private void SetAdvisorEnabled(bool isAdvisorEnabled)
        {
            AdvisorEnabled = isAdvisorEnabled;
        }

        private void SetFmdbaEnabled(bool isFmdbaEnabled)
        {
            FmdbaEnabled = isFmdbaEnabled;
        }
    }
}
