using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// The image of each blood-glucose event: the icon of its meal-time group, or none.
    /// </summary>
    public static class BgEventImagesHelper
    {
        public static readonly IReadOnlyDictionary<BgEvent, int?> Images = Enum.GetValues(typeof(BgEvent)).Cast<BgEvent>().Distinct()
            .ToDictionary(bgEvent => bgEvent, bgEvent => BgEventGroupToIconConverter.Convert(GroupOf(bgEvent)));

        private static BgEventGroup GroupOf(BgEvent bgEvent)
        {
            switch (bgEvent)
            {
                case BgEvent.BreakfastBefore:
                case BgEvent.BreakfastAfter:
                    return BgEventGroup.Breakfast;
                case BgEvent.LunchBefore:
                case BgEvent.LunchAfter:
                    return BgEventGroup.Lunch;
                case BgEvent.DinnerBefore:
                case BgEvent.DinnerAfter:
                    return BgEventGroup.Dinner;
                case BgEvent.Bedtime:
                    return BgEventGroup.Bedtime;
                default:
                    return BgEventGroup.None;
            }
        }
    }
}
