using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    /// <summary>
    /// The set-up wizard step that explains how the advisor counts insulin still active from
    /// earlier doses. It shares the wizard screens' layout; the settings link is not used here.
    /// </summary>
    [Activity]
    public class AdvisorWizardActiveCalculationsActivity : AdvisorWizardBaseActivity
    {
        private AdvisorWizardActiveCalculationsViewModel _viewModel;

        [InjectView(Resource.Id.title)]
        private TextView _title;

        [InjectView(Resource.Id.textView1)]
        private TextView _instructions;

        [InjectView(Resource.Id.backButton)]
        private Button _backButton;

        [InjectView(Resource.Id.nextButton)]
        private Button _nextButton;

        [InjectView(Resource.Id.settingsLayout)]
        private LinearLayout _settingsLayout;

        public AdvisorWizardActiveCalculationsViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<AdvisorWizardActiveCalculationsViewModel>()); }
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
            SetContentView(Resource.Layout.FinishedSplashScreen);
            _title.Text = AppResources.Advisor;
            _backButton.Text = AppResources.BackButton;
            _nextButton.Text = ViewModel.NextButtonTitle;
            _settingsLayout.Visibility = ViewStates.Gone;
            _backButton.Click += (sender, args) => OnBackPressed();
            Bindings.BindCommand(ViewModel.NextCommand, _nextButton);
            // The second paragraph depends on the advisor type, which arrives with the
            // navigation data.
            Bindings.OneWayBind(ViewModel, vm => vm.SecondInstructionsString, second =>
                _instructions.Text = ViewModel.FirstInstructionsString + "\n\n" + second);
        }
    }
}
