/*
 * Turns a blood glucose event into its full localized name and keeps the meal in the text, so
 * BreakfastAfter becomes the after-breakfast resource. Exercise, high and low glucose, and insulin
 * events reuse the log book item resources of BgEventToLogBookItemTimeDisplayStringConverter, so
 * those read alike in both places. None gives the localized none label, and any unlisted value
 * gives an empty string instead of an exception.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Presentation.LogBook
{
    /// <summary>
    /// Converts a <c>BgEvent</c> to a <c>String</c>.
    /// </summary>
    public static class BgEventToStringConverter
    {
        /// <summary>
        /// Invokes this object's method and returns a value.
        /// </summary>
        /// <param name="bgEvent">Type of event that belongs to a blood glucose measurement.</param>
        /// <returns>A string representation of the specified blood glucose measurement event, or an empty string for an unknown event.</returns>
        public static string Convert(BgEvent bgEvent)
        {

            switch (bgEvent)
            {
                // Each meal event maps to its own meal-specific resource, unlike the time display
                // converter, which merges the meals.
                case BgEvent.BreakfastBefore:
                    return AppResources.Beforebreakfast;
                case BgEvent.BreakfastAfter:
                    return AppResources.Afterbreakfast;
                case BgEvent.LunchBefore:
                    return AppResources.Beforelunch;
                case BgEvent.LunchAfter:
                    return AppResources.Afterlunch;
                case BgEvent.DinnerBefore:
                    return AppResources.Beforedinner;
                case BgEvent.DinnerAfter:
                    return AppResources.Afterdinner;
                case BgEvent.SnackBefore:
                    return AppResources.SnackBefore;
                case BgEvent.SnackAfter:
                    return AppResources.SnackAfter;
                case BgEvent.Bedtime:
                    return AppResources.Bedtime;
                case BgEvent.Fasting:
                    return AppResources.Fasting;
                case BgEvent.Other:
                    return AppResources.Other;
                    
                // From here on the strings are shared with the log book item labels rather than
                // taken from separate resources.
                case BgEvent.ExerciseBefore:
                    return AppResources.LogBookItem_BgEvent_BeforeExercise;
                case BgEvent.ExerciseAfter:
                    return AppResources.LogBookItem_BgEvent_AfterExercise;
                case BgEvent.HighBg:
                    return AppResources.LogBookItem_BgEvent_HighBg;
                case BgEvent.HighBgAfter:
                    return AppResources.LogBookItem_BgEvent_AfterHighBg;
                case BgEvent.LowBg:
                    return AppResources.LogBookItem_BgEvent_LowBg;
                case BgEvent.LowBgAfter:
                    return AppResources.LogBookItem_BgEvent_AfterLowBg;
                case BgEvent.InsulinBefore:
                    return AppResources.LogBookItem_BgEvent_BeforeInsulin;
                case BgEvent.InsulinAfter:
                    return AppResources.LogBookItem_BgEvent_AfterInsulin;
                // None is shown as a localized word, not hidden, so callers that want it blank
                // must check for None themselves.
                case BgEvent.None:
                    return AppResources.BgEventNone;
                // Unknown values never throw here and return an empty string instead, so a BgEvent
                // member without a case shows as blank.
                default:
                    return string.Empty;
            }
        }
    }
}
