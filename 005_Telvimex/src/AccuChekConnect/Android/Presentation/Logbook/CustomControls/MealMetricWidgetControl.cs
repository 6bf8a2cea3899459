/*
 * Renders the meal part of a logbook row. It checks for carbs, then calories, then a fixed meal,
 * then a meal size, and hides the widget when none applies. Carb and calorie amounts become a
 * spannable string: the converted value with the unit string joined on by
 * AppendAndScaleDownUnitString, then coloured over its full length. RenderAdvisor instead shows a
 * recommended carb amount next to the amount actually eaten. The static GetCarbsDisplayString is
 * also called by AdvisorRecommendationWidget.
 */
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Android.Text;
using Android.Text.Style;
using Splat;

namespace Telvimex.AccuChekConnect.Android.Presentation.Logbook.CustomControls
{
    public class
        MealMetricWidgetControl : LogbookEntryWidget
    {
        public MealMetricWidgetControl(Context context, bool firstField, LogBookRowDetailView container,
            IUserSettings userSettings)
            : base(context, firstField, container)
        {
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.mealwithcarsicon, res);
            _displayUnits = userSettings;
        }

        public MealMetricWidgetControl(Context context, TableRow row, IUserSettings userSettings)
            : base(context, row)
        {
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.mealwithcarsicon, res);
            _displayUnits = userSettings;
        }

        /// <summary>
        /// The checks run in a fixed order, so a meal flagged both as carbs and as a fixed meal
        /// renders as carbs.
        /// </summary>
        public override void Render(LogBookEntryViewModel entry)
        {
            if (entry.Data.Meal.IsCarb)
            {
                RenderCarbs(entry);
            }
            else if (entry.Data.Meal.IsCalorie)
            {
                RenderCalories(entry);
            }
            else if (entry.Data.Meal.IsFixedMeal)
            {
                RenderFixedMeal(entry);
            }
            else if (entry.Data.Meal.Size != MealSize.None)
            {
                RenderMealSize(entry);
            }
            else
            {
                // This calls the base overload that takes an icon, not the parameterless
                // RenderEmptyWidget declared below.
                RenderEmptyWidget(_iconDrawable);
            }
        }

        void RenderCarbs(LogBookEntryViewModel entry)
        {
            SpannableString displayString = GetCarbsDisplayString(entry.Data.Meal.CarbAmount, _displayUnits);
            UpdateControls(displayString, _iconDrawable);
        }

        /// <summary>
        /// Precondition: action.RecCarbEat must have a value, and ActualCarbs must too when the
        /// recommendation was not followed, because both are read with .Value.
        /// </summary>
        public virtual void RenderAdvisor(RecommendationAction action)
        {
            UpdateControls(GetAdvisorString(action), _iconDrawable);
        }

        /// <summary>
        /// Always fills advisorMealName with the recommended amount. If the recommendation was not
        /// followed it returns the consumed amount and shows the not-followed marker; otherwise it
        /// returns an empty string and shows the followed marker.
        /// </summary>
        ICharSequence GetAdvisorString(RecommendationAction action)
        {
            ICharSequence displayString = null;
            mContainer.FindViewById(Resource.Id.carbsAdvisorSection).Visibility = ViewStates.Visible;
            var recEatAmount = new Carb((decimal)action.RecCarbEat.Value, CarbUnit.Grams);
            ((TextView)mContainer.FindViewById(Resource.Id.advisorMealName)).TextFormatted =
                GetCarbsDisplayString(recEatAmount, _displayUnits);
            if (!action.FollowedEatRecommendation)
            {
                mContainer.FindViewById(Resource.Id.notfollowcarbs).Visibility = ViewStates.Visible;
                mContainer.FindViewById(Resource.Id.followcarbs).Visibility = ViewStates.Invisible;
                var consumedCarb = new Carb((decimal)action.ActualCarbs.Value, CarbUnit.Grams);
                displayString = GetCarbsDisplayString(consumedCarb, _displayUnits);
            }
            else
            {
                mContainer.FindViewById(Resource.Id.notfollowcarbs).Visibility = ViewStates.Invisible;
                mContainer.FindViewById(Resource.Id.followcarbs).Visibility = ViewStates.Visible;
                displayString = new Java.Lang.String();
            }
            return displayString;
        }

        /// <summary>
        /// An empty converted value gives an empty spannable with no colour. Otherwise the value
        /// and unit are joined and the whole span is coloured black.
        /// </summary>
        public static SpannableString GetCarbsDisplayString(Carb value, IDisplayUnits displayUnits)
        {
            string valueDisplayString = CarbConverter.ConvertToDisplay(value, displayUnits.CarbUnit);
            string unitDisplayString = CarbDisplayUnitToStringConverter.Convert(displayUnits.CarbUnit);

            SpannableString carbsString = new SpannableString(string.Empty);
            if (!string.IsNullOrEmpty(valueDisplayString))
            {
                global::Android.Graphics.Color englishTypeColor = System.Drawing.Color.Black.ToNative();
                carbsString = AppendAndScaleDownUnitString(valueDisplayString, unitDisplayString);
                carbsString.SetSpan(new ForegroundColorSpan(englishTypeColor), 0, carbsString.Length(), 0);
            }

            return carbsString;
        }

        void RenderCalories(LogBookEntryViewModel entry)
        {
            SpannableString displayString = GetCaloriesDisplayString(entry.Data.Meal.CalorieAmount);
            Drawable typeDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.icn_overview_calories, res);
            UpdateControls(displayString, typeDrawable);
        }

        /// <summary>
        /// Works the same way as GetCarbsDisplayString, but uses the calorie unit and the
        /// healthevent colour.
        /// </summary>
        SpannableString GetCaloriesDisplayString(Calorie calorie)
        {
            string valueDisplayString = CalorieConverter.ConvertToDisplay(calorie, _displayUnits.CalorieUnit);
            string unitDisplayString = CalorieUnitToStringConverter.Convert(_displayUnits.CalorieUnit);

            SpannableString carbsString = new SpannableString(string.Empty);
            if (!string.IsNullOrEmpty(valueDisplayString))
            {
                global::Android.Graphics.Color caloriesTypeColor = ResourcesHelper.GetColor(Resource.Color.healthevent, res);
                carbsString = AppendAndScaleDownUnitString(valueDisplayString, unitDisplayString);
                carbsString.SetSpan(new ForegroundColorSpan(caloriesTypeColor), 0, carbsString.Length(), 0);
            }

            return carbsString;
        }

        /// <summary>
        /// The text and the icon are both chosen from the meal size, so each size gets its own
        /// image.
        /// </summary>
        void RenderMealSize(LogBookEntryViewModel entry)
        {
            string displayString = MealSizeToStringConverter.Convert(entry.Data.Meal.Size);
            Drawable typeDrawable = ResourcesHelper.GetDrawable(
                MealSizeDisplayHelper.GetMealSizeImageId(entry.Data.Meal.Size), res);
            UpdateControls(displayString, typeDrawable);
        }

        void RenderFixedMeal(LogBookEntryViewModel entry)
        {
            string displayString = entry.Data.Meal.FixedMealType.DisplayString();
            UpdateControls(displayString, _iconDrawable);
        }

        void RenderEmptyWidget()
        {
            HideWidget();
        }

        private readonly Drawable _iconDrawable;
        /// <summary>
        /// Holds the user settings given to the constructor; it supplies both the carb and the
        /// calorie units.
        /// </summary>
        private readonly IDisplayUnits _displayUnits;
    }

}
