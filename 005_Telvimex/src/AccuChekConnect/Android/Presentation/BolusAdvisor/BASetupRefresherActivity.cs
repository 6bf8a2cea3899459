using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    /// <summary>
    /// Shown instead of the code entry when the advisor type was unlocked before: a reminder of
    /// the set-up and a button that starts the wizard. It shares the wizard screens' layout.
    /// </summary>
    [Activity]
    public class BASetupRefresherActivity : AdvisorWizardBaseActivity
    {
        private BASetupRefresherViewModel _viewModel;

        [InjectView(Resource.Id.title)]
        private TextView _title;

        [InjectView(Resource.Id.textView1)]
        private TextView _helpText;

        [InjectView(Resource.Id.backButton)]
        private Button _backButton;

        [InjectView(Resource.Id.nextButton)]
        private Button _startButton;

        [InjectView(Resource.Id.settingsLayout)]
        private LinearLayout _settingsLayout;

        public BASetupRefresherViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<BASetupRefresherViewModel>()); }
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
            _startButton.Text = AppResources.NextButton;
            _settingsLayout.Visibility = ViewStates.Gone;
            _backButton.Click += (sender, args) => OnBackPressed();
            Bindings.BindCommand(ViewModel.StartWizardCommand, _startButton);
        }

        /// <summary>
        /// The help text depends on the advisor type, which arrives with the navigation data.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            _helpText.Text = ViewModel.HelpText;
        }
    }
}
