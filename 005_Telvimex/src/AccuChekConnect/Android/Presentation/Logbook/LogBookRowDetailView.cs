/*
 * Shows one logbook entry as a detail row: a blood glucose dot and value, the meal event, time and
 * date, and left and right value slots that LogbookEntryWidget subclasses fill by looking up views
 * in this container. The Context-only constructor inflates logbook_entry_detail_view, binds the
 * child views and puts a double hyphen placeholder in each text. Initialize must supply the
 * LogBookEntryViewModel before any render, click or long-click handler runs, because they all read
 * _viewModel. The Set and Remove methods show or collapse the meal event, time and date texts one
 * at a time.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using Android.Graphics.Drawables;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Android.Presentation.Logbook
{
    public class LogBookRowDetailView: FrameLayout
    {
        /// <summary>
        /// Used to resolve colors and drawables from the app resources.
        /// </summary>
        private readonly Context _context;
        /// <summary>
        /// Null until Initialize is called.
        /// </summary>
        private LogBookEntryViewModel _viewModel;

        private readonly ImageView bgDot;
        private readonly TextView bgText;

        private readonly TextView mealEvent;
        private readonly TextView mealTime;
        private readonly TextView mealDate;

        /// <summary>
        /// Keeps only the context; no layout is inflated here.
        /// </summary>
        public LogBookRowDetailView(Context context, IAttributeSet attr) : base(context, attr)
        {
            _context = context;
        }

        public LogBookRowDetailView(Context context) : base(context)
        {
            _context = context;
            // Layout inflation
            Logger.Log<LogBookRowDetailView>("Inflating logbook row detail");
            Inflate(context, Resource.Layout.logbook_entry_detail_view, this);
            bgDot = FindViewById<ImageView>(Resource.Id.mealTime_bg_dot);
            bgText = FindViewById<TextView>(Resource.Id.mealTime_bg_Text);

            mealEvent = FindViewById<TextView>(Resource.Id.overview_mealevent_tv);
            mealTime = FindViewById<TextView>(Resource.Id.overview_time_tv);
            mealDate = FindViewById<TextView>(Resource.Id.overview_date_tv);

            // These placeholders stay until a Set method or a widget render replaces them.
            mealEvent.Text = AppResources.DoubleHyphen;
            mealTime.Text = AppResources.DoubleHyphen;
            mealDate.Text = AppResources.DoubleHyphen;
            // The value and status texts of both widget slots also start with the placeholder.
            FindViewById<TextView>(Resource.Id.detailsRowOverview_left_value_status_text).Text = AppResources.DoubleHyphen;
            FindViewById<TextView>(Resource.Id.detailsRowOverview_left_value_text).Text = AppResources.DoubleHyphen;
            FindViewById<TextView>(Resource.Id.detailsRowOverview_right_value_status_text).Text = AppResources.DoubleHyphen;
            FindViewById<TextView>(Resource.Id.detailsRowOverview_right_value_text).Text = AppResources.DoubleHyphen;
        }

        public void Initialize(LogBookEntryViewModel entry)
        {
            _viewModel = entry;
        }

        /// <summary>
        /// Forwards the tap to the view model's popup command with no parameter.
        /// </summary>
        public void LogbookRowDetailClick(View v)
        {   
            _viewModel.ShowPopUpCommand.Execute(null);
        }

        /// <summary>
        /// Deletes only when the access rights allow it for this entry's data, and returns true
        /// either way, so the long press counts as handled even if nothing was deleted.
        /// </summary>
        public bool LogBookRowDetailLongClick(View v)
        {
            if (_viewModel.AccessRights.CanDelete(_viewModel.Data))
            {
                _viewModel.TryDeleteEntry();
            }
            return true;
        }

        /// <summary>
        /// Both render entry points share RenderBgView.
        /// </summary>
        public void RenderBgValue()
        {
            RenderBgView();

        }

        public void RenderTestBgValue()
        {
            RenderBgView();
        }

        private void RenderBgView()
        {

            // Invisible hides the dot but keeps its space in the layout, and the empty-field text
            // is drawn in white.
            if (!_viewModel.Data.BgValue.HasBgValue)
            {
                bgDot.Visibility = ViewStates.Invisible;
                bgText.SetTextColor(ResourcesHelper.GetColor(Resource.Color.white, _context.Resources));
                bgText.Text = AppResources.EmptyField;
            }
            else
            {
                // The dot image and the font color both follow the view model's BgRange.
                BgRangeDisplayHelper.SetSmallBgImage(bgDot, _viewModel.BgRange);
                String bgValueConvert = _viewModel.Data.BgValue.DisplayValue();
        
                int fontColorResource = BgRangeDisplayHelper.TranslateBgRangeToColor(_viewModel.BgRange);

                // In-range and out-of-range values go through different formatting helpers, each
                // given the display value, the unit string and the range color.
                if (_viewModel.BgRange == BgRange.InRange)
                {
                    bgText.TextFormatted = FormattingHelper.GetFormattedBgInRangeString(bgValueConvert,
                        BloodGlucoseUnitToStringConverter.Convert(_viewModel.Data.GetBgUnit()),
                        fontColorResource, Context);
                }
                else
                {
                    bgText.TextFormatted = FormattingHelper.GetFormattedBgNotInRangeString(bgValueConvert,
                        BloodGlucoseUnitToStringConverter.Convert(_viewModel.Data.GetBgUnit()),
                        fontColorResource, Context);
                }
            }
        }

        /// <summary>
        /// A HI or LO meter flag replaces the value text and hides the dot.
        /// </summary>
        public void RenderHiLoMeterReading(bool meterFlagHI, bool meterFlagLO)
        {
            bgDot.Visibility = ViewStates.Invisible;
            bgText.TextFormatted = FormattingHelper.GetFormattedHILOString(meterFlagHI, meterFlagLO, Context);            
        }

        /// <summary>
        /// With no iconRes the end drawable is set to null, which clears any icon left from an
        /// earlier call.
        /// </summary>
        public void SetMealEvent(string text, int? iconRes = null)
        {
            Drawable icon = null;
            if (iconRes.HasValue)
            {
                icon = ResourcesHelper.GetDrawable(iconRes.Value, _context.Resources);
            }
            mealEvent.Visibility = ViewStates.Visible;
            mealEvent.Text = text;
            mealEvent.SetCompoundDrawablesWithIntrinsicBounds(null, null, icon, null);
        }

        /// <summary>
        /// Uses the same icon handling as SetMealEvent and makes the time visible again after
        /// RemoveTimeStamp.
        /// </summary>
        public virtual void SetTimeStamp(string time, int? iconRes = null)
        {
            Drawable icon = null;
            if (iconRes.HasValue)
            {
                icon = ResourcesHelper.GetDrawable(iconRes.Value, _context.Resources);
            }
            mealTime.Visibility = ViewStates.Visible;
            mealTime.SetCompoundDrawablesWithIntrinsicBounds(null, null, icon, null);
            mealTime.Text = time;

        }

        public virtual void SetDate(string date)
        {
            mealDate.Text = date;
            mealDate.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Gone removes the view from the layout, unlike the Invisible used for the dot.
        /// </summary>
        public virtual void RemoveTimeStamp()
        {
            mealTime.Visibility = ViewStates.Gone;
        }

        public virtual void RemoveDate()
        {
            mealDate.Visibility = ViewStates.Gone;
        }
    }
}
