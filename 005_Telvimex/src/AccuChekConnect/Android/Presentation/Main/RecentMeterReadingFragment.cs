/*
 * Shows a compact reading for the latest entry: a range-colored dot with the BG value or HI/LO
 * text, the unit, and how many minutes ago it was taken. Two independent bindings drive it. Entry
 * updates the dot, value and unit, while NumberOfMinutesAgo updates only the minutes label.
 * Tapping the root view runs the view model's edit command. Unlike LatestEntryFragment nothing is
 * reset between updates, so a null entry leaves the previous content in place.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Extensions;
using Telvimex.AccuChekConnect.Presentation.Main;
using Splat;
using static Telvimex.AccuChekConnect.Android.Resource.Layout;
using static Telvimex.AccuChekConnect.Android.Resource.Drawable;
using static Telvimex.AccuChekConnect.Android.Resource.Id;

namespace Telvimex.AccuChekConnect.Android.Presentation.Main
{
    /// <summary>
    /// Fragment to display a recent meter reading's value and number of minutes ago it was taken.
    /// </summary>
    public class RecentMeterReadingFragment : BindableFragment
    {
        /// <summary>
        /// Supplies Entry, NumberOfMinutesAgo, the HI/LO flag, CalculateBgRange and the edit
        /// command.
        /// </summary>
        private readonly RecentLogBookEntryViewModel _viewModel;
        /// <summary>
        /// Injected fields are null until InjectViews runs in OnViewCreated.
        /// </summary>
        [InjectView(circle_bgValue)]
        private View _bgDot;
        [InjectView(textView_bgValue)]
        private TextView _bgValue;
        [InjectView(textView_bgUnit)]
        private TextView _bgUnit;
        [InjectView(textView_minutesAgo)]
        private TextView _minutesAgo;

        public RecentMeterReadingFragment(RecentLogBookEntryViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        #region Lifecycle

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the view itself.
            return inflater.Inflate(fragment_home_meter_reading, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            this.InjectViews();

            // Bindings
            Bindings.Clear();

            // Bindings.Clear above drops bindings from an earlier view before these are added.
            Bindings.OneWayBind(
                _viewModel,
                vm => vm.Entry,
                UpdateEntryData);
            // A separate binding lets the minutes label refresh without redrawing the reading.
            Bindings.OneWayBind(
                _viewModel,
                vm => vm.NumberOfMinutesAgo,
                UpdateMinutesAgoLabel);

            // Event wiring
            View.Click += Section_Click;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Unwire events
            View.Click -= Section_Click;
        }

        #endregion

        #region Event wireups

        private void Section_Click(object sender, EventArgs e)
        {
            _viewModel.EditEntryCommand.Execute(null);
        }

        /// <summary>
        /// The localized format string receives the minute count as its only argument.
        /// </summary>
        private void UpdateMinutesAgoLabel(int numberOfMinutes)
        {
            // Minutes ago
            _minutesAgo.Text = string.Format(AppResources.LatestEntryMinutesAgoFormat, numberOfMinutes);
        }

        /// <summary>
        /// The unit is written after either branch, so it is shown for HI/LO readings as well as
        /// numeric ones.
        /// </summary>
        private void UpdateEntryData(LogBookEntry entry)
        {
            if (entry == null)
            {
                return;
            }

            if (_viewModel.IsHiOrLoMeterReading)
            {
                DisplayHiLoFlag(entry);
            }
            else
            {
                DisplayBgValue(entry);
            }

            _bgUnit.Text = BloodGlucoseUnitToStringConverter.Convert(entry.BgValue.GetBgDisplayUnit());
        }

        /// <summary>
        /// HI versus LO is read from the entry's MeterFlagHI, while the choice to show a flag at
        /// all comes from the view model.
        /// </summary>
        private void DisplayHiLoFlag(LogBookEntry entry)
        {
            _bgDot.Background = ResourcesHelper.GetDrawable(bg_round_hi_low, Resources);
            if (entry.MeterReading.MeterFlagHI)
            {
                // HI
                _bgValue.SetTextColor(AppColors.TargetBarBlue.ToNative());
                _bgValue.Text = AppResources.Hi;
            }
            else
            {
                // LO 
                _bgValue.SetTextColor(AppColors.TargetBarRed.ToNative());
                _bgValue.Text = AppResources.Lo;
            }
        }

        /// <summary>
        /// The range only picks the dot drawable; the value text keeps the main text color.
        /// </summary>
        private void DisplayBgValue(LogBookEntry entry)
        {
            var range = _viewModel.CalculateBgRange();
            _bgDot.Background = ResourcesHelper.GetDrawable(GetDotShape(range), Resources);
            _bgValue.Text = BgToStringConverter.ConvertToDisplay(entry.BgValue.DomainValue, entry.BgValue.GetBgDisplayUnit());
            _bgValue.SetTextColor(AppColors.HomeScreenMainTextColor.ToNative());
        }

        /// <summary>
        /// Same mapping as in LatestEntryFragment, except that normal readings use the home-screen
        /// dot.
        /// </summary>
        private int GetDotShape(BgRange range)
        {
            switch (range)
            {
                case BgRange.Low:
                    return bg_round_low;
                case BgRange.High:
                    return bg_round_hi;
                case BgRange.Hypo:
                    return bg_round_extreme;
                default:
                    return bg_round_normal_home;
            }
        }

        #endregion
    }
}
