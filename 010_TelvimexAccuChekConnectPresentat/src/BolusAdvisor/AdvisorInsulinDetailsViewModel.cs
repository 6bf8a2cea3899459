/*
 * Edits the bolus advisor's insulin settings: bolus insulin type, maximum bolus, offset and acting
 * times, and whether doses step in full or half units. The constructor loads the country's slot-1
 * insulin list and the stored bolus settings. It then picks the selected insulin from user
 * settings or the default id, and builds the maximum-bolus validator from those settings. Views
 * set the times through TrySetOffsetTime and TrySetActingTime, which reject values outside fixed
 * ranges with an alert, and set the maximum bolus through SetMaxBolus. Save rechecks the values,
 * writes settings, records non-default choices, publishes BolusAdvisorSettingsChangedMessage and
 * navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.BolusCalculator;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Configuration;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Validation;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class AdvisorInsulinDetailsViewModel : ViewModelBase
    {
        private readonly IBolusSettingsRepository _bolusSettingsRepo;
        private readonly ITinyMessengerHub _messageHub;
        private readonly IBolusNavigator _bolusNavigator;
        private readonly IUserSettings _userSettings;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IEventTracker _eventTracker;

        /// <summary>
        /// These are the inclusive ranges checked by TrySetOffsetTime and TrySetActingTime: offset
        /// from 45 minutes to 8 hours, acting from 90 minutes to 8 hours.
        /// </summary>
        public static readonly TimeSpan MaximumOffset = TimeSpan.FromMinutes(480);
        public static readonly TimeSpan MinimumOffset = TimeSpan.FromMinutes(45);
        public static readonly TimeSpan MaximumActing = TimeSpan.FromMinutes(480);
        public static readonly TimeSpan MinimumActing = TimeSpan.FromMinutes(90);

        public const string InsulinValueFormatString = "0.0";

        private TimeSpan _offsetTime;
        private TimeSpan _actingTime;
        private decimal? _maxBolus;
        /// <summary>
        /// Both validator rules read this text lazily, so it holds whatever SetMaxBolusValidation
        /// assigned. Being static, it is shared by all instances.
        /// </summary>
        private static string MaxBolusNotInRange;
        /// <summary>
        /// Built in SetMaxBolusValidation. IsValidMaxBolus(decimal) writes a value into it and runs
        /// its rules.
        /// </summary>
        private Validatable<double?> _maxBolusValidator;
        private bool _isFullIncrement;
        private int _selectedBolusInsulinIndex;
        private InsulinTypeViewModel _selectedBolusInsulin;
        private readonly IReadOnlyList<InsulinTypeViewModel> _bolusInsulins;
        private readonly MenuViewModel _menu;

        public string ValidationMessage { get; private set; }

        /// <summary>
        /// Starts as true, and the constructor replaces it with the value computed from the stored
        /// settings.
        /// </summary>
        public bool ShouldLockIncrement { get; } = true;

        public TimeSpan OffsetTime
        {
            get { return _offsetTime; }
            private set { RaiseAndSetIfChanged(ref _offsetTime, value); }
        }

        public TimeSpan ActingTime
        {
            get { return _actingTime; }
            private set { RaiseAndSetIfChanged(ref _actingTime, value); }
        }

        public decimal? MaxBolus
        {
            get { return _maxBolus; }
            set { RaiseAndSetIfChanged(ref _maxBolus, value); }
        }

        public bool IsFullIncrement
        {
            get { return _isFullIncrement; }
            private set { RaiseAndSetIfChanged(ref _isFullIncrement, value); }
        }

        public int SelectedBolusInsulinIndex
        {
            get { return _selectedBolusInsulinIndex; }
            private set { RaiseAndSetIfChanged(ref _selectedBolusInsulinIndex, value); }
        }

        public InsulinTypeViewModel SelectedBolusInsulin
        {
            get { return _selectedBolusInsulin; }
            set
            {
                // Setting the insulin also syncs every list item's Selected flag and
                // SelectedBolusInsulinIndex, through UpdateSelectedInsulinStates.
                RaiseAndSetIfChanged(ref _selectedBolusInsulin, value);
                UpdateSelectedInsulinStates();
            }
        }

        public IReadOnlyList<InsulinTypeViewModel> BolusInsulins { get { return _bolusInsulins; } }

        public MenuViewModel Menu { get { return _menu; } }

        public ICommand FullIncrementCommand { get; private set; }

        public ICommand HalfIncrementCommand { get; private set; }

        public ICommand SaveCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public AdvisorInsulinDetailsViewModel(
            IMenuViewModelFactory mvmFactory,
            IBolusNavigator navigator,
            IBolusSettingsRepository bolusSettingsRepository,
            IApplicationMetadata appMetadata,
            ITinyMessengerHub messageHub,
            IUserSettings userSettings,
            IDialogBuilder dialogBuilder,
            IEventTracker eventTracker)
        {
            _bolusSettingsRepo = bolusSettingsRepository;
            _messageHub = messageHub;
            _bolusNavigator = navigator;
            _userSettings = userSettings;
            _dialogBuilder = dialogBuilder;
            _eventTracker = eventTracker;

            _menu = mvmFactory.Create(MenuItem.PushToWeb,
                MenuItem.PullFromMeter,
                MenuItem.Instructions);

            // Only these two commands change IsFullIncrement after construction. SaveBolusSettings
            // turns it into an increment of 1.0 or 0.5.
            FullIncrementCommand = new DelegateCommand(() => { IsFullIncrement = true; });
            HalfIncrementCommand = new DelegateCommand(() => { IsFullIncrement = false; });
            SaveCommand = new DelegateCommand(Save);
            CancelCommand = new DelegateCommand(Cancel);

            // Items start unselected. Assigning SelectedBolusInsulin below marks the matching one.
            _bolusInsulins =
                InsulinConfiguration.ForCountry(appMetadata.CountryCode)
                    .Slot1
                    .Select(
                        i =>
                            new InsulinTypeViewModel
                            {
                                Id = i.Id,
                                Name = i.Name,
                                Selected = false
                            })
                    .ToList();

            var bolusSettings = _bolusSettingsRepo.GetBolusSettings();
            // The stored slot-1 insulin is used when its Id appears in this country's list.
            // Otherwise the insulin with the default slot-1 id is looked up.
            var insulinFromSettings = BolusInsulins.FirstOrDefault(insulin => insulin.Id == userSettings.InsulinSlot1.Id);

            if (insulinFromSettings == null)
            {
                insulinFromSettings = BolusInsulins.FirstOrDefault(insulin => insulin.Id == userSettings.DefaultInsulinSlot1Id);
            }

            SelectedBolusInsulin = insulinFromSettings;
            MaxBolus = (decimal) bolusSettings.MaxInsulinDose;
            // Stored times fall back to the calculator input defaults when null. TrackChanges
            // compares against the same defaults.
            OffsetTime = bolusSettings.OffsetTime ?? BolusCalculatorConstants.InputDefaults.OffsetTime;
            ActingTime = bolusSettings.ActingTime ?? BolusCalculatorConstants.InputDefaults.ActingTime;
            IsFullIncrement = bolusSettings.IsFullBolusIncrement;
            // Locking to half-increment is only true if the current bolus setting is half-increment and contains any fixed meal insulin dose that is in half-increment
            ShouldLockIncrement = userSettings.UseFixedMealAdvisor && !IsFullIncrement && bolusSettings.ContainsFixedMealInsulinDoseInHalfIncrement();

            // This runs after the settings are loaded because the validator's lower bound may come
            // from the stored fixed meal doses.
            SetMaxBolusValidation(bolusSettings);
        }

        /// <summary>
        /// Picks up the item whose Selected flag the view toggled. Single throws unless exactly one
        /// item is selected.
        /// </summary>
        public void SetSelectedInsulin()
        {
            SelectedBolusInsulin = BolusInsulins.Single(insulin => insulin.Selected);
        }

        /// <summary>
        /// Restores the Selected flags to match the committed SelectedBolusInsulin, so unconfirmed
        /// toggles in the list are dropped.
        /// </summary>
        public void ResetSelectedInsulin()
        {
            foreach (var insulin in BolusInsulins)
            {
                insulin.Selected = insulin.Id == SelectedBolusInsulin.Id;
            }
        }

        /// <summary>
        /// An out-of-range value leaves OffsetTime unchanged, shows a localized alert naming both
        /// limits, passes onFail to the alert and returns false. For example, 30 minutes is
        /// rejected and 45 minutes is accepted.
        /// </summary>
        public bool TrySetOffsetTime(TimeSpan offsetTime, Action onFail)
        {
            if (offsetTime < MinimumOffset || offsetTime > MaximumOffset)
            {
                var message = string.Format(ErrorResources.ErrorOffsetTimeNotWithinRange, DurationToStringConverter.Convert(MinimumOffset), DurationToStringConverter.Convert(MaximumOffset));
                _dialogBuilder.ShowAlert(string.Empty, message, AppResources.OkButton, onFail);
                return false;
            }

            OffsetTime = offsetTime;
            return true;
        }

        /// <summary>
        /// Follows the same pattern as TrySetOffsetTime with the 90-minute to 8-hour acting range.
        /// For example, 60 minutes is rejected and 480 minutes is accepted.
        /// </summary>
        public bool TrySetActingTime(TimeSpan actingTime, Action onFail)
        {
            if (actingTime < MinimumActing || actingTime > MaximumActing)
            {
                var message = string.Format(ErrorResources.ErrorActingTimeNotWithinRange, DurationToStringConverter.Convert(MinimumActing), DurationToStringConverter.Convert(MaximumActing));
                _dialogBuilder.ShowAlert(string.Empty, message, AppResources.OkButton, onFail);
                return false;
            }

            ActingTime = actingTime;
            return true;
        }

        /// <summary>
        /// Marks each item whose Id equals the selection's Id, comparing by Id rather than by
        /// reference. The index changes only on a match.
        /// </summary>
        private void UpdateSelectedInsulinStates()
        {
            for (int i = 0; i < BolusInsulins.Count; i++)
            {
                var insulin = BolusInsulins[i];
                insulin.Selected = insulin.Id == SelectedBolusInsulin.Id;
                if (insulin.Selected)
                {
                    SelectedBolusInsulinIndex = i;
                }
            }
        }

        private void Cancel()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "advisorSettingsCancelButtonClick");
            _bolusNavigator.GoBack();
        }

        /// <summary>
        /// The checks run in order, and the first failure shows an alert and stops: missing max
        /// bolus, then a max bolus that fails the validator, then an offset longer than the acting
        /// time. An offset equal to the acting time passes, for example 4 h and 4 h.
        /// </summary>
        private void Save()
        {
            if (MaxBolus == null)
            {
                _dialogBuilder.ShowAlert(string.Empty, AppResources.FillInAllFields, AppResources.OkButton);
                return;
            }

            if (!this.IsValidMaxBolus(MaxBolus.Value))
            {
                this.ShowAlert(this.ValidationMessage);
                return;
            }

            if (OffsetTime > ActingTime)
            {
                _dialogBuilder.ShowAlert(string.Empty, ErrorResources.ErrorOffsetLessThanOrEqualToActing, AppResources.OkButton);
                return;
            }

            // The save click is tracked only after validation passes. Settings are written before
            // TrackChanges and the change message, and navigation comes last.
            _eventTracker.TrackEvent("ui", "uiButton", "advisorSettingsSaveButtonClick");
            
            SaveBolusSettings();
            TrackChanges();

            _messageHub.Publish(new BolusAdvisorSettingsChangedMessage());
            _bolusNavigator.GoBack();
        }

        private void SaveBolusSettings()
        {
            //Save bolus advisor settings in bolus settings database
            _userSettings.InsulinSlot1 = InsulinConfiguration.ForId(SelectedBolusInsulin.Id);

            // The stored settings are re-read so that fields this screen does not edit are kept
            // when saving.
            var bolusSettings = _bolusSettingsRepo.GetBolusSettings();
            // MaxBolus cannot be null here, because Save returns earlier when it is.
            bolusSettings.MaxInsulinDose = (double)MaxBolus;
            bolusSettings.OffsetTime = OffsetTime;
            bolusSettings.ActingTime = ActingTime;
            // Full increment maps to 1.0 units and half increment to 0.5.
            bolusSettings.BolusIncrement = IsFullIncrement ? 1.0 : 0.5;
            bolusSettings.BolusInsulinId = SelectedBolusInsulin.Id;

            _bolusSettingsRepo.SaveBolusSettings(bolusSettings);
        }

        /// <summary>
        /// Each setting that differs from its default raises its own metrics event, and half
        /// increment counts as non-default. Times are compared by exact Ticks, so an offset one
        /// minute off the default is reported.
        /// </summary>
        private void TrackChanges()
        {
            if (SelectedBolusInsulin.Id != _userSettings.DefaultInsulinSlot1Id)
            {
                _eventTracker.TrackEvent("metrics", "metrics", "settingsAdvisorInsulinTypeNotDefault");
            }

            if (OffsetTime.Ticks != BolusCalculatorConstants.InputDefaults.OffsetTime.Ticks)
            {
                _eventTracker.TrackEvent("metrics", "metrics", "settingsAdvisorOffsetTimeNotDefault");
            }

            if (ActingTime.Ticks != BolusCalculatorConstants.InputDefaults.ActingTime.Ticks)
            {
                _eventTracker.TrackEvent("metrics", "metrics", "settingsAdvisorActingTimeNotDefault");
            }

            if (!IsFullIncrement)
            {
                _eventTracker.TrackEvent("metrics", "metrics", "settingsAdvisorInsulinIncrementNotDefault");
            }
        }

        /// <summary>
        /// decimal.Parse runs only after validation, so it receives text that TryParse already
        /// accepted. On failure MaxBolus is unchanged and the validation message is shown.
        /// </summary>
        public bool SetMaxBolus(string value)
        {
            if (this.IsValidMaxBolus(value))
            {
                this.MaxBolus = decimal.Parse(value);
                return true;
            }

            ShowAlert(this.ValidationMessage);
            return false;
        }

        private bool IsValidMaxBolus(string value)
        {
            // Blank input gets the fill-in-all-fields message instead of the range message.
            // Non-blank text must parse as a decimal before the range rules run.
            if (string.IsNullOrWhiteSpace(value))
            {
                this.ValidationMessage = AppResources.FillInAllFields;
                return false;
            }

            decimal maxBolusValue;

            return decimal.TryParse(value, out maxBolusValue) && this.IsValidMaxBolus(maxBolusValue);
        }

        private bool IsValidMaxBolus(decimal maxBolusValue)
        {
            // The decimal is converted to double because the validator works on double?. All rule
            // messages are joined with newlines, so an empty result means every rule passed.
            this._maxBolusValidator.Value = Convert.ToDouble(maxBolusValue);
            var validationMessages = this._maxBolusValidator.Validate();

            this.ValidationMessage = string.Join(Environment.NewLine, validationMessages.ToArray());

            return string.IsNullOrEmpty(this.ValidationMessage);
        }

        private void SetMaxBolusValidation(BolusSettings bolusSettings)
        {
            // The lower bound stays 0 unless FmdbaHcpCodeValidated is set. In that case it is the
            // largest fixed meal dose, or 0 when every dose is null. For example, doses 2.5, 4.0
            // and 3.0 give a valid range of 4.0 to 50.
            double? minimumMaxBolusAmount = 0;

            if (_userSettings.FmdbaHcpCodeValidated)
            {
                var fixedMealDoseInsulinDoses = bolusSettings.FixedMealInsulinDoses.Values.Max() ?? minimumMaxBolusAmount;
                minimumMaxBolusAmount = fixedMealDoseInsulinDoses;
            }

            // There are two inclusive rules, at least the lower bound and at most 50 units, and
            // both return MaxBolusNotInRange. The message lambdas read the static field only when
            // validation runs, so assigning it after construction still takes effect.
            this._maxBolusValidator = new Validatable<double?>(
                0,
                new ValidatorPair<double?>(x => (x >= minimumMaxBolusAmount), () => AdvisorInsulinDetailsViewModel.MaxBolusNotInRange),
                new ValidatorPair<double?>(x => (x <= 50), () => AdvisorInsulinDetailsViewModel.MaxBolusNotInRange));

            // The message shows the lower bound with one decimal place and 50.0 as the upper
            // bound.
            AdvisorInsulinDetailsViewModel.MaxBolusNotInRange = string.Format(ErrorResources.ErrorMaxBolusInsulinDoseNotInRange, string.Format("{0:0.0}", minimumMaxBolusAmount), 50.0m);
        }

        private void ShowAlert(string message, string title = null)
        {
            // Callers that pass no title get an alert with an empty title.
            this._dialogBuilder.ShowAlert(title ?? string.Empty, message, AppResources.OkButton);
        }
    }
}
