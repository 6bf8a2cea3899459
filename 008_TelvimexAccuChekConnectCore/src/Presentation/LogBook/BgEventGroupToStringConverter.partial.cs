using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Presentation.LogBook
{
    /// <summary>
    /// Converts a <c>BgEventGroup</c> to a <c>String</c>.
    /// </summary>
    public static class BgEventGroupToStringConverter
    {
        /// <summary>
        /// Invokes this object's method and returns a value.
        /// </summary>
        /// <param name="group">Blood glucose event group.</param>
        /// <param name="emptyStringWhenNone">
        /// If set to true an empty string is returned when the 
        /// <paramref name="group"/> is BgEventGroup.None.
        /// Otherwise the localized semantic meaning is returned.
        /// </param>
        /// <returns>A string representation of the group.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when an unknown blood glucose event group was encountered.</exception>
        public static string Convert(
            BgEventGroup group,
            bool emptyStringWhenNone = true)
        {
            // Unknown groups throw here, whereas the single-event converter returns an empty
            // string for unknown values.
            switch (group)
            {
                // None is the only group whose result depends on the flag. The default is true, so
                // callers get an empty label unless they ask for the localized word.
                case BgEventGroup.None:
                    return emptyStringWhenNone 
                             ? string.Empty 
                             : AppResources.BgEventNone;
                case BgEventGroup.Breakfast:
                    return AppResources.BgEventGroup_Breakfast;
                case BgEventGroup.Lunch:
                    return AppResources.BgEventGroup_Lunch;
                case BgEventGroup.Dinner:
                    return AppResources.BgEventGroup_Dinner;
                case BgEventGroup.Snack:
                    return AppResources.BgEventGroup_Snack;
                // Bedtime shares the single-event Bedtime resource instead of having a
                // BgEventGroup_ entry, so changing that text changes both converters.
                case BgEventGroup.Bedtime:
                    return AppResources.Bedtime;
                case BgEventGroup.Fasting:
                    return AppResources.BgEventGroup_Fasting;
                case BgEventGroup.Other:
                    return AppResources.BgEventGroup_Other;
                case BgEventGroup.Exercise:
                    return AppResources.BgEventGroup_Exercise;
                case BgEventGroup.HighBg:
                    return AppResources.BgEventGroup_HighBg;
                case BgEventGroup.LowBg:
                    return AppResources.BgEventGroup_LowBg;
                case BgEventGroup.Insulin:
                    return AppResources.BgEventGroup_Insulin;
                default:
                    throw new ArgumentOutOfRangeException("group", "Unknown bg event group: " + group.ToString());
            }
        }
    }
}
