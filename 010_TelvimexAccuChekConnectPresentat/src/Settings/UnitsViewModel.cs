using Autofac;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    /// <summary>
    /// Settings page view model for display units. The stored settings are the source of truth; the
    /// Available* lists only carry which option the page currently has selected.
    /// </summary>
    public class UnitsViewModel : ScreenViewModel
    {
        private readonly IUserSettings _userSettings;
        private readonly UserSettingsDefaults _userSettingsDefaults;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IEventTracker _eventTracker;

        public AsyncCommand ResetDefaultsCommand { get; private set; }

        public BloodGlucoseUnit BgUnit
        {
            get
            {
                return _userSettings.BgUnit;
            }
            set
            {
                // track reset to non-default values - note need to do this before change value as used in getter
                // value passed to getter is the current value that we about to override
                TrackEventIfChangedToNonDefault(
                    previousValue: _userSettings.BgUnit,
                    newValue: value,
                    defaultValue: _userSettingsDefaults.BgUnit,
                    action: "unitsBgUnits");

                // Write only after tracking; once stored, the previous value is gone and the
                // change could no longer be detected.
                _userSettings.BgUnit = value;
                RaisePropertyChanged("BgUnit");
            }
        }

        public CalorieUnit CalorieUnit
        {
            get
            {
                return _userSettings.CalorieUnit;
            }
            set
            {
                // track reset to non-default values - note need to do this before change value as used in getter
                // value passed to getter is the current value that we about to override
                TrackEventIfChangedToNonDefault(
                    previousValue: _userSettings.CalorieUnit,
                    newValue: value,
                    defaultValue: _userSettingsDefaults.CalorieUnitSetting,
                    action: "unitsCalorie");

                _userSettings.CalorieUnit = value;
                RaisePropertyChanged("CalorieUnit");
            }
        }

        public CarbUnit CarbUnit
        {
            get
            {
                return _userSettings.CarbUnit;
            }
            set
            {
                // track reset to non-default values - note need to do this before change value as used in getter
                // value passed to getter is the current value that we about to override
                TrackEventIfChangedToNonDefault(
                    previousValue: _userSettings.CarbUnit,
                    newValue: value,
                    defaultValue: _userSettingsDefaults.CarbUnitSetting,
                    action: "unitsCarbohydrate");

                _userSettings.CarbUnit = value;
                RaisePropertyChanged("CarbUnit");
            }
        }

        public WeightUnit WeightUnit
        {
            get
            {
                return _userSettings.WeightUnit;
            }
            set
            {
                // track reset to non-default values - note need to do this before change value as used in getter
                // value passed to getter is the current value that we about to override
                TrackEventIfChangedToNonDefault(
                    previousValue: _userSettings.WeightUnit,
                    newValue: value,
                    defaultValue: _userSettingsDefaults.WeightUnitSetting,
                    action: "unitsWeight");

                _userSettings.WeightUnit = value;
                RaisePropertyChanged("WeightUnit");
            }
        }

        public BloodPressureUnit BloodPressureUnit
        {
            get
            {
                return _userSettings.BloodPressureUnit;
            }
            set
            {
                // track reset to non-default values - note need to do this before change value as used in getter
                // value passed to getter is the current value that we about to override
                TrackEventIfChangedToNonDefault(
                    previousValue: _userSettings.BloodPressureUnit,
                    newValue: value,
                    defaultValue: _userSettingsDefaults.BloodPressureUnitSetting,
                    action: "unitsBloodPressure");

                _userSettings.BloodPressureUnit = value;
                RaisePropertyChanged("BloodPressureUnit");
            }
        }

        /// <summary>
        /// Read-only here; it only picks which reset message the dialog shows.
        /// </summary>
        public bool AdvisorEnabled
        {
            get
            {
                return _userSettings.AdvisorEnabled;
            }
        }

        public IReadOnlyItemTrackingCollection<GenericSelectableViewModel<BloodGlucoseUnit>> AvailableBgUnits
        { get; private set; }
        public IReadOnlyItemTrackingCollection<GenericSelectableViewModel<CalorieUnit>> AvailableCalorieUnits
        { get; private set; }
        public IReadOnlyItemTrackingCollection<GenericSelectableViewModel<CarbUnit>> AvailableCarbUnits
        { get; private set; }
        public IReadOnlyItemTrackingCollection<GenericSelectableViewModel<WeightUnit>> AvailableWeightUnits
        { get; private set; }
        public IReadOnlyItemTrackingCollection<GenericSelectableViewModel<BloodPressureUnit>> AvailableBloodPressureUnits
        { get; private set; }

        // exposed for binding converters
        public string BgUnitString(BloodGlucoseUnit unit)
        {
            return BloodGlucoseUnitToStringConverter.Convert(unit);
        }
        public string CalorieUnitString(CalorieUnit unit)
        {
            return CalorieUnitToStringConverter.Convert(unit);
        }
        public string CarbUnitString(CarbUnit unit)
        {
            return CarbUnitSelectionToStringConverter.Convert(unit);
        }
        public string WeightUnitString(WeightUnit unit)
        {
            return WeightUnitToStringConverter.Convert(unit);
        }
        public string BloodPressureUnitString(BloodPressureUnit unit)
        {
            return BloodPressureUnitToStringConverter.Convert(unit);
        }


        public UnitsViewModel(IUserSettings userSettings, UserSettingsDefaults userSettingsDefaults, IDialogBuilder dialogBuilder, IEventTracker eventTracker)
        {
            _userSettings = userSettings;
            _userSettingsDefaults = userSettingsDefaults;
            _dialogBuilder = dialogBuilder;
            _eventTracker = eventTracker;

            // Runs the reset flow asynchronously so the confirmation dialog can be awaited without
            // blocking the UI.
            ResetDefaultsCommand = new AsyncCommand(ResetDefaults);

            InitializeAvailableUnits();
            // Must follow InitializeAvailableUnits, because the selection flags are set on the
            // option lists built there.
            ResetUnitSelections();
        }

        // these methods are needed for page to sync its selected properties
        // sync for only single "current" unit, corresponding methods for other units needed as well
        public void SwitchBgUnitToSelected()
        {
            // display selected units, by setting it will also update stored units in persistance layer
            var selectedunit = AvailableBgUnits.Single(t => t.Selected);
            // Goes through the property setter rather than the store directly, so the analytics
            // check and change notification both run.
            BgUnit = selectedunit.Item;
        }

        public void SwitchCalorieUnitToSelected()
        {
            // display selected units, by setting it will also update stored units in persistance layer
            var selectedunit = AvailableCalorieUnits.Single(t => t.Selected);
            CalorieUnit = selectedunit.Item;
        }

        public void SwitchCarbUnitToSelected()
        {
            // display selected units, by setting it will also update stored units in persistance layer
            var selectedunit = AvailableCarbUnits.Single(t => t.Selected);
            CarbUnit = selectedunit.Item;
        }

        public void SwitchWeightUnitToSelected()
        {
            // display selected units, by setting it will also update stored units in persistance layer
            var selectedunit = AvailableWeightUnits.Single(t => t.Selected);
            WeightUnit = selectedunit.Item;
        }

        public void SwitchBloodPressureUnitToSelected()
        {
            // display selected units, by setting it will also update stored units in persistance layer
            var selectedunit = AvailableBloodPressureUnits.Single(t => t.Selected);
            BloodPressureUnit = selectedunit.Item;
        }

        // needed for page to reset its selected variables
        public void ResetSelectedToCurrentBgUnit()
        {
            foreach (var unit in AvailableBgUnits)
            {
                // Exactly one option matches as long as the stored unit is in the list; a stored
                // value outside the list leaves nothing selected and a later Switch call would
                // throw.
                unit.Selected = unit.Item == BgUnit;
            }
        }

        public void ResetSelectedToCurrentCalorieUnit()
        {
            foreach (var unit in AvailableCalorieUnits)
            {
                unit.Selected = unit.Item == CalorieUnit;
            }
        }

        public void ResetSelectedToCurrentCarbUnit()
        {
            foreach (var unit in AvailableCarbUnits)
            {
                unit.Selected = unit.Item == CarbUnit;
            }
        }
        
        public void ResetSelectedToCurrentWeightUnit()
        {
            foreach (var unit in AvailableWeightUnits)
            {
                unit.Selected = unit.Item == WeightUnit;
            }
        }

        public void ResetSelectedToCurrentBloodPressureUnit()
        {
            foreach (var unit in AvailableBloodPressureUnits)
            {
                unit.Selected = unit.Item == BloodPressureUnit;
            }
        }

        // needed for page to sync its selected variables
        public void ResetUnitSelections()
        {
            ResetSelectedToCurrentBgUnit();
            ResetSelectedToCurrentCalorieUnit();
            ResetSelectedToCurrentCarbUnit();
            ResetSelectedToCurrentWeightUnit();
            ResetSelectedToCurrentBloodPressureUnit();
        }

        /// <summary>
        /// Nothing changes unless the user confirms; a cancel leaves settings, selections and
        /// analytics untouched.
        /// </summary>
        private async Task ResetDefaults()
        {
            // reset dialog message depending on setting of advisor flag
            string message = AdvisorEnabled ? AppResources.SettingsUomResetMsgAdvisorOn :
                                                  AppResources.SettingsUomResetMsg;

            // present option to user
            var dialogResult = await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.SettingsUomReset,
                                                                              message,
                                                                              AppResources.Yes,
                                                                              AppResources.No);
            if (dialogResult == ConfirmCancelDialogResult.Confirm)
            {
                // The store resets first so the selection sync below reads the new default values.
                _userSettings.ResetUnitSettings();
                // Without this the option lists would still show the old units as selected.
                ResetUnitSelections();
                // many settings properties changed - raise change property for all properties
                RaiseAllPropertiesChanged();
                // track event only after user has confirmed, do not track cancellation
                TrackUnitsResetToDefault();
            }
        }

        /// <summary>
        /// Shared by all five unit setters; must be called before the setting is written, since
        /// previousValue is read from the same store the getter uses.
        /// </summary>
        private void TrackEventIfChangedToNonDefault<T>(T previousValue, T newValue, T defaultValue, string action)
        {
            // Counts only a real change that lands off the default: 1 -> 2 with default 1 tracks,
            // 2 -> 1 or 2 -> 2 does not. EqualityComparer<T>.Default keeps the generic compare
            // free of boxing for enum units.
            var changedToNonDefault = !EqualityComparer<T>.Default.Equals(previousValue, newValue) &&
                                       !EqualityComparer<T>.Default.Equals(newValue, defaultValue);

            if (changedToNonDefault)
            {
                _eventTracker.TrackEvent("settings",
                                         action,
                                         "notDefault",
                                         1);
            }
        }

        /// <summary>
        /// Sends one event with the fixed value 1, however many units actually changed.
        /// </summary>
        private void TrackUnitsResetToDefault()
        {
            _eventTracker.TrackEvent("settings",
                                     "units",
                                     "resetDefaults",
                                     1);
        }

        /// <summary>
        /// Builds the choice lists shown on the page; each entry pairs a unit with its display text
        /// from the same converter the BgUnitString family uses. List order is the display order.
        /// </summary>
        private void InitializeAvailableUnits()
        {
            AvailableBgUnits = new ItemTrackingObservableCollection<GenericSelectableViewModel<BloodGlucoseUnit>>(new[]{
                new GenericSelectableViewModel<BloodGlucoseUnit>(BloodGlucoseUnit.Mmoll,BloodGlucoseUnitToStringConverter.Convert(BloodGlucoseUnit.Mmoll)),
                new GenericSelectableViewModel<BloodGlucoseUnit>(BloodGlucoseUnit.Mgdl,BloodGlucoseUnitToStringConverter.Convert(BloodGlucoseUnit.Mgdl))
            });
            AvailableCalorieUnits = new ItemTrackingObservableCollection<GenericSelectableViewModel<CalorieUnit>>(new[]{
                new GenericSelectableViewModel<CalorieUnit>(CalorieUnit.Calorie,CalorieUnitToStringConverter.Convert(CalorieUnit.Calorie)),
                new GenericSelectableViewModel<CalorieUnit>(CalorieUnit.Kcal,CalorieUnitToStringConverter.Convert(CalorieUnit.Kcal))
            });
            // Carbohydrate is the only group with more than two choices; all nine have to be
            // listed here for a stored unit to be selectable.
            AvailableCarbUnits = new ItemTrackingObservableCollection<GenericSelectableViewModel<CarbUnit>>(new[]{
                new GenericSelectableViewModel<CarbUnit>(CarbUnit.Grams,CarbUnitSelectionToStringConverter.Convert(CarbUnit.Grams)),
                new GenericSelectableViewModel<CarbUnit>(CarbUnit.BE,CarbUnitSelectionToStringConverter.Convert(CarbUnit.BE)),
                new GenericSelectableViewModel<CarbUnit>(CarbUnit.CE_115,CarbUnitSelectionToStringConverter.Convert(CarbUnit.CE_115)),
                new GenericSelectableViewModel<CarbUnit>(CarbUnit.CE_120,CarbUnitSelectionToStringConverter.Convert(CarbUnit.CE_120)),
                new GenericSelectableViewModel<CarbUnit>(CarbUnit.CB,CarbUnitSelectionToStringConverter.Convert(CarbUnit.CB)),
                new GenericSelectableViewModel<CarbUnit>(CarbUnit.KE,CarbUnitSelectionToStringConverter.Convert(CarbUnit.KE)),
                new GenericSelectableViewModel<CarbUnit>(CarbUnit.CE_112,CarbUnitSelectionToStringConverter.Convert(CarbUnit.CE_112)),
                new GenericSelectableViewModel<CarbUnit>(CarbUnit.BW,CarbUnitSelectionToStringConverter.Convert(CarbUnit.BW)),
                new GenericSelectableViewModel<CarbUnit>(CarbUnit.PTGL,CarbUnitSelectionToStringConverter.Convert(CarbUnit.PTGL))
            });
            AvailableWeightUnits = new ItemTrackingObservableCollection<GenericSelectableViewModel<WeightUnit>>(new[]{
                new GenericSelectableViewModel<WeightUnit>(WeightUnit.Kg,WeightUnitToStringConverter.Convert(WeightUnit.Kg)),
                new GenericSelectableViewModel<WeightUnit>(WeightUnit.Lbs,WeightUnitToStringConverter.Convert(WeightUnit.Lbs))
            });
            AvailableBloodPressureUnits = new ItemTrackingObservableCollection<GenericSelectableViewModel<BloodPressureUnit>>(new[]{
                new GenericSelectableViewModel<BloodPressureUnit>(BloodPressureUnit.Mmhg,BloodPressureUnitToStringConverter.Convert(BloodPressureUnit.Mmhg)),
                new GenericSelectableViewModel<BloodPressureUnit>(BloodPressureUnit.Kpa,BloodPressureUnitToStringConverter.Convert(BloodPressureUnit.Kpa))
            });
        }
    }

}
