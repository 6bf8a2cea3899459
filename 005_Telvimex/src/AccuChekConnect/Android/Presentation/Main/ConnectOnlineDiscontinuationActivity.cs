/*
 * Shows a discontinuation notice with a title and a single dismiss button, whose tap runs the view
 * model's DismissCommand. The texts come from localized AppResources once the layout is set. The
 * view model is created on first access and reused for the activity's life.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Presentation.Main.Retirement;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Android.Presentation.Main
{
    [Activity]
    public class ConnectOnlineDiscontinuationActivity : ActivityBase
    {
        [InjectView(Resource.Id.dismiss_button)] private Button _dismissButton;
        [InjectView(Resource.Id.discontinuation_title)] private TextView _discontinuationTitle;

        protected override bool HasActionBarBackButton => true;

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        private ConnectOnlineDiscontinuationViewModel _viewModel;
        /// <summary>
        /// Created on first read through CreateViewModel and then cached, so GetViewModel and
        /// SetBindings share one instance.
        /// </summary>
        public ConnectOnlineDiscontinuationViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<ConnectOnlineDiscontinuationViewModel>());

        protected override string LabelTitle => AppResources.ShortAppName;

        protected override System.ComponentModel.INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ConnectOnlineDiscontinuationView);
            // Injected views can only be used after SetContentView, so the texts are assigned
            // after it.
            _discontinuationTitle.Text = AppResources.ConnectOnlineDiscontinuationDialog;
            _dismissButton.Text = AppResources.RetirementDismiss;
            SetBindings();
        }

        private void SetBindings()
        {
            Bindings.BindCommand(ViewModel.DismissCommand, _dismissButton);
        }
    }
}
