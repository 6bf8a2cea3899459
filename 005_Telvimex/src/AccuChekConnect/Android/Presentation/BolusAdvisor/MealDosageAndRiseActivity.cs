using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Bg;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    /// <summary>
    /// The fixed-meal advisor's meal settings: the insulin dose of each fixed meal and the
    /// blood-glucose rise allowed after a meal. A dose is checked when its field is left, and all
    /// are applied before Save checks and stores the settings.
    /// </summary>
    [Activity]
    public class MealDosageAndRiseActivity : ActivityBase
    {
        private static readonly FixedMeal[] Meals = { FixedMeal.Breakfast, FixedMeal.Lunch, FixedMeal.Dinner, FixedMeal.Snack };

        private readonly Dictionary<FixedMeal, EditText> _doseFields = new Dictionary<FixedMeal, EditText>();
        private MealDosageAndRiseViewModel _viewModel;

        [InjectView(Resource.Id.meal_dosage_container)]
        private LinearLayout _doseContainer;

        [InjectView(Resource.Id.meal_rise_description)]
        private TextView _mealRiseDescription;

        [InjectView(Resource.Id.meal_rise_field)]
        private EditText _mealRiseField;

        [InjectView(Resource.Id.meal_rise_cancel)]
        private Button _cancelButton;

        [InjectView(Resource.Id.meal_rise_save)]
        private Button _saveButton;

        public MealDosageAndRiseViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<MealDosageAndRiseViewModel>()); }
        }

        protected override bool HasActionBarBackButton
        {
            get { return true; }
        }

        protected override string LabelTitle
        {
            get { return ViewModel.MealDosageViewModel.MealDosageTitle; }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.meal_dosage_and_rise);
            var dosage = ViewModel.MealDosageViewModel;
            var mealRise = ViewModel.MealRiseViewModel;

            foreach (var meal in Meals)
            {
                var label = new TextView(this) { Text = meal.DisplayString() + " (" + dosage.InsulinUnitName + ")" };
                var field = new EditText(this);
                field.ConfigureKeyboardFiltersForInsulin();
                double? dose;
                if (dosage.BolusSettings != null && dosage.BolusSettings.FixedMealInsulinDoses.TryGetValue(meal, out dose) && dose.HasValue)
                {
                    field.Text = dose.Value.ToString(CultureInfo.CurrentCulture);
                }

                var fixedMeal = meal;
                field.FocusChange += (sender, args) =>
                {
                    if (!args.HasFocus)
                    {
                        ApplyDose(fixedMeal);
                    }
                };
                _doseContainer.AddView(label);
                _doseContainer.AddView(field);
                _doseFields[meal] = field;
            }

            _mealRiseDescription.Text = mealRise.MealRiseDescription;
            _mealRiseField.Hint = mealRise.MealRiseFieldLabelText;
            _mealRiseField.ConfigureKeyboardFiltersForBg(mealRise.BgDisplayUnit);
            if (mealRise.MealRise != null)
            {
                _mealRiseField.Text = BgToStringConverter.ConvertToDisplay(mealRise.MealRise, mealRise.BgDisplayUnit);
            }

            _mealRiseField.TextChanged += (sender, args) => mealRise.MealRise = StringToBgConverter.Convert(_mealRiseField.Text, mealRise.BgDisplayUnit);

            _cancelButton.Text = AppResources.AddMenuCancel;
            _saveButton.Text = AppResources.AddMenuSave;
            Bindings.BindCommand(ViewModel.CancelCommand, _cancelButton);
            _saveButton.Click += (sender, args) =>
            {
                foreach (var meal in Meals)
                {
                    if (!ApplyDose(meal))
                    {
                        return;
                    }
                }

                if (ViewModel.SaveCommand.CanExecute(null))
                {
                    ViewModel.SaveCommand.Execute(null);
                }
            };
        }

        /// <summary>
        /// An empty field leaves the dose as it is; a filled one must be a valid dose.
        /// </summary>
        private bool ApplyDose(FixedMeal meal)
        {
            var text = _doseFields[meal].Text;
            return string.IsNullOrEmpty(text) || ViewModel.MealDosageViewModel.SetFixedMealDosage(meal, text);
        }
    }
}
