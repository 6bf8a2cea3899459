/*
 * Shows a two-choice dialog where the user can either cancel the active paired test or defer the
 * three-day test. OnCreate loads the layout and sets localized texts for the title and both
 * buttons. The two exported click handlers pass each choice straight to a view model command
 * without a parameter. All decisions and navigation happen in the view model.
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
    /// Styled as a Holo light dialog and not exported, so only this app can start it. With no
    /// LaunchMode set, each start creates a new instance.
    /// </summary>
    [AndroidApp.Activity(Theme = "@android:style/Theme.Holo.Light.Dialog", Exported = false)]
    public class ThreeDayDeferActivity : ActivityBase
    {
        protected override string LabelTitle => AppResources.ShortAppName;

        /// <summary>
        /// No back arrow is shown: the dialog expects the user to choose one of its two buttons.
        /// </summary>
        protected override bool HasActionBarBackButton => false;

        public ThreeDayDeferViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<ThreeDayDeferViewModel>());

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.DeferThreeDayDialogLayout);
            _dialogTitle.Text = AppResources.CancelTipOrDeferThreeday;
            _cancelTipButton.Text = AppResources.CancelTip;
            _deferThreedayButton.Text = AppResources.DeferThreeday;
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        /// <summary>
        /// Export makes this method visible to Java under the name "onDeferThreeDayClicked", which
        /// a layout onClick attribute uses to call it. The name and the public (View) signature
        /// must stay as they are.
        /// </summary>
        [Export("onDeferThreeDayClicked")]
        public virtual void OnDeferThreeDayClicked(View v)
        {
            ViewModel.DeferThreeDayCommand.Execute(null);
        }

        [Export("onCancelTipClicked")]
        public virtual void OnCancelTipClicked(View v)
        {
            // The command is run with a null parameter, so the view model has to get the test to
            // cancel from its own state.
            ViewModel.CancelActiveTipCommand.Execute(null);
        }

        [InjectView(Resource.Id.rl_threedayExtendDialogTitle)]
        private TextView _dialogTitle;

        [InjectView(Resource.Id.btn_threedayCancelTip)]
        private Button _cancelTipButton;

        [InjectView(Resource.Id.btn_threedayDeferThreedayDialog)]
        private Button _deferThreedayButton;

        private ThreeDayDeferViewModel _viewModel;
    }
}
