using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    /// <summary>
    /// The first step of the advisor set-up: the kind of advice to set up, by carb counting or by
    /// fixed meals.
    /// </summary>
    [Activity]
    public class BolusTypeSelectionActivity : AdvisorWizardBaseActivity
    {
        private BolusTypeSelectionViewModel _viewModel;

        [InjectView(Resource.Id.bolus_type_carb_counting)]
        private RadioButton _carbCountingButton;

        [InjectView(Resource.Id.bolus_type_fixed_meal)]
        private RadioButton _fixedMealButton;

        [InjectView(Resource.Id.bolus_type_next)]
        private Button _nextButton;

        public BolusTypeSelectionViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<BolusTypeSelectionViewModel>()); }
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
            SetContentView(Resource.Layout.bolus_type_selection);
            _carbCountingButton.Text = AppResources.MealInfoCarbs;
            _fixedMealButton.Text = AppResources.MealInfoMealType;
            _nextButton.Text = AppResources.NextButton;

            _carbCountingButton.Checked = !ViewModel.IsFmdbaSelected;
            _fixedMealButton.Checked = ViewModel.IsFmdbaSelected;
            // The two choices exclude each other.
            _carbCountingButton.CheckedChange += (sender, args) =>
            {
                if (args.IsChecked)
                {
                    ViewModel.IsFmdbaSelected = false;
                    _fixedMealButton.Checked = false;
                }
            };
            _fixedMealButton.CheckedChange += (sender, args) =>
            {
                if (args.IsChecked)
                {
                    ViewModel.IsFmdbaSelected = true;
                    _carbCountingButton.Checked = false;
                }
            };
            Bindings.BindCommand(ViewModel.NextCommand, _nextButton);
        }
    }
}
