/*
 * Collects the bolus wizard's target range and meal rise, checks them, and passes them on to the
 * next wizard step. SetData receives a BolusWizardData object and keeps it. The same object is
 * written out and read back through ISerializeState. NextCommand runs NextAction, which checks the
 * fields in a fixed order and stops at the first failure with an alert and a failure metric. On
 * success, Next writes the values into the kept wizard data, records metrics for values that
 * differ from the defaults, and navigates to step two. SetData must run before Next can succeed,
 * because Next writes into _wizardData.
 */
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Presentation.Menu;
using System;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class BGTargetRangeViewModel : ScreenViewModel, IAcceptData<BolusWizardData>, ISerializeState
    {
        /// <summary>
        /// Reference values that TrackChangedDefaults compares against. They match the initial
        /// property values set in the constructor, so an untouched screen sends no not-default
        /// event.
        /// </summary>
        private readonly Bg _bgTargetHighDefault;
        private readonly Bg _bgTargetLowDefault;
        private readonly Bg _mealRiseDefault;
        
        private Bg _bgTargetHigh;
        public Bg BGTargetHigh 
        {
            get { return _bgTargetHigh; }
            set { RaiseAndSetIfChanged(ref _bgTargetHigh, value); }
        }

        private Bg _bgTargetLow;
        public Bg BGTargetLow
        {
            get { return _bgTargetLow; }
            set { RaiseAndSetIfChanged(ref _bgTargetLow, value); }
        }

        private Bg _mealRise;
        public Bg MealRise
        {
            get { return _mealRise; }
            set { RaiseAndSetIfChanged(ref _mealRise, value); }
        }

        /// <summary>
        /// Shared with the navigator and serialized as this screen's state. It is set only by
        /// SetData.
        /// </summary>
        private BolusWizardData _wizardData;

        private readonly IBolusNavigator _navigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IUserSettings _userSettings;
        private readonly IEventTracker _eventTracker;

        public IUserSettings UserSettings
        {
            get { return _userSettings; }
        }

        public MenuViewModel MenuModel { get; private set; }
        public BloodGlucoseUnit BgUnit { get { return _userSettings.BgUnit; } }

        public string BgUnitLabel { get { return BloodGlucoseUnitToStringConverter.Convert(BgUnit); } }

        public ICommand NextCommand { get; private set; }

        public BGTargetRangeViewModel(IUserSettings userSettings, IBolusNavigator navigator, IDialogBuilder dialogBuilder,
            IMenuViewModelFactory mvmFactory, IEventTracker eventTracker)
        {
            _userSettings = userSettings;
            _navigator = navigator;
            _dialogBuilder = dialogBuilder;
            _eventTracker = eventTracker;

            // The screen's menu offers exactly three items: PushToWeb, PullFromMeter and
            // Instructions.
            MenuModel = mvmFactory.Create(
                Menu.MenuItem.PushToWeb,
                Menu.MenuItem.PullFromMeter,
                Menu.MenuItem.Instructions);

            _bgTargetHighDefault = new Bg(110, BloodGlucoseUnit.Mgdl);
            _bgTargetLowDefault = new Bg(70, BloodGlucoseUnit.Mgdl);
            _mealRiseDefault = new Bg(70, BloodGlucoseUnit.Mgdl);

            BGTargetHigh = new Bg(110, BloodGlucoseUnit.Mgdl);
            BGTargetLow = new Bg(70, BloodGlucoseUnit.Mgdl);
            MealRise = new Bg(70, BloodGlucoseUnit.Mgdl);

            NextCommand = new DelegateCommand(NextAction);
        }


        public void SetData(BolusWizardData data)
        {
            _wizardData = data;
            // Both MealRise and TargetRange must be present, or none of the three properties
            // change and the current values (the defaults on a fresh screen) stay in place.
            if (_wizardData.MealRise != null && _wizardData.TargetRange != null)
            {
                BGTargetHigh = _wizardData.TargetRange.Upper;
                BGTargetLow = _wizardData.TargetRange.Lower;
                MealRise = _wizardData.MealRise;
            }
        }

        string ISerializeState.GetSerializedState()
        {
            // Serializes the stored wizard data, not the bound properties. Edits not yet committed
            // by Next are not part of the saved state.
            return JsonConvert.SerializeObject(_wizardData);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            JsonConvert.DeserializeObject<BolusWizardData>(serializedState).Maybe(data =>
            {
                SetData(data);
            });
        }

        private void NextAction()
        {
            // Formats the boundary values in the user's display unit for the error messages below.
            var displayBgConverter = new BgToStringConverter(_userSettings);

            if (!AllFieldsHaveData())
            {
                ShowAlertAndTrackFailure(AppResources.FillInAllFields);
                return;
            }

            // All comparisons use mg/dL values, so entries held in different units are compared on
            // one scale. Equality is checked with EqualTo before the strict less-than check.
            if (_bgTargetHigh.ValueInMgdl().EqualTo(_bgTargetLow.ValueInMgdl()))
            {
                ShowAlertAndTrackFailure(AppResources.BgUpperRangeCannotBeEqualToLowerRange);
                return;
            }

            if (_bgTargetHigh.ValueInMgdl() < _bgTargetLow.ValueInMgdl())
            {
                ShowAlertAndTrackFailure(AppResources.BgUpperRangeCannotBeLessThanLowerRange);
                return;
            }

            // The user's hypo threshold must not exceed the lower target. For example, hypo 70
            // with low 65 fails, while hypo 70 with low 70 passes.
            if (_userSettings.BgTargetHypo.ValueInMgdl() > _bgTargetLow.ValueInMgdl())
            {
                ShowAlertAndTrackFailure(ErrorResources.ErrorBgHypoGreaterThanBgLow);
                return;
            }

            // Bounds are inclusive: a value exactly at Min or Max passes.
            if (_bgTargetLow.ValueInMgdl() < BolusAdvisorBoundaryValues.TimeBlockTargetRange.Lower.Min.ValueInMgdl() ||
                _bgTargetLow.ValueInMgdl() > BolusAdvisorBoundaryValues.TimeBlockTargetRange.Lower.Max.ValueInMgdl())
            {
                var errorMessage = string.Format(ErrorResources.ErrorBgNotInRange,
                                                 displayBgConverter.Convert(BolusAdvisorBoundaryValues.TimeBlockTargetRange.Lower.Min),
                                                 displayBgConverter.Convert(BolusAdvisorBoundaryValues.TimeBlockTargetRange.Lower.Max));

                ShowAlertAndTrackFailure(errorMessage);
                return;
            }

            if (_bgTargetHigh.ValueInMgdl() < BolusAdvisorBoundaryValues.TimeBlockTargetRange.Upper.Min.ValueInMgdl() ||
                _bgTargetHigh.ValueInMgdl() > BolusAdvisorBoundaryValues.TimeBlockTargetRange.Upper.Max.ValueInMgdl())
            {
                var errorMessage = string.Format(ErrorResources.ErrorBgNotInRange,
                                                 displayBgConverter.Convert(BolusAdvisorBoundaryValues.TimeBlockTargetRange.Upper.Min),
                                                 displayBgConverter.Convert(BolusAdvisorBoundaryValues.TimeBlockTargetRange.Upper.Max));

                ShowAlertAndTrackFailure(errorMessage);
                return;
            }

            if (MealRise.ValueInMgdl() < BolusAdvisorBoundaryValues.MealRise.Min.ValueInMgdl() ||
                MealRise.ValueInMgdl() > BolusAdvisorBoundaryValues.MealRise.Max.ValueInMgdl())
            {
                var errorMessage = string.Format(ErrorResources.ErrorMealriseBgNotInRange,
                                                 displayBgConverter.Convert(BolusAdvisorBoundaryValues.MealRise.Min),
                                                 displayBgConverter.Convert(BolusAdvisorBoundaryValues.MealRise.Max));

                ShowAlertAndTrackFailure(errorMessage);
                return;
            }

            // A meal rise below the warning limit is not a failure. The alert gets Next as its
            // callback, so navigation continues after OK and no failure metric is sent.
            if (MealRise.ValueInMgdl() < BolusAdvisorBoundaryValues.MealRise.WarningLimit.ValueInMgdl())
            {
                _dialogBuilder.ShowAlert(string.Empty, AppResources.MealRiseWarning, AppResources.OkButton, Next);
            }
            else
            {
                Next();
            }
        }

        private void Next()
        {
            // The TargetRange constructor takes the upper value first, then the lower.
            _wizardData.TargetRange = new TargetRange(BGTargetHigh, BGTargetLow);
            _wizardData.MealRise = MealRise;

            // The success metric is sent before the not-default metrics and the navigation.
            _eventTracker.TrackEvent("metrics", "metrics", "wizardValidationSuccess", 1);
            TrackChangedDefaults();

            _navigator.ShowBolusWizardStep2(_wizardData);
        }

        private void ShowAlertAndTrackFailure(string message)
        {
            _eventTracker.TrackEvent("metrics", "metrics", "wizardValidationFail", 1);
            _dialogBuilder.ShowAlert(string.Empty, message, AppResources.OkButton);
        }

        /// <summary>
        /// Checks only for null values. The range rules are checked later in NextAction.
        /// </summary>
        private bool AllFieldsHaveData()
        {
            return _mealRise != null
                   && _bgTargetHigh != null
                   && _bgTargetLow != null;
        }

        /// <summary>
        /// Sends one event for each of the three values that differs from its default, so zero to
        /// three events per success.
        /// </summary>
        private void TrackChangedDefaults()
        {
            if (!BGTargetHigh.Equals(_bgTargetHighDefault))
            {
                _eventTracker.TrackEvent("metrics", "metrics", "settingsAdvisorBgHighTargetNotDefault", 1);
            }

            if (!BGTargetLow.Equals(_bgTargetLowDefault))
            {
                _eventTracker.TrackEvent("metrics", "metrics", "settingsAdvisorBgLowTargetNotDefault", 1);
            }

            if (!MealRise.Equals(_mealRiseDefault))
            {
                _eventTracker.TrackEvent("metrics", "metrics", "settingsAdvisorMealRiseNotDefault", 1);
            }
        }
    }
}
