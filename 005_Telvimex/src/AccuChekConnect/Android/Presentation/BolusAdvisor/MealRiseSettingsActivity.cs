using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Bg;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    /// <summary>
    /// The advisor's meal settings: the blood-glucose rise allowed after a meal and the carb
    /// amount that counts as a snack. Save checks and stores both.
    /// </summary>
    [Activity]
    public class MealRiseSettingsActivity : ActivityBase
    {
        private MealRiseAndSnackViewModel _viewModel;

        [InjectView(Resource.Id.meal_rise_description)]
        private TextView _mealRiseDescription;

        [InjectView(Resource.Id.meal_rise_field)]
        private EditText _mealRiseField;

        [InjectView(Resource.Id.snack_size_description)]
        private TextView _snackSizeDescription;

        [InjectView(Resource.Id.snack_size_field)]
        private EditText _snackSizeField;

        [InjectView(Resource.Id.meal_rise_cancel)]
        private Button _cancelButton;

        [InjectView(Resource.Id.meal_rise_save)]
        private Button _saveButton;

        public MealRiseAndSnackViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<MealRiseAndSnackViewModel>()); }
        }

        protected override bool HasActionBarBackButton
        {
            get { return true; }
        }

        protected override string LabelTitle
        {
            get { return ViewModel.MealRiseViewModel.MealRiseTitle; }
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
            SetContentView(Resource.Layout.meal_rise_settings);
            var mealRise = ViewModel.MealRiseViewModel;
            var snackSize = ViewModel.SnackSizeViewModel;
            _mealRiseDescription.Text = mealRise.MealRiseDescription;
            _mealRiseField.Hint = mealRise.MealRiseFieldLabelText;
            _snackSizeDescription.Text = snackSize.SnackSizeDescription;
            _snackSizeField.Hint = snackSize.SnackSizeFieldLabel;
            _cancelButton.Text = AppResources.AddMenuCancel;
            _saveButton.Text = AppResources.AddMenuSave;

            _mealRiseField.ConfigureKeyboardFiltersForBg(mealRise.BgDisplayUnit);
            _snackSizeField.ConfigureKeyboardFiltersForCarb(snackSize.CarbDisplayUnit);
            if (mealRise.MealRise != null)
            {
                _mealRiseField.Text = BgToStringConverter.ConvertToDisplay(mealRise.MealRise, mealRise.BgDisplayUnit);
            }

            if (snackSize.SnackSize != null)
            {
                _snackSizeField.Text = CarbConverter.ConvertToDisplay(snackSize.SnackSize, snackSize.CarbDisplayUnit);
            }

            _mealRiseField.TextChanged += (sender, args) => mealRise.MealRise = StringToBgConverter.Convert(_mealRiseField.Text, mealRise.BgDisplayUnit);
            _snackSizeField.TextChanged += (sender, args) => snackSize.SnackSize = StringToCarbConverter.Convert(_snackSizeField.Text, snackSize.CarbDisplayUnit);
            Bindings.BindCommand(ViewModel.CancelCommand, _cancelButton);
            Bindings.BindCommand(ViewModel.SaveCommand, _saveButton);
        }
    }
}
