/*
 * Holds one selectable item per weekday for a reminder's repeat pattern. AllStarting returns the
 * seven items rotated to begin at a chosen day, and Any and CreateOnlyOn walk that sequence from
 * Sunday to test or set the selections. Clone builds an independent copy by cloning every day
 * item, and each day property raises a change notification when its item is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    public class WeekdayRepeatViewModel : ViewModelBase
    {
        /// <summary>
        /// Each field starts with an item whose Day matches the field, which CreateOnlyOn relies on
        /// when it compares Day.
        /// </summary>
        private RepeatWeekdayViewModel _repeatMondays = new RepeatWeekdayViewModel { Day = DayOfWeek.Monday };
        private RepeatWeekdayViewModel _repeatTuesdays = new RepeatWeekdayViewModel { Day = DayOfWeek.Tuesday };
        private RepeatWeekdayViewModel _repeatWednesdays = new RepeatWeekdayViewModel { Day = DayOfWeek.Wednesday };
        private RepeatWeekdayViewModel _repeatThursdays = new RepeatWeekdayViewModel { Day = DayOfWeek.Thursday };
        private RepeatWeekdayViewModel _repeatFridays = new RepeatWeekdayViewModel { Day = DayOfWeek.Friday };
        private RepeatWeekdayViewModel _repeatSaturdays = new RepeatWeekdayViewModel { Day = DayOfWeek.Saturday };
        private RepeatWeekdayViewModel _repeatSundays = new RepeatWeekdayViewModel { Day = DayOfWeek.Sunday };

        public bool Any()
        {
            // True when at least one weekday is selected; the starting day does not affect the
            // result.
            return AllStarting(DayOfWeek.Sunday).Any(r => r.Selected);
        }

        public IEnumerable<RepeatWeekdayViewModel> AllStarting(DayOfWeek day)
        {
            // The array follows the DayOfWeek numbering, Sunday being 0, so the cast gives the
            // index of the starting day. For Wednesday, start is 3 and the result is Wednesday
            // through Saturday followed by Sunday through Tuesday.
            int start = (int)day;
            RepeatWeekdayViewModel[] days =
            {
                RepeatSundays, RepeatMondays, RepeatTuesdays, RepeatWednesdays,
                RepeatThursdays, RepeatFridays, RepeatSaturdays
            };
            return days.Skip(start).Concat(days.Take(start));
        }

        public static WeekdayRepeatViewModel CreateOnlyOn(DayOfWeek day)
        {
            var repeat = new WeekdayRepeatViewModel();
            foreach (RepeatWeekdayViewModel weekday in repeat.AllStarting(DayOfWeek.Sunday))
            {
                // Selects the given day and clears the other six.
                weekday.Selected = day == weekday.Day;
            }
            return repeat;
        }

        public WeekdayRepeatViewModel Clone()
        {
            // Each day item is cloned rather than shared, so changing a selection in the copy
            // leaves this instance unchanged.
            return new WeekdayRepeatViewModel
            {
                RepeatMondays = RepeatMondays.Clone(),
                RepeatTuesdays = RepeatTuesdays.Clone(),
                RepeatWednesdays = RepeatWednesdays.Clone(),
                RepeatThursdays = RepeatThursdays.Clone(),
                RepeatFridays = RepeatFridays.Clone(),
                RepeatSaturdays = RepeatSaturdays.Clone(),
                RepeatSundays = RepeatSundays.Clone()
            };
        }

        public RepeatWeekdayViewModel RepeatMondays
        {
            get { return _repeatMondays; }
            // Replacing a day item raises a change notification for that property; changing
            // Selected on the item itself goes through the item, not through this setter.
            set { RaiseAndSetIfChanged(ref _repeatMondays, value, "RepeatMondays"); }
        }

        public RepeatWeekdayViewModel RepeatTuesdays
        {
            get { return _repeatTuesdays; }
            set { RaiseAndSetIfChanged(ref _repeatTuesdays, value, "RepeatTuesdays"); }
        }

        public RepeatWeekdayViewModel RepeatWednesdays
        {
            get { return _repeatWednesdays; }
            set { RaiseAndSetIfChanged(ref _repeatWednesdays, value, "RepeatWednesdays"); }
        }

        public RepeatWeekdayViewModel RepeatThursdays
        {
            get { return _repeatThursdays; }
            set { RaiseAndSetIfChanged(ref _repeatThursdays, value, "RepeatThursdays"); }
        }

        public RepeatWeekdayViewModel RepeatFridays
        {
            get { return _repeatFridays; }
            set { RaiseAndSetIfChanged(ref _repeatFridays, value, "RepeatFridays"); }
        }

        public RepeatWeekdayViewModel RepeatSaturdays
        {
            get { return _repeatSaturdays; }
            set { RaiseAndSetIfChanged(ref _repeatSaturdays, value, "RepeatSaturdays"); }
        }

        public RepeatWeekdayViewModel RepeatSundays
        {
            get { return _repeatSundays; }
            set { RaiseAndSetIfChanged(ref _repeatSundays, value, "RepeatSundays"); }
        }
    }
}
