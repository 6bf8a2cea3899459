/*
 * Shows a dialog with an error message and one button that starts scheduling a new three-day test.
 * OnCreate sets the button text once. The title is refreshed from the view model's ErrorMessage
 * every time the activity resumes. The exported click handler runs the view model's schedule
 * command with a null parameter.
 */
using System.ComponentModel;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Android.Util;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Localization.App;
using AndroidApp = Android.App;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests
{
    [AndroidApp.Activity(Theme = "@android:style/Theme.Holo.Light.Dialog", Exported = false)]
    public class ThreeDayExtendDeclineActivity : ActivityBase
    {
        protected override string LabelTitle => AppResources.ShortAppName;

        protected override bool HasActionBarBackButton => false;

        public ThreeDayExtendDeclineViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<ThreeDayExtendDeclineViewModel>());

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ExtendThreeDayDeclineDialog);
            // The button text is fixed, so it is set once. Its text comes from ErrorResources and
            // not AppResources.
            _scheduleNewThreeDay.Text = ErrorResources.ErrorNewThreeDay;
        }
        /// <summary>
        /// The title is set in OnResume and not OnCreate, so a message changed while the dialog was
        /// hidden is shown again when it comes back to the front.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            _dialogTitle.Text = ViewModel.ErrorMessage;
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        [Export("onScheduleNewThreeDay")]
        public virtual void OnScheduleNewThreeDay(View v)
        {
            // Export names this method "onScheduleNewThreeDay" for the layout's onClick attribute.
            // The method has to stay public and take a View.
            ViewModel.ScheduleThreeDayCommand.Execute(null);
        }

        [InjectView(Resource.Id.rl_threedayExtendDialogTitle)]
        private TextView _dialogTitle;

        [InjectView(Resource.Id.btn_threedayScheduleNewThreeDay)]
        private Button _scheduleNewThreeDay;

        private ThreeDayExtendDeclineViewModel _viewModel;
    }
}
