/*
 * Rules for the TIP test setup form. The validators return message lists, where an empty list
 * means valid, so callers can show every problem at once instead of catching exceptions. The
 * required-field, range and scheduling checks are separate calls, each adding its own messages.
 * The TipHas predicates say which optional fields each event type uses, and the converter follows
 * them. MealTypes maps meal groups to localized labels, so a chosen meal label can be turned back
 * into its group to look up a default event time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.DomainModel.Validation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.StructuredTesting;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class TipTestViewModelHelper
    {
        /// <summary>
        /// Allowed elapsed-time windows per event type, checked inclusively at both ends. Low BG
        /// allows 15 to 30 minutes, high BG 15 to 180, exercise 15 to 300 and insulin 60 to 1320.
        /// </summary>
        private static readonly TimeSpan LowBgMinElapsed = TimeSpan.FromMinutes(15);
        private static readonly TimeSpan LowBgMaxElapsed = TimeSpan.FromMinutes(30);

        private static readonly TimeSpan HighBgMinElapsed = TimeSpan.FromMinutes(15);
        private static readonly TimeSpan HighBgMaxElapsed = TimeSpan.FromHours(3);

        private static readonly TimeSpan ExerciseMinElapsed = TimeSpan.FromMinutes(15);
        private static readonly TimeSpan ExerciseMaxElapsed = TimeSpan.FromHours(5);

        private static readonly TimeSpan InsulinMinElapsed = TimeSpan.FromHours(1);
        private static readonly TimeSpan InsulinMaxElapsed = TimeSpan.FromHours(22);

        /// <summary>
        /// The values serve as a reverse lookup in GetEventTimeForEventTypeAndSubtype, which relies
        /// on the four localized labels being distinct.
        /// </summary>
        public static readonly Dictionary<BgEventGroup, string> MealTypes = new Dictionary<BgEventGroup, string>
        {
            {BgEventGroup.Breakfast, AppResources.TipEventMealSubtype_Breakfast},
            {BgEventGroup.Lunch, AppResources.TipEventMealSubtype_Lunch},
            {BgEventGroup.Dinner, AppResources.TipEventMealSubtype_Dinner},
            {BgEventGroup.Bedtime, AppResources.TipEventMealSubtype_Bedtime}
        };

        /// <summary>
        /// Checks presence only, by event type. A zero duration counts as missing. The two BG types
        /// need a threshold and a duration, exercise and insulin need a duration and a subtype, and
        /// meal needs only a subtype. Any other type returns an empty list.
        /// </summary>
        public static List<string> ValidateRequiredFields(IHasTipTestViewModel viewModel)
        {
            var errorMessages = new List<string>();

            switch (viewModel.EventType)
            {
                case StructuredTestEventType.BelowTargetBg:
                case StructuredTestEventType.AboveTargetBg:
                    if (viewModel.BgThreshold == null)
                    {
                        errorMessages.Add(ErrorResources.ErrorTipEventBgThresholdRequired);
                    }
                    if (viewModel.EventDuration.Equals(TimeSpan.Zero))
                    {
                        errorMessages.Add(ErrorResources.ErrorTipEventElapsedRequired);
                    }
                    break;

                case StructuredTestEventType.Exercise:
                case StructuredTestEventType.Insulin:
                    if (viewModel.EventDuration.Equals(TimeSpan.Zero))
                    {
                        errorMessages.Add(ErrorResources.ErrorTipEventElapsedRequired);
                    }
                    if (viewModel.EventSubtype == null)
                    {
                        errorMessages.Add(ErrorResources.ErrorTipEventSubtypeRequired);
                    }
                    break;

                case StructuredTestEventType.Meal:
                    if (viewModel.EventSubtype == null)
                    {
                        errorMessages.Add(ErrorResources.ErrorTipEventSubtypeRequired);
                    }
                    break;
            }

            return errorMessages;
        }

        /// <summary>
        /// Both bounds come from Bg.ValueForUnit, which chooses between the paired figures, 10 or
        /// 0.6 and 600 or 33.3, according to the user's unit. Event types with no case here, such
        /// as Meal, get no range checks.
        /// </summary>
        public static List<string> ValidateFieldRanges(IHasTipTestViewModel viewModel, BloodGlucoseUnit bgUnits)
        {
            var bgMin = Bg.ValueForUnit(bgUnits, 10m, 0.6m);
            var bgMax = Bg.ValueForUnit(bgUnits, 600m, 33.3m);

            var errorMessages = new List<string>();

            switch (viewModel.EventType)
            {
                case StructuredTestEventType.BelowTargetBg:
                    // A duration passes when it lies between the bounds, inclusive. For example,
                    // 15 and 30 minutes pass but 31 minutes fails. The message appends the bounds
                    // in minutes from TotalMinutes: 15, the range separator, then 30.
                    if (viewModel.EventDuration > LowBgMaxElapsed ||
                        viewModel.EventDuration < LowBgMinElapsed)
                    {
                        errorMessages.Add(
                                  $"{ErrorResources.ErrorTipElapsedTimeOutOfRange} {LowBgMinElapsed.TotalMinutes}{AppResources.RangeSeparator}{LowBgMaxElapsed.TotalMinutes}");
                    }
                    if (!ValidateBg(viewModel.BgThreshold, bgMin, bgMax))
                    {
                        errorMessages.Add(BgRangeValidationError.GetInvalidRangeString(bgUnits, bgMin, bgMax));
                    }
                    break;

                case StructuredTestEventType.AboveTargetBg:
                    // For example, a duration of 3 hours 1 minute fails here, and the message
                    // shows 15 and 180.
                    if (viewModel.EventDuration > HighBgMaxElapsed ||
                        viewModel.EventDuration < HighBgMinElapsed)
                    {
                        errorMessages.Add(
                                  $"{ErrorResources.ErrorTipElapsedTimeOutOfRange} {HighBgMinElapsed.TotalMinutes}{AppResources.RangeSeparator}{HighBgMaxElapsed.TotalMinutes}");
                    }
                    if (!ValidateBg(viewModel.BgThreshold, bgMin, bgMax))
                    {
                        errorMessages.Add(BgRangeValidationError.GetInvalidRangeString(bgUnits, bgMin, bgMax));
                    }
                    break;

                case StructuredTestEventType.Exercise:
                    if (viewModel.EventDuration > ExerciseMaxElapsed ||
                        viewModel.EventDuration < ExerciseMinElapsed)
                    {
                        errorMessages.Add(
                                  $"{ErrorResources.ErrorTipElapsedTimeOutOfRange} {ExerciseMinElapsed.TotalMinutes}{AppResources.RangeSeparator}{ExerciseMaxElapsed.TotalMinutes}");
                    }
                    break;

                case StructuredTestEventType.Insulin:
                    if (viewModel.EventDuration > InsulinMaxElapsed ||
                        viewModel.EventDuration < InsulinMinElapsed)
                    {
                        errorMessages.Add(
                                  $"{ErrorResources.ErrorTipElapsedTimeOutOfRange} {InsulinMinElapsed.TotalMinutes}{AppResources.RangeSeparator}{InsulinMaxElapsed.TotalMinutes}");
                    }
                    break;
            }

            return errorMessages;
        }

        /// <summary>
        /// Inclusive on both ends, so a threshold equal to bgMin or bgMax is accepted.
        /// </summary>
        private static bool ValidateBg(Bg bgThreshold, Bg bgValueMin, Bg bgValueMax)
        {
            return bgThreshold >= bgValueMin && bgThreshold <= bgValueMax;
        }

        /// <summary>
        /// Only a Meal whose subtype matches one of the MealTypes labels uses the user's meal time
        /// for that group. Any other type, or a meal label not in the map, falls back to the last
        /// time the user chose for this event type.
        /// </summary>
        public static Time GetEventTimeForEventTypeAndSubtype(StructuredTestEventType eventType, string eventSubtype, IUserSettings userSettings)
        {
            if (eventType == StructuredTestEventType.Meal && MealTypes.ContainsValue(eventSubtype))
            {
                var bgMealEventGroup = MealTypes.First(pair => pair.Value == eventSubtype).Key;
                return userSettings.GetMealEventTime(bgMealEventGroup);
            }
            else
            {
                return userSettings.GetLastTipEventTime(eventType);
            }
        }

        /// <summary>
        /// Both conflicts are checked independently, so both messages can appear together. The
        /// first check is given the current time as the start.
        /// </summary>
        public static List<string> ValidateTestScheduling(TipTest test, ITestScheduler testScheduler)
        {
            var errorMessages = new List<string>();

            if (testScheduler.WillTestOverlapExistingRegiments(DateTimeWrapper.Now))
            {
                errorMessages.Add(ErrorResources.ErrorThreeDayOverlapExistingTest);
            }
            if (testScheduler.WillTipOverlapScheduledThreeDay())
            {
                errorMessages.Add(ErrorResources.ErrorTipOverlapScheduledThreeDay);
            }

            return errorMessages;
        }
        /// <summary>
        /// Together these predicates match ValidateRequiredFields. Only the two BG types have a
        /// threshold, meal, exercise and insulin have a subtype, and every type except meal has a
        /// duration.
        /// </summary>
        public static bool TipHasThreshold(StructuredTestEventType eventType)
        {
            return eventType == StructuredTestEventType.AboveTargetBg ||
                   eventType == StructuredTestEventType.BelowTargetBg;
        }

        public static bool TipHasSubtype(StructuredTestEventType eventType)
        {
            return eventType == StructuredTestEventType.Meal ||
                   eventType == StructuredTestEventType.Exercise ||
                   eventType == StructuredTestEventType.Insulin;
        }

        public static bool TipHasDuration(StructuredTestEventType eventType)
        {
            return eventType == StructuredTestEventType.AboveTargetBg ||
                   eventType == StructuredTestEventType.BelowTargetBg ||
                   eventType == StructuredTestEventType.Exercise ||
                   eventType == StructuredTestEventType.Insulin;
        }
    }
}
