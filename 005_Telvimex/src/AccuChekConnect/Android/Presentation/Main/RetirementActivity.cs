/*
 * Shows a retirement notice with a title, four localized paragraphs and a fifth line holding a URL
 * supplied by the view model. System back is ignored and the action bar has no back button. The
 * dismiss button appears only when the view model allows continuing. On each resume the screen
 * enlarges the action bar title. Once the view model reports HasRetired, it also calls
 * KillDomainService and KillBTManagerService.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Presentation.Main.Retirement;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Android.Application;
using System.ComponentModel;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Android.Presentation.Main
{
    [Activity]
    public class RetirementActivity : ActivityBase
    {
        [InjectView(Resource.Id.dismiss_button)] private Button _dismissButton;
        [InjectView(Resource.Id.retirement_title)] private TextView _retirementTitle;
        [InjectView(Resource.Id.retirement_text_1)] private TextView _retirementText1;
        [InjectView(Resource.Id.retirement_text_2)] private TextView _retirementText2;
        [InjectView(Resource.Id.retirement_text_3)] private TextView _retirementText3;
        [InjectView(Resource.Id.retirement_text_4)] private TextView _retirementText4;
        [InjectView(Resource.Id.retirement_text_5)] private TextView _retirementText5;

        protected override bool HasActionBarBackButton => false;

        protected override string LabelTitle => AppResources.RetirementHeaderTitle;

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        private RetirementViewModel _viewModel;
        public RetirementViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<RetirementViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        public override void OnBackPressed()
        {
            // Do not allow back call
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.RetirementView);

            _dismissButton.Text = AppResources.RetirementDismiss;
            // With CanContinue false the button is Gone, which also removes the space it would
            // take in the layout.
            _dismissButton.Visibility = _viewModel.CanContinue ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;

            _retirementTitle.Text = AppResources.RetirementTitle;
            _retirementText1.Text = AppResources.RetirementText1;
            _retirementText2.Text = AppResources.RetirementText2;
            _retirementText3.Text = AppResources.RetirementText3;
            _retirementText4.Text = AppResources.RetirementText4;
            // Unlike the other paragraphs, this text is the URL from the view model rather than a
            // resource string.
            _retirementText5.Text = ViewModel.RetirementUrl;

            SetBindings();
        }

        protected override void OnResume()
        {
            // Looks up the platform's own action_bar id by name, because that id is not in the
            // app's Resource class. The title TextView is taken to be the toolbar's first child
            // and is set to 22 sp.
            var containerId = Resources.GetIdentifier("action_bar", "id", "android");
            var toolbar = FindViewById<Toolbar>(containerId);
            ((TextView)toolbar.GetChildAt(0)).TextSize = 22f;

            // This check runs on every resume, not only the first, so both services are stopped
            // again each time the screen returns while HasRetired is true.
            if (ViewModel.HasRetired)
            {
                OnBootBroadcastReceiver.KillDomainService(Context);
                OnBootBroadcastReceiver.KillBTManagerService(Context);
            }
            base.OnResume();
        }

        private void SetBindings()
        {
            Bindings.BindCommand(ViewModel.DismissCommand, _dismissButton);
        }
    }
}
