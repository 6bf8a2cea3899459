/*
 * Shows one logbook reading from the trend graph as a dialog-themed activity: its timestamp, and
 * either its glucose value with a unit or a Hi/Lo flag. The selected entry's id is saved to the
 * instance state and handed back to BgTrendPointViewModel.SetData when the activity is recreated,
 * and the text is redrawn on every resume. A touch reported as outside the window, or the exported
 * dismissDialog handler, closes it.
 */
namespace Telvimex.AccuChekConnect.Android.Presentation.Reports
{
    using Telvimex.AccuChekConnect.Core.DomainModel;
    using Telvimex.AccuChekConnect.Core.Presentation.Converters;

    using Telvimex.AccuChekConnect.Presentation.LogBook;
    using Telvimex.AccuChekConnect.Presentation.Menu;
    using Telvimex.AccuChekConnect.Presentation.Reports;
    using System.ComponentModel;
    using global::Android.App;
    using global::Android.OS;
    using global::Android.Views;
    using global::Android.Widget;
    using Java.Interop;
    using Color = global::Android.Graphics.Color;

    [Activity(Theme = "@android:style/Theme.Holo.Light.Dialog", Exported = false)]
    public class BgTrendPointDialogActivity : ActivityBase
    {
        /// <summary>
        /// Bundle key under which the entry id survives recreation of the activity.
        /// </summary>
        private const string LogBookEntryIdKey = "LogBookEntryIdKey";
        private BgTrendPointViewModel _viewModel;

        public BgTrendPointViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<BgTrendPointViewModel>()); }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.reports_bg_trend_point_dialog);

            // On a fresh start the bundle is null and the view model is left as created; only a
            // recreated activity restores its entry here.
            if (bundle != null && bundle.ContainsKey(LogBookEntryIdKey))
            {
                ViewModel.SetData(bundle.GetInt(LogBookEntryIdKey));
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Nothing is saved when no entry is set, so the restore branch in OnCreate is skipped
            // the next time.
            if (ViewModel.LogBookEntry != null)
            {
                outState.PutInt(LogBookEntryIdKey, ViewModel.LogBookEntry.Data.Id);
            }
        }

        /// <summary>
        /// Leaves the views untouched when the view model has no entry.
        /// </summary>
        private void UpdateView()
        {
            if (ViewModel.LogBookEntry != null)
            {
                var logBookEntry = ViewModel.LogBookEntry.Data;

                var timestampView = FindViewById<TextView>(Resource.Id.bgTrendDialogTimestampText);
                // The timestamp text is only set when the entry has a timestamp; otherwise the
                // layout's text stays.
                if (logBookEntry.Timestamp != null)
                {
                    timestampView.Text = LogBookEntryDisplayHelper.GetPopUpLongTimeDisplay(logBookEntry);
                }

                // Meter readings flagged HI or LO show the flag word instead of a number, for
                // example "label: Hi " with an empty unit; HI wins if both flags are set. Entries
                // not from a meter skip this check.
                var popView = (TextView)FindViewById(Resource.Id.bgTrendPointPopup);

                // to check if it is already a Hi or Lo
                if (logBookEntry.FromMeter && (logBookEntry.MeterReading.MeterFlagHI || logBookEntry.MeterReading.MeterFlagLO))
                {
                    // Hi, Lo values indicator
                    var stringIndicator = logBookEntry.MeterReading.MeterFlagHI ? Localization.App.AppResources.Hi : Localization.App.AppResources.Lo;

                    popView.Text = string.Format("{0}: {1} {2}", Localization.App.AppResources.BgTrendPointBgvalue, stringIndicator, string.Empty);

                    // Returning here skips the numeric value and unit formatting below.
                    return;
                }

                // The unit text comes from the entry's GetBgUnit, converted by
                // BloodGlucoseUnitToStringConverter.
                var bgUnit = BloodGlucoseUnitToStringConverter.Convert(ViewModel.LogBookEntry.Data.GetBgUnit());

                var bgValue = logBookEntry.BgValue.DisplayValue();

                popView.Text = string.Format("{0}: {1} {2}", Localization.App.AppResources.BgTrendPointBgvalue, bgValue, bgUnit);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Redrawn on each resume, so a restored or newly set entry is shown.
            UpdateView();
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        protected override bool HasActionBarBackButton
        {
            get { return false; }
        }

        protected override string LabelTitle { get { return null; } }

        public override bool OnTouchEvent(MotionEvent @event)
        {
            // Touches reported as Outside close the dialog and are marked handled.
            if (MotionEventActions.Outside == @event.Action)
            {
                Finish();               
                return true;
            }
         
            return base.OnTouchEvent(@event);
        }

        /// <summary>
        /// Export publishes this method to Java as dismissDialog, the form Android needs to find an
        /// onClick handler named in a layout.
        /// </summary>
        [Export("dismissDialog")]
        public virtual void DismissDialog(View v)
        {
            Finish();
        }
    }
}
