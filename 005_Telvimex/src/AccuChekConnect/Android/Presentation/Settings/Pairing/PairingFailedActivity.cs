/*
 * Shows the pairing-failure screen with fixed localized texts. It binds Done to the view model's
 * CloseCommand and Retry to its RetryCommand. The back key is routed through CloseCommand as well,
 * so leaving the screen by back or by Done takes the same path.
 */
using System.ComponentModel;
using Android.App;
using Android.Widget;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;
using AppResources = Telvimex.AccuChekConnect.Localization.App.AppResources;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing
{
    [Activity]
    public class PairingFailedActivity : PairingActivityBase
    {
        [InjectView(Resource.Id.pair_failure_text)] TextView _pairFailureText;
        [InjectView(Resource.Id.pair_failure_title)] TextView _pairFailureTitle;
        [InjectView(Resource.Id.pair_failure_done)] Button _doneButton;
        [InjectView(Resource.Id.pair_failure_retry)] Button _retryButton;

        protected override bool HasActionBarBackButton => true;
        protected override string LabelTitle => AppResources.SettingsPair;
        
        PairingFailedViewModel _viewModel;
        public PairingFailedViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<PairingFailedViewModel>());
        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        public override string AnalyticsScreenName => "Meter Pair Failure";

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.PairFailure);
            _pairFailureText.Text = AppResources.PairFailureMessage;
            _pairFailureTitle.Text = AppResources.PairingFailedTitle;
            _retryButton.Text = AppResources.RetryButton;
            _doneButton.Text = AppResources.DoneButton;
            // Done and the back key share CloseCommand, so both exits behave the same.
            Bindings.BindCommand(ViewModel.CloseCommand, _doneButton);
            // What the retry does depends on RetryCommand in the view model; no retry result is
            // set on this activity here.
            Bindings.BindCommand(ViewModel.RetryCommand, _retryButton);
        }

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        /// <summary>
        /// Replaces the default finish, so the activity closes only through whatever CloseCommand
        /// does.
        /// </summary>
        public override void OnBackPressed()
        {
            ViewModel.CloseCommand.Execute(null);
        }
    }
}
