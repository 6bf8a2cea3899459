using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Reminders
{
    /// <summary>
    /// A reminder with the next time it fires.
    /// </summary>
    public class CalendarReminderPair
    {
        public CalendarReminderPair(DateTimeWrapper calendar, BgEventReminder reminder)
        {
            Calendar = calendar;
            Reminder = reminder;
        }

        public DateTimeWrapper Calendar { get; private set; }

        public BgEventReminder Reminder { get; private set; }
    }

    /// <summary>
    /// Orders pairs earliest first.
    /// </summary>
    public class PairComparator : IComparer<CalendarReminderPair>
    {
        public int Compare(CalendarReminderPair x, CalendarReminderPair y)
        {
            return x.Calendar.CompareTo(y.Calendar);
        }
    }
}
