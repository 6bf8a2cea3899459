using System.Collections.Generic;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Presentation
{
    /// <summary>
    /// A static class containing strings to display while choosing from the available
    /// Test in Pairs meal subtypes of a reminder.
    /// </summary>
    public static class TipEventMealSubtypeDisplayChoices
    {
        /// <summary>
        /// Retrieves in a predetermined order the strings to display as available meal subtypes.
        /// </summary>
        /// <returns>The predetermined order list of strings to display while choosing a meal subtype.</returns>
        public static IEnumerable<string> GetOrderedDisplayStrings()
        {
            // This order sets the position of each subtype in the picker, so callers may map the
            // selected index back to a subtype.
            yield return AppResources.TipEventMealSubtype_Breakfast;
            yield return AppResources.TipEventMealSubtype_Lunch;
            yield return AppResources.TipEventMealSubtype_Dinner;
            yield return AppResources.TipEventMealSubtype_Bedtime;
        }
    }
}
