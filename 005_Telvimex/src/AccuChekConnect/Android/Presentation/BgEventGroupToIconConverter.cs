using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// The logbook icon of a meal-time group; groups without their own icon have none.
    /// </summary>
    public static class BgEventGroupToIconConverter
    {
        public static int? Convert(BgEventGroup group)
        {
            switch (group)
            {
                case BgEventGroup.Breakfast:
                    return Resource.Drawable.logbook_detail_breakfast_icon;
                case BgEventGroup.Lunch:
                    return Resource.Drawable.logbook_detail_lunch_icon;
                case BgEventGroup.Dinner:
                    return Resource.Drawable.logbook_detail_dinner_icon;
                case BgEventGroup.Bedtime:
                    return Resource.Drawable.logbook_3day_detail_bedtime;
                default:
                    return null;
            }
        }
    }
}
