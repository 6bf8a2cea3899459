/*
 * Asks the user with a yes/no dialog whether to extend the current three-day test. OnCreate loads
 * the layout and sets the localized title and button texts. The two exported click handlers call
 * the confirm or decline command on the view model, each with a null parameter. What each answer
 * leads to is handled by the view model.
 */
using System.ComponentModel;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Localization.App;
using AndroidApp = Android.App;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests
{
    /// <summary>
    /// SingleInstance runs this dialog alone in its own task with at most one instance. A repeated
    /// start brings the existing dialog forward instead of stacking a second one.
    /// </summary>
    [AndroidApp.Activity(LaunchMode = LaunchMode.SingleInstance, Theme = "@android:style/Theme.Holo.Light.Dialog", Exported = false)]
    public class ThreeDayExtendActivity : ActivityBase
    {
        protected override string LabelTitle => AppResources.ShortAppName;

        /// <summary>
        /// The back arrow is hidden so the user has to answer Yes or No.
        /// </summary>
        protected override bool HasActionBarBackButton => false;

        public ThreeDayExtendViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<ThreeDayExtendViewModel>());

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ExtendThreeDayDialogLayout);
            _dialogTitle.Text = AppResources.ExtendThreeday;
            _confirmButton.Text = AppResources.Yes;
            _declineButton.Text = AppResources.No;
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        /// <summary>
        /// Export gives the method the Java name "onExtendClicked" so the layout's onClick
        /// attribute can find it by that name. Renaming either side breaks the Yes button.
        /// </summary>
        [Export("onExtendClicked")]
        public virtual void OnExtendClicked(View v)
        {
            ViewModel.ConfirmExtendThreeDayCommand.Execute(null);
        }

        [Export("onDontExtendClicked")]
        public virtual void OnDontExtendClicked(View v)
        {
            // The No button's handler. Declining goes through its own command, not through a flag
            // on the confirm command.
            ViewModel.DeclineExtendThreeDayCommand.Execute(null);
        }

        [InjectView(Resource.Id.rl_threedayExtendDialogTitle)]
        private TextView _dialogTitle;

        [InjectView(Resource.Id.btn_threedayExtendDialogYes)]
        private Button _confirmButton;

        [InjectView(Resource.Id.btn_threedayExtendDialogNo)]
        private Button _declineButton;

        private ThreeDayExtendViewModel _viewModel;
    }
}
