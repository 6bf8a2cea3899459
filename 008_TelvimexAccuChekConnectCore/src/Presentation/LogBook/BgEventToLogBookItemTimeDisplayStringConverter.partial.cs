/*
 * Turns a blood glucose event into the short localized label shown next to a log book item's time.
 * Before- and after-meal events for breakfast, lunch, dinner and snack collapse into one generic
 * meal label each, while the remaining events get their own label. None yields an empty string,
 * and any value not listed throws.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Presentation.LogBook
{
    /// <summary>
    /// Converts a <c>BgEvent</c> to a <c>String</c>.
    /// </summary>
    public static class BgEventToLogBookItemTimeDisplayStringConverter
    {
        /// <summary>
        /// Converts the specified bgEvent value to a string.
        /// </summary>
        /// <returns>The member's value as a string or <c>empty</c> if none available.</returns>
        public static string Convert(BgEvent bgEvent)
        {
            // There is no default branch, so a value that matches no case leaves the switch and
            // reaches the throw at the end.
            switch (bgEvent)
            {
                // The meal itself is dropped here, so BreakfastBefore and DinnerBefore both show
                // the same before-meal text.
                case BgEvent.BreakfastBefore:
                case BgEvent.LunchBefore:
                case BgEvent.DinnerBefore:
                case BgEvent.SnackBefore:
                    return AppResources.LogBookItem_BgEvent_BeforeMeal;

                case BgEvent.BreakfastAfter:
                case BgEvent.LunchAfter:
                case BgEvent.DinnerAfter:
                case BgEvent.SnackAfter:
                    return AppResources.LogBookItem_BgEvent_AfterMeal;

                case BgEvent.Bedtime:
                    return AppResources.LogBookItem_BgEvent_Bedtime;

                case BgEvent.Fasting:
                    return AppResources.LogBookItem_BgEvent_Fasting;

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

                case BgEvent.Other:
                    return AppResources.LogBookItem_BgEvent_Other;

                // Unlike BgEventToStringConverter, None gets no localized none label, so nothing
                // is displayed for it.
                case BgEvent.None:
                    return string.Empty; // No value
            }

            // Reached only for values outside the cases above, for example an integer cast to
            // BgEvent that names no member.
            throw new ArgumentOutOfRangeException("Unknown bg event: " + bgEvent.ToString());
        }
    }
}
