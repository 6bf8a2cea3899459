/*
 * Shows an entry's insulin in one of two ways. Render shows the dose with its unit and the insulin
 * name. RenderAdvisor shows advisor output that compares the actual dose with the recommended one.
 * The advisor path also writes directly into views of the container row: it shows the insulin
 * container, switches between the recommended and actual containers, and can fill a details line
 * with the blood glucose correction text. Entries without a dose get the empty widget with the
 * insulin icon.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.ObleVo.Localization.App;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;

namespace Telvimex.ObleVo.Android.Presentation.Logbook.CustomControls
{
    public class InsulinWidgetControl : LogbookEntryWidget
    {
        readonly Drawable _iconDrawable;

        public InsulinWidgetControl(Context context, bool firstField, LogBookRowDetailView container)
            : base(context, firstField, container)
        {
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.logbook_selector_insulin, res);
        }

        public InsulinWidgetControl(Context context, TableRow row) : base(context, row)
        {
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.logbook_selector_insulin, res);
        }

        private void RenderInsulin(LogBookEntryViewModel entry)
        {
            // The helper formats the dose with 0 to 2 decimal places. Render only calls this
            // method when Dose has a value.
            var text = LogBookEntryDisplayHelper.VariableDecimalPlaceString(entry.Data.Insulin.Dose.Value, 0, 2);
            var insulinName = LogBookEntryDisplayHelper.GetInsulinName(entry.Data);
            SpannableString text2 = null;
            
            // If the helper returns null, text2 stays null and null is passed on to
            // UpdateControls.
            if (text != null)
            {
                text2 = AppendAndScaleDownUnitStringAndPostfix(text, AppResources.EntryInsulinUnits, insulinName);
            }
            UpdateControls(text2, _iconDrawable);
        }

        public override void Render(LogBookEntryViewModel entry)
        {
            if (entry.Data.Insulin.Dose.HasValue)
            {
                RenderInsulin(entry);
            }
            else
            {
                RenderEmptyWidget(_iconDrawable);
            }
        }

        /// <summary>
        /// Advisor display, used in place of Render. includeAdditionalDetails decides whether the
        /// correction line is shown.
        /// </summary>
        public void RenderAdvisor(LogBookEntryViewModel entry, bool includeAdditionalDetails)
        {
            var rec = GetAdvisorString(entry.Data, includeAdditionalDetails);
            UpdateControls(rec, _iconDrawable);
        }

        /// <summary>
        /// Reads RecommendationAction without a null check, so the entry passed in must have one.
        /// </summary>
        string GetAdvisorString(LogBookEntry logBookEntry, bool includeAdditionalDetails)
        {
            string text = null;
            mContainer.FindViewById(Resource.Id.insulinContainer).Visibility = ViewStates.Visible;

            string insulinActualDoseText = LogBookEntryDisplayHelper.GetInsulinActualDoseText(logBookEntry);
            string insulinName = LogBookEntryDisplayHelper.GetInsulinName(logBookEntry);

            // If the recommendation was not followed, the widget text holds the actual dose and
            // the name, the recommended-dose view shows the recommendation, and the actual
            // container is made invisible. If it was followed, that same view shows the actual
            // dose, and only the name goes into the widget text.
            if (!logBookEntry.RecommendationAction.FollowedInjectRecommendation)
            {
                text = string.Format("{0} {1}", insulinActualDoseText, insulinName);

                ((TextView)mContainer.FindViewById(Resource.Id.recommendedInsulinTextView)).Text = LogBookEntryDisplayHelper.GetRecommendedInsulinDoseText(logBookEntry);
                mContainer.FindViewById(Resource.Id.recommendedInsulinContainer).Visibility = ViewStates.Visible;
                mContainer.FindViewById(Resource.Id.actualInsulinContainer).Visibility = ViewStates.Invisible;
            }
            else
            {
                mContainer.FindViewById<TextView>(Resource.Id.recommendedInsulinTextView).Text = insulinActualDoseText;
                mContainer.FindViewById(Resource.Id.recommendedInsulinContainer).Visibility = ViewStates.Invisible;
                mContainer.FindViewById(Resource.Id.actualInsulinContainer).Visibility = ViewStates.Visible;
                text = insulinName;
            }

            if (includeAdditionalDetails)
            {
                var insulinBgCorrTextView = mContainer.FindViewById<TextView>(Resource.Id.insulinAdditionalDetailsInfo);
                insulinBgCorrTextView.Visibility = ViewStates.Visible;
                insulinBgCorrTextView.Text = LogBookEntryDisplayHelper.GetInsulinBgCorrectionText(logBookEntry);
                // The details line takes the widget's own text size, in density-independent
                // pixels.
                insulinBgCorrTextView.SetTextSize(global::Android.Util.ComplexUnitType.Dip, this.textSizeInDip);
            }
            

            return text;
        }
    }
}
