/*
 * Shows five rows, for blood glucose, carbs, calories, weight and blood pressure, each with the
 * unit UnitsViewModel holds for it. Tapping a row opens a single-choice dialog over that kind's
 * selectable units. A pick updates the units' Selected flags and then calls the view model's
 * switch method. Any PropertyChanged from the view model redraws all five rows, so the new unit
 * appears once the view model reports it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Settings;
using Menu = Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// The units settings: one row per kind of unit shows the unit in use; tapping it offers the
    /// available units, and the one picked is switched to at once.
    /// </summary>
    [Activity]
    public class UnitsActivity : ActivityBase
    {
        [InjectView(Resource.Id.unitsSettings_bg)]
        readonly TextView _bgItem;

        [InjectView(Resource.Id.unitsSettings_carbs)]
        readonly TextView _carbsItem;

        [InjectView(Resource.Id.unitsSettings_calories)]
        readonly TextView _caloriesItem;

        [InjectView(Resource.Id.unitsSettings_weight)]
        readonly TextView _weightItem;

        [InjectView(Resource.Id.unitsSettings_blood_pressure)]
        readonly TextView _bloodPressureItem;

        UnitsViewModel _viewModel;

        public UnitsViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<UnitsViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.InsulinDetailsBolusMeasurement;

        protected override Menu.MenuViewModel GetMenuItems() => MenuHelper.DefaultMenuWithoutSettings();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_units);

            // Each row passes its own title, its list of units and its switch method, so one
            // dialog routine serves all five kinds.
            _bgItem.Click += (_, __) => PickUnit(AppResources.BloodGlucose, ViewModel.AvailableBgUnits, ViewModel.SwitchBgUnitToSelected);
            _carbsItem.Click += (_, __) => PickUnit(AppResources.MealInfoCarbs, ViewModel.AvailableCarbUnits, ViewModel.SwitchCarbUnitToSelected);
            _caloriesItem.Click += (_, __) => PickUnit(AppResources.MealInfoCalories, ViewModel.AvailableCalorieUnits, ViewModel.SwitchCalorieUnitToSelected);
            _weightItem.Click += (_, __) => PickUnit(AppResources.EntryWeight, ViewModel.AvailableWeightUnits, ViewModel.SwitchWeightUnitToSelected);
            _bloodPressureItem.Click += (_, __) => PickUnit(AppResources.EntryBp, ViewModel.AvailableBloodPressureUnits, ViewModel.SwitchBloodPressureUnitToSelected);

            // Redraws on any property change, whichever property it names; ShowUnits is cheap and
            // rewrites every row.
            ViewModel.PropertyChanged += (_, __) => ShowUnits();
            // Called once directly, so the rows have their text before any change is reported.
            ShowUnits();
        }

        void ShowUnits()
        {
            _bgItem.Text = $"{AppResources.BloodGlucose}: {ViewModel.BgUnitString(ViewModel.BgUnit)}";
            _carbsItem.Text = $"{AppResources.MealInfoCarbs}: {ViewModel.CarbUnitString(ViewModel.CarbUnit)}";
            _caloriesItem.Text = $"{AppResources.MealInfoCalories}: {ViewModel.CalorieUnitString(ViewModel.CalorieUnit)}";
            _weightItem.Text = $"{AppResources.EntryWeight}: {ViewModel.WeightUnitString(ViewModel.WeightUnit)}";
            _bloodPressureItem.Text = $"{AppResources.EntryBp}: {ViewModel.BloodPressureUnitString(ViewModel.BloodPressureUnit)}";
        }

        /// <summary>
        /// The unit in use is checked; picking another marks it selected and switches to it.
        /// </summary>
        void PickUnit<T>(string title, IReadOnlyList<GenericSelectableViewModel<T>> units, Action switchToSelected)
        {
            // Labels for the dialog, in the same order as units, so a dialog index picks the
            // matching unit.
            var texts = units.Select(unit => unit.Text).ToArray();
            // Index of the unit currently marked selected; with [mg/dL, mmol/L] and mmol/L
            // selected, current is 1. It is -1 when none is marked, and the dialog then opens with
            // no item checked.
            var current = units.ToList().FindIndex(unit => unit.Selected);

            // Declared before being assigned so the click handler can capture the variable and
            // dismiss the dialog that Show returns.
            AlertDialog dialog = null;
            dialog = new AlertDialog.Builder(this)
                .SetTitle(title)
                .SetSingleChoiceItems(texts, current, (sender, args) =>
                {
                    // Marks exactly the tapped unit as selected and clears every other one, so at
                    // most one flag is true when the switch method reads them.
                    for (var i = 0; i < units.Count; i++)
                    {
                        units[i].Selected = i == args.Which;
                    }
                    // The switch runs after the flags are set, because it switches to whichever
                    // unit is marked selected.
                    switchToSelected();
                    dialog.Dismiss();
                })
                .Show();
        }
    }
}
