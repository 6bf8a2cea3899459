/*
 * Marks the first item of a subtype list as selected, leaving an empty list unchanged and other
 * items untouched.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    public static class ReminderSubTypeExtensions
    {
        public static void SelectFirst(this IEnumerable<SubTypeSelectable> target)
        {
            if (target.Any())
            {
                target.First().Selected = true;
            }
        }
    }
}
