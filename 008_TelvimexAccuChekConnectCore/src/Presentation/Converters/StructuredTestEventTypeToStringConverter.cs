/*
 * Maps a structured-test event type to the localized name of its event group. MEAL maps to the
 * combined meal-and-bedtime group text, and NONE uses a separate no-event text rather than a group
 * name. Unlike most converters here, an unknown value throws ArgumentException rather than
 * ArgumentOutOfRangeException.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class StructuredTestEventTypeToStringConverter
    {
        public static string Convert(StructuredTestEventType eventType)
        {
            switch (eventType)
            {
                case StructuredTestEventType.MEAL:
                    return AppResources.BgEventGroup_MealAndBedtime;
                case StructuredTestEventType.EXERCISE:
                    return AppResources.BgEventGroup_Exercise;
                case StructuredTestEventType.HIGH_BG:
                    return AppResources.BgEventGroup_HighBg;
                case StructuredTestEventType.LOW_BG:
                    return AppResources.BgEventGroup_LowBg;
                case StructuredTestEventType.INSULIN:
                    return AppResources.BgEventGroup_Insulin;
                case StructuredTestEventType.NONE:
                    return AppResources.BgEventNone;
                default:
                    throw new ArgumentException("Unrecognized StructuredTestEventType: " + eventType);
            }
        }

    }
}
