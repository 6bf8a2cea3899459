/*
 * Renders one side of a logbook row's advisor area: the carb side when bFirstField is set,
 * otherwise the insulin side. If the entry has a recommendation action that was not cancelled and
 * its insulin is not a manual entry, the widget shows the recommended amount next to the actual
 * one, with a followed or not-followed marker. Otherwise it falls back to the plain carb amount or
 * insulin dose. Several helpers, including GetCarbDisplayString and GetInsulinDisplayString,
 * change the visibility and text of views in mContainer as a side effect, so the order of calls
 * matters. A later HideWidget can also undo an earlier render.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Content;
using Java.Lang;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Android.Util;

namespace Telvimex.AccuChekConnect.Android.Presentation.Logbook.CustomControls
{
    public class AdvisorRecommendationWidget : LogbookEntryWidget
    {
        /// <summary>
        /// The two icons are loaded once per widget and reused by the carb and insulin render
        /// paths.
        /// </summary>
        public AdvisorRecommendationWidget(Context context, bool firstField, LogBookRowDetailView container,
            IUserSettings userSettings)
            : base(context, firstField, container)
        {
            mCarbIcon = ResourcesHelper.GetDrawable(Resource.Drawable.mealwithcarsicon, res);
            mInsulinIcon = ResourcesHelper.GetDrawable(Resource.Drawable.icn_overview_insulin, res);
            _userSettings = userSettings;
        }

        /// <summary>
        /// Does the same icon and settings setup as the container constructor, but builds the
        /// widget from a table row.
        /// </summary>
        public AdvisorRecommendationWidget(Context context, TableRow row, IUserSettings userSettings)
            : base(context, row)
        {
            mCarbIcon = ResourcesHelper.GetDrawable(Resource.Drawable.mealwithcarsicon, res);
            mInsulinIcon = ResourcesHelper.GetDrawable(Resource.Drawable.icn_overview_insulin, res);
            _userSettings = userSettings;
        }

        public override void Render(LogBookEntryViewModel entry)
        {
            // The widget starts hidden, and each branch shows it only when it has something to
            // draw, so an entry that matches no branch leaves it hidden.
            HideWidget();
            RecommendationAction recAction = entry.Data.RecommendationAction;

            // The advisor path needs three things: a recommendation action, insulin that is not a
            // manual entry (a dose without a displayable recommendation), and a recommendation
            // that was not cancelled.
            if ((recAction != null) && !(IsManualInsulinEntry(entry.Data)) && 
                !recAction.WasRecommendationCanceled())
            {
                ShowWidget();
                RenderField(entry.Data);
            }
            else
            {
                // Fallback rule: the carb side renders only carb meals, and the insulin side
                // renders only when the dose has a value.
                if (bFirstField)
                {
                    if (entry.Data.Meal.IsCarb)
                    {
                        mContainer.FindViewById<RelativeLayout>(Resource.Id.advisorSections).Visibility = ViewStates.Visible;
                        RenderSimpleCarbs(entry.Data);
                        ShowWidget();
                    }
                }
                else
                {
                    if (HasInsulin(entry.Data))
                    {
                        mContainer.FindViewById<RelativeLayout>(Resource.Id.injectionAdvisorSections).Visibility = ViewStates.Visible;
                        RenderSimpleInsulin(entry.Data);
                        ShowWidget();
                    }
                }
            }
        }

        void RenderField(LogBookEntry entry)
        {
            // Worked out once up front because the fixed-meal and carb branches below do not
            // affect it.
            bool hasInsulinRecommendation = HasInsulinRecommendation(entry);
            // This branch does not check bFirstField. On the insulin side its output is then
            // overwritten by RenderInsulin, or hidden by the last branch when there is no insulin
            // recommendation.
            if (entry.Meal.IsFixedMeal)
            {
                RenderFixedMealDisplayString(entry);
            }
            else if (GetCarbDisplayString(entry) != null && bFirstField)
            {
                RenderCarbs(entry);
            }
            else if (GetCarbDisplayString(entry) == null && bFirstField)
            {
                HideWidget();
            }

            if (hasInsulinRecommendation && !bFirstField)
            {
                mContainer.FindViewById<RelativeLayout>(Resource.Id.injectionAdvisorSections).Visibility = ViewStates.Visible;
                RenderInsulin(entry);
            }
            else if (hasInsulinRecommendation == false && bFirstField == false)
            {
                HideWidget();
            }
        }

        /// <summary>
        /// A dose with a value but no displayable recommendation counts as manual, and Render then
        /// skips the advisor path for the entry.
        /// </summary>
        bool IsManualInsulinEntry(LogBookEntry logBookEntry)
        {
            return HasInsulin(logBookEntry) && !(logBookEntry.HasDisplayableRecommendation);
        }

        /// <summary>
        /// True only when there is a dose with a value, a displayable recommendation, and a RecType
        /// other than EAT. Because RecType is nullable, a null RecType also counts as an insulin
        /// recommendation.
        /// </summary>
        bool HasInsulinRecommendation(LogBookEntry logBookEntry)
        {
            if (HasInsulin(logBookEntry) &&
                logBookEntry.HasDisplayableRecommendation)
            {
                return logBookEntry.RecommendationAction.RecType !=
                       Core.DomainModel.Calc.RecommendationAction.RecommendationType.EAT;
            }
            return false;
        }

        bool HasInsulin(LogBookEntry logBookEntry)
        {
            // Anything other than InsulinDose.Empty counts as insulin only if its Dose has a
            // value.
            if (logBookEntry.Insulin != InsulinDose.Empty)
            {
                return logBookEntry.Insulin.Dose.HasValue;
            }
            return false;
        }

        void RenderCarbs(LogBookEntry logBookEntry)
        {
            UpdateControls(GetCarbDisplayString(logBookEntry), mCarbIcon);
        }

        void RenderInsulin(LogBookEntry logBookEntry)
        {
            UpdateControls(GetInsulinDisplayString(logBookEntry), mInsulinIcon);
        }

        /// <summary>
        /// Fills insulinName and the follow markers as a side effect and returns the main text.
        /// Example: with actual dose text "4" and name "N", a recommendation that was not followed
        /// returns "4 N" and puts the recommended dose in insulinName. A followed one returns "N"
        /// and puts "4" in insulinName.
        /// </summary>
        string GetInsulinDisplayString(LogBookEntry logBookEntry)
        {
            string displayString = null;
            string insulinDoseTextActual = LogBookEntryDisplayHelper.GetInsulinActualDoseText(logBookEntry);
            string nameActual = LogBookEntryDisplayHelper.GetInsulinName(logBookEntry);

            mContainer.FindViewById<TextView>(Resource.Id.insulinName).Visibility = ViewStates.Visible;
            // Only an explicit false takes the not-followed branch; every other value is shown as
            // followed.
            if (logBookEntry.RecommendationAction.FollowedInjectRecommendation == false)
            {
                displayString = string.Format("{0} {1}", insulinDoseTextActual, nameActual);
                mContainer.FindViewById<TextView>(Resource.Id.insulinName).Text = LogBookEntryDisplayHelper.GetRecommendedInsulinDoseText(logBookEntry);
                mContainer.FindViewById(Resource.Id.notfollowinsulin).Visibility = ViewStates.Visible;
                mContainer.FindViewById(Resource.Id.followinsulin).Visibility = ViewStates.Invisible;
            }
            else
            {
                mContainer.FindViewById<TextView>(Resource.Id.insulinName).Text = insulinDoseTextActual;
                mContainer.FindViewById(Resource.Id.notfollowinsulin).Visibility = ViewStates.Invisible;
                mContainer.FindViewById(Resource.Id.followinsulin).Visibility = ViewStates.Visible;
                displayString = nameActual;
            }
            return displayString;
        }

        /// <summary>
        /// Neither marker is shown because there is no recommendation to compare the dose with.
        /// </summary>
        void RenderSimpleInsulin(LogBookEntry logBookEntry)
        {
            string insulinDoseText = LogBookEntryDisplayHelper.GetInsulinActualDoseText(logBookEntry);
            string name = LogBookEntryDisplayHelper.GetInsulinName(logBookEntry);

            UpdateControls(name, mInsulinIcon);
            mContainer.FindViewById<TextView>(Resource.Id.insulinName).Text = insulinDoseText;
            mContainer.FindViewById<TextView>(Resource.Id.insulinName).Visibility = ViewStates.Visible;
            mContainer.FindViewById(Resource.Id.notfollowinsulin).Visibility = ViewStates.Invisible;
            mContainer.FindViewById(Resource.Id.followinsulin).Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Returns the main carb text and sets the advisor views as a side effect. For an EAT
        /// recommendation that was not followed and has actual carbs, it returns the consumed
        /// amount and shows the recommended amount in advisorMealName. Otherwise it shows the
        /// recommended amount and returns an empty string, or null if RecCarbEat is missing.
        /// Entries without an EAT recommendation fall through to the plain meal carbs.
        /// </summary>
        ICharSequence GetCarbDisplayString(LogBookEntry logBookEntry)
        {
            ICharSequence displayString = null;
            if (logBookEntry.HasRecommendation)
            {
                if (logBookEntry.RecommendationAction.RecType.HasValue)
                {
                    if (logBookEntry.RecommendationAction.RecType.Value ==
                        Core.DomainModel.Calc.RecommendationAction.RecommendationType.EAT)
                    {
                        var recAgv = logBookEntry.RecommendationAction;

                        mContainer.FindViewById<RelativeLayout>(Resource.Id.advisorSections).Visibility = ViewStates.Visible;
                        if (recAgv.ActualCarbs.HasValue)
                        {
                            // Both amounts are treated as grams and converted to the user's carb
                            // unit for display.
                            if (recAgv.RecCarbEat.HasValue && (!recAgv.FollowedEatRecommendation))
                            {
                                var consumedCarb = new Core.DomainModel.Carb((decimal)recAgv.ActualCarbs.Value,
                                    Core.DomainModel.Units.CarbUnit.Grams);

                                var recEatAmount = new Core.DomainModel.Carb((decimal)recAgv.RecCarbEat.Value,
                                    Core.DomainModel.Units.CarbUnit.Grams);

                                string recEatAmountString =
                                    CarbConverter.ConvertToDisplay(recEatAmount, _userSettings.CarbUnit);
                                string carbUnitString = CarbDisplayUnitToStringConverter.Convert(_userSettings.CarbUnit);

                                mContainer.FindViewById<TextView>(Resource.Id.advisorMealName).Text = recEatAmountString + " " +
                                                                                           carbUnitString;
                                mContainer.FindViewById(Resource.Id.notfollowtext).Visibility = ViewStates.Visible;
                                mContainer.FindViewById(Resource.Id.followtext).Visibility = ViewStates.Invisible;

                                displayString = new Java.Lang.String(CarbConverter.ConvertToDisplay(consumedCarb,
                                    _userSettings.CarbUnit) + " " + carbUnitString);
                                return displayString;
                            }
                        }
                        if (recAgv.RecCarbEat.HasValue)
                        {
                            var recEatAmount = new Core.DomainModel.Carb((decimal)recAgv.RecCarbEat.Value,
                                Core.DomainModel.Units.CarbUnit.Grams);
                            mContainer.FindViewById<TextView>(Resource.Id.advisorMealName).Text =
                                CarbConverter.ConvertToDisplay(recEatAmount, _userSettings.CarbUnit) + " " +
                                CarbDisplayUnitToStringConverter.Convert(_userSettings.CarbUnit);
                            mContainer.FindViewById(Resource.Id.notfollowtext).Visibility = ViewStates.Invisible;
                            mContainer.FindViewById(Resource.Id.followtext).Visibility = ViewStates.Visible;

                            // This is an empty but non-null text, so RenderField still treats the
                            // carbs as displayable and shows the icon with a blank main text.
                            displayString = new Java.Lang.String();
                        }
                        // Returning here skips the plain meal fallback below, so an EAT
                        // recommendation without RecCarbEat yields null.
                        return displayString;
                    }
                }
            }

            // The plain fallback needs a carb meal with a positive gram amount; a zero amount or a
            // non-carb meal yields null.
            if ((logBookEntry.Meal.IsCarb) && logBookEntry.Meal.CarbAmount.ValueInGram() > 0)
            {
                // Hides the advisor section, empties its text and hides both markers, because this
                // amount has no recommendation attached.
                mContainer.FindViewById<RelativeLayout>(Resource.Id.advisorSections).Visibility = ViewStates.Gone;
                mContainer.FindViewById<TextView>(Resource.Id.advisorMealName).Text = string.Empty;
                mContainer.FindViewById(Resource.Id.notfollowtext).Visibility = ViewStates.Invisible;
                mContainer.FindViewById(Resource.Id.followtext).Visibility = ViewStates.Invisible;
                displayString = MealMetricWidgetControl.GetCarbsDisplayString(logBookEntry.Meal.CarbAmount, _userSettings);
            }

            return displayString;
        }

        /// <summary>
        /// Same cleanup of the advisor section as the plain fallback in GetCarbDisplayString, but
        /// without the recommendation checks.
        /// </summary>
        void RenderSimpleCarbs(LogBookEntry logBookEntry)
        {
            UpdateControls(MealMetricWidgetControl.GetCarbsDisplayString(logBookEntry.Meal.CarbAmount, _userSettings), mCarbIcon);
            mContainer.FindViewById<RelativeLayout>(Resource.Id.advisorSections).Visibility = ViewStates.Gone;
            mContainer.FindViewById<TextView>(Resource.Id.advisorMealName).Text = string.Empty;
            mContainer.FindViewById(Resource.Id.notfollowtext).Visibility = ViewStates.Invisible;
            mContainer.FindViewById(Resource.Id.followtext).Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Shows the fixed meal type's text with the carb icon and hides the advisor section.
        /// </summary>
        void RenderFixedMealDisplayString(LogBookEntry logBookEntry)
        {
            UpdateControls(logBookEntry.Meal.FixedMealType.DisplayString(), mCarbIcon);
            mContainer.FindViewById<RelativeLayout>(Resource.Id.advisorSections).Visibility = ViewStates.Gone;
        }

        private readonly Drawable mCarbIcon;
        private readonly Drawable mInsulinIcon;
        /// <summary>
        /// Supplies the carb unit used for every carb conversion in this widget.
        /// </summary>
        private readonly IUserSettings _userSettings;
    }
}
