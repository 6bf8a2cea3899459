/*
 * Shows a small dialog for a selected health event on the trend graph, with a message and a
 * logbook button backed by BgTrendPointViewModel. The button's click listener is attached in
 * OnResume and runs ShowLogbookCommand. A touch outside the dialog or the exported dismissDialog
 * handler finishes the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Telvimex.ObleVo.Android.JavaHelpers.Listeners;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Reports;
using Telvimex.ObleVo.Localization.App;
using System.ComponentModel;

namespace Telvimex.ObleVo.Android.Presentation.Reports
{
    [Activity(Theme = "@android:style/Theme.Holo.Light.Dialog", ConfigurationChanges = (ConfigChanges.ScreenSize | ConfigChanges.Orientation), Exported=false)]
    public class BgTrendEventDialogActivity : ActivityBase
    {
        private BgTrendPointViewModel _viewModel;
        public BgTrendPointViewModel ViewModel
        {
            get
            {
                // Created lazily on first access, so every caller in this activity shares one
                // instance.
                return _viewModel ?? (_viewModel = CreateViewModel<BgTrendPointViewModel>());
            }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.BgTrendEventDialog);

            FindViewById<TextView>(Resource.Id.bg_event_message).Text = AppResources.BgTrendHealthEventMessage;

            var button = FindViewById<Button>(Resource.Id.button_logbook);
            // Only the label is set here; the click listener is attached in OnResume through
            // SetupButton.
            button.Text = AppResources.BgTrendLogbookButton;            
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The listener is set again on every resume, replacing any earlier one, so
            // ViewInLogbookClick stays wired after the activity returns to the front.
            SetupButton();
        }

        private void SetupButton()
        {
            var button = FindViewById<Button>(Resource.Id.button_logbook);
            button.SetOnClickListener(ClickListener.New(ViewInLogbookClick));
        }

        public void ViewInLogbookClick(View v)
        {
            ViewModel.ShowLogbookCommand.Execute(null);
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        protected override bool HasActionBarBackButton
        {
            get { return false; }
        }

        protected override string LabelTitle
        {
            get { return null; }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // If we're called from a touch outside the bounds of the dialog.
            if (e.Action == MotionEventActions.Outside)
            {
                // Returning true consumes the outside touch, so the base handler never sees it.
                Finish();
                return true;
            }

            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// Closes the dialog.
        /// </summary>
        [Export("dismissDialog")]
        public virtual void DismissDialog(View v)
        {
            // Export makes this reachable from Java under the name dismissDialog; the clicked view
            // is passed in and ignored.
            Finish();
        }
    }
}
