/*
 * Shows a dialog with two date pickers for a custom trend range, seeded and bounded from
 * BgTrendCustomDateRangeViewModel. Tapping the set button turns both picker dates into
 * DateTimeWrapper values and asks the view model to validate and save them. Only a successful save
 * runs AcceptCommand and lets the next Finish close the activity. Any Finish before that runs
 * CancelCommand instead of closing.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Telvimex.ObleVo.Android.JavaHelpers.Listeners;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Reports;
using Telvimex.AccuChekConnect.Core;
using System.ComponentModel;
using Android.Widget;
using Telvimex.ObleVo.Localization.App;
using Android.Views;

namespace Telvimex.ObleVo.Android.Presentation.Reports
{
    [Activity(Theme = "@android:style/Theme.Holo.Light.Dialog", ConfigurationChanges = (ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden), Exported=false)]
    public class BgTrendCustomDateRangeActivity : ActivityBase
    {
        /// <summary>
        /// Created lazily by the ViewModel property on first use, so OnCreate, the click handler
        /// and GetViewModel share one instance.
        /// </summary>
        private BgTrendCustomDateRangeViewModel _viewModel;
        /// <summary>
        /// Gate for Finish: while false, the next Finish runs CancelCommand and sets it; once true,
        /// Finish closes the activity.
        /// </summary>
        private bool _shouldFinish;

        public BgTrendCustomDateRangeViewModel ViewModel
        {
            get
            {
                return _viewModel ?? (_viewModel = CreateViewModel<BgTrendCustomDateRangeViewModel>());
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
            SetContentView(Resource.Layout.BgTrendCustomDateRange);

            FindViewById<TextView>(Resource.Id.dtfrom_text).Text = AppResources.BgTrendCustomDateEnterStart;
            FindViewById<TextView>(Resource.Id.dtto_text).Text = AppResources.BgTrendCustomDateEnterEnd;

            var startDatePicker = FindViewById<DatePicker>(Resource.Id.dpcTrendsStartDate);
            // DatePicker months are zero-based while the view model's Month is one-based, hence
            // the -1; for example Month 3 selects picker index 2.
            startDatePicker.UpdateDate(ViewModel.CustomStartDate.Year, ViewModel.CustomStartDate.Month - 1, ViewModel.CustomStartDate.DayOfMonth);
            
            var endDatePicker = FindViewById<DatePicker>(Resource.Id.dpcTrendsEndDate);
            endDatePicker.UpdateDate(ViewModel.CustomEndDate.Year, ViewModel.CustomEndDate.Month - 1, ViewModel.CustomEndDate.DayOfMonth);
            
            // Set Min and Max dates on pickers
            startDatePicker.MinDate = endDatePicker.MinDate = ViewModel.MinimumDate.TimeInMillisSinceJan1970;
            // Both pickers share the same bounds, given in milliseconds since 1970, so either date
            // can only be picked between MinimumDate and MaximumDate.
            startDatePicker.MaxDate = endDatePicker.MaxDate = ViewModel.MaximumDate.TimeInMillisSinceJan1970;

            var doneButton = FindViewById<Button>(Resource.Id.dpcDone);
            doneButton.Text = AppResources.BgTrendCustomDateSet;
            doneButton.SetMinHeight(275);
            doneButton.SetMinLines(2);
            doneButton.Click += (_, __) =>
            {
                // Adds 1 back to the zero-based picker month so the wrapper gets the same
                // one-based month the pickers were seeded from.
                var dateTimeStart = new DateTimeWrapper().Mutate(startDatePicker.Year, startDatePicker.Month + 1, startDatePicker.DayOfMonth,
                    null, null, null, null);

                var dateTimeEnd = new DateTimeWrapper().Mutate(endDatePicker.Year, endDatePicker.Month + 1, endDatePicker.DayOfMonth,
                    null, null, null, null);

                // A failed validation leaves _shouldFinish false, so the dialog stays open and a
                // later Finish still takes the cancel route.
                _shouldFinish = ViewModel.ValidateAndSaveCustomDateRange(dateTimeStart, dateTimeEnd); 

                if (_shouldFinish)
                {
                    ViewModel.AcceptCommand.Execute(null);
                }
            };
        }

        public override void Finish()
        {
            // The first Finish while not accepted does not close the window: it sets the flag and
            // runs CancelCommand, so only a later call reaches base.Finish.
            if (!_shouldFinish)
            {
                _shouldFinish = true;
                ViewModel.CancelCommand.Execute(null);
            }
            else
            {
                base.Finish();
            }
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
    }
}
