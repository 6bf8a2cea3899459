/*
 * Presents the licence agreement screen: a title, the agreement text loaded into a WebView from a
 * local asset, and Accept and Decline buttons bound to the view model's commands. The action bar
 * has no back button, so the screen offers only the two buttons as ways to leave.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Android.Presentation.Main
{
    [Activity]
    public class EulaActivity : ActivityBase
    {
        [InjectView(Resource.Id.eula_title_label)] private TextView _eulaTitleText;
        [InjectView(Resource.Id.eula_content_webview)] private WebView _eulaWebView;
        [InjectView(Resource.Id.decline_eula_button)] private Button _declineButton;
        [InjectView(Resource.Id.accept_eula_button)] private Button _acceptButton;

        private EulaViewModel _viewModel;
        /// <summary>
        /// Created once on first read and cached, so the bindings and GetViewModel both use this
        /// same instance.
        /// </summary>
        public EulaViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<EulaViewModel>());
        protected override bool HasActionBarBackButton => false;

        protected override string LabelTitle => AppResources.ShortAppName;

        protected override System.ComponentModel.INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.EulaView);

            _eulaTitleText.Text = AppResources.EulaTitle;
            _eulaWebView.LoadUrl("file:///android_asset/webviews/" + Context.GetString(Resource.String.EulaFileName));

            _declineButton.Text = AppResources.Decline;
            _acceptButton.Text = AppResources.Accept;

            SetBindings();
        }

        private void SetBindings()
        {
            Bindings.BindCommand(ViewModel.AcceptCommand, _acceptButton);
            Bindings.BindCommand(ViewModel.DeclineCommand, _declineButton);
        }

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();
    }
}
