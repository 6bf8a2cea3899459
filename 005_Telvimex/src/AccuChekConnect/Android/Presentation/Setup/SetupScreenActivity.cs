/*
 * Shows the setup screen, whose only action is the done button. Its view model records that setup
 * was done and then asks the licence navigator for the home screen, passing on the first-start
 * flag that SetData received.
 */
using System.ComponentModel;
using System.Windows.Input;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.Setup
{
    /// <summary>
    /// The setup screen shown after the introduction until it is done once; done, it leaves for
    /// home. Opened from the first start (data true) it clears the history behind home.
    /// </summary>
    [Activity]
    public class SetupScreenActivity : ActivityBase
    {
        [InjectView(Resource.Id.setup_screen_title)] private TextView _titleText;
        [InjectView(Resource.Id.setup_screen_done_button)] private Button _doneButton;

        private SetupScreenViewModel _viewModel;

        public SetupScreenViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<SetupScreenViewModel>());

        protected override bool HasActionBarBackButton => false;

        protected override string LabelTitle => AppResources.ShortAppName;

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_setup_screen);

            _titleText.Text = AppResources.ShortAppName;
            _doneButton.Text = AppResources.AppIntroDoneButton;
            Bindings.BindCommand(ViewModel.DoneCommand, _doneButton);
        }
    }

    /// <summary>
    /// Takes a bool through IAcceptData. Done passes that flag on to ShowHomeScreen, so SetData
    /// must have run before the button is pressed for the flag to have effect.
    /// </summary>
    public class SetupScreenViewModel : ViewModelBase, IAcceptData<bool>
    {
        private readonly IUserSettings _userSettings;
        private readonly IEulaNavigator _navigator;
        /// <summary>
        /// False until SetData sets it, so without SetData Done passes false.
        /// </summary>
        private bool _isFirstStart;

        public SetupScreenViewModel(IUserSettings userSettings, IEulaNavigator navigator)
        {
            _userSettings = userSettings;
            _navigator = navigator;
            DoneCommand = new DelegateCommand(Done);
        }

        public ICommand DoneCommand { get; }

        public void SetData(bool isFirstStart)
        {
            _isFirstStart = isFirstStart;
        }

        /// <summary>
        /// The setup is recorded as done before navigating, so the screen is already marked done
        /// when home opens.
        /// </summary>
        private void Done()
        {
            _userSettings.SetupScreenDone();
            _navigator.ShowHomeScreen(_isFirstStart);
        }
    }
}
