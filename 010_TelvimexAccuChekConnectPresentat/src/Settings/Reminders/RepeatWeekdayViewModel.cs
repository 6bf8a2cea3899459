/*
 * Represents one weekday as a selectable item whose Name is the day's name in the current UI
 * culture; Clone copies the day and selection.
 */
using System;
using System.Globalization;

namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    public class RepeatWeekdayViewModel : SelectableViewModel
    {
        public DayOfWeek Day { get; set; }

        public string Name
        {
            get { return CultureInfo.CurrentUICulture.DateTimeFormat.GetDayName(Day); }
        }

        public RepeatWeekdayViewModel Clone()
        {
            return new RepeatWeekdayViewModel { Day = Day, Selected = Selected };
        }
    }
}
