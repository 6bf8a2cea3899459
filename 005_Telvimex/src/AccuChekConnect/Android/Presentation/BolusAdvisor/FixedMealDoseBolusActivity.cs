using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    /// <summary>
    /// The fixed-meal advisor's set-up wizard step: the insulin dose of each fixed meal, the
    /// insulin sensitivity (insulin units per blood-glucose drop), the target range and the
    /// largest dose, confirmed by the user. Finish applies and checks them all.
    /// </summary>
    [Activity]
    public class FixedMealDoseBolusActivity : AdvisorWizardBaseActivity
    {
        private readonly Dictionary<FixedMeal, EditText> _doseFields = new Dictionary<FixedMeal, EditText>();
        private AdvisorWizardFixedMealDoseBolusViewModel _viewModel;

        [InjectView(Resource.Id.fmdb_doses)]
        private LinearLayout _dosesContainer;

        [InjectView(Resource.Id.fmdb_ratio_insulin)]
        private EditText _ratioInsulinField;

        [InjectView(Resource.Id.fmdb_ratio_bg)]
        private EditText _ratioBgField;

        [InjectView(Resource.Id.fmdb_target_low)]
        private EditText _targetLowField;

        [InjectView(Resource.Id.fmdb_target_high)]
        private EditText _targetHighField;

        [InjectView(Resource.Id.fmdb_max_dose)]
        private EditText _maxDoseField;

        [InjectView(Resource.Id.fmdb_confirm)]
        private CheckBox _confirmCheck;

        [InjectView(Resource.Id.fmdb_finish)]
        private Button _finishButton;

        public AdvisorWizardFixedMealDoseBolusViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<AdvisorWizardFixedMealDoseBolusViewModel>()); }
        }

        protected override bool HasActionBarBackButton
        {
            get { return true; }
        }

        protected override string LabelTitle
        {
            get { return AppResources.Advisor; }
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
            SetContentView(Resource.Layout.fixed_meal_dose_bolus);
            _dosesContainer.AddView(new TextView(this) { Text = ViewModel.AssignMealValuesTitle });
            foreach (var meal in AdvisorWizardFixedMealDoseBolusViewModel.FixedMeals)
            {
                var field = new EditText(this) { Hint = meal.DisplayString() + " (" + ViewModel.InsulinUnitName + ")" };
                _dosesContainer.AddView(field);
                _doseFields[meal] = field;
            }

            _ratioInsulinField.Hint = ViewModel.InsulinSensitivityTitle + " (" + ViewModel.InsulinUnitName + ")";
            _ratioBgField.Hint = ViewModel.InsulinSensitivityTitle + " (" + ViewModel.BgUnitName + ")";
            _targetLowField.Hint = ViewModel.TargetRangeTitle;
            _targetHighField.Hint = ViewModel.TargetRangeTitle;
            _maxDoseField.Hint = ViewModel.MaxBolusTitle;
            _confirmCheck.Text = ViewModel.SettingsConfirmationTitle;
            _finishButton.Text = AppResources.AdvisorCompleteDone;

            Bindings.BindChecked(ViewModel, vm => vm.IsConfirmed, _confirmCheck);
            Bindings.OneWayBind(ViewModel, vm => vm.IsReadyToContinue, ready => _finishButton.Enabled = ready);
            _finishButton.Click += (sender, args) =>
            {
                if (ApplyFields() && ViewModel.FinishCommand.CanExecute(null))
                {
                    ViewModel.FinishCommand.Execute(null);
                }
            };
        }

        /// <summary>
        /// The shown values come with the wizard data, on resume.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            var settings = ViewModel.BolusSettings;
            foreach (var pair in _doseFields)
            {
                double? dose;
                if (settings != null && settings.FixedMealInsulinDoses.TryGetValue(pair.Key, out dose) && dose.HasValue)
                {
                    pair.Value.Text = dose.Value.ToString(CultureInfo.CurrentCulture);
                }
            }

            _ratioInsulinField.Text = ViewModel.InsulinRatioInsulin?.ToString(CultureInfo.CurrentCulture);
            _ratioBgField.Text = ViewModel.InsulinRatioBg == null ? null : BgToStringConverter.ConvertToDisplay(ViewModel.InsulinRatioBg, ViewModel.BgUnit);
            _maxDoseField.Text = ViewModel.MaxInsulinDose?.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Stops at the first value the view model refuses (it tells the user why).
        /// </summary>
        private bool ApplyFields()
        {
            foreach (var pair in _doseFields)
            {
                if (!ViewModel.SetFixedMealDosage(pair.Key, pair.Value.Text))
                {
                    return false;
                }
            }

            double maxDose;
            ViewModel.MaxInsulinDose = double.TryParse(_maxDoseField.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out maxDose) ? maxDose : (double?)null;
            return ViewModel.ValidateAndSetInsulinRatio(_ratioInsulinField.Text, _ratioBgField.Text, true)
                && ViewModel.ValidateAndSetTargetRange(_targetHighField.Text, _targetLowField.Text);
        }
    }
}
