/*
 * Turns stored log book entries into the home screen's day view models. Each entry is wrapped in a
 * view model, entries are grouped by their calendar date in their own recorded time zone, the days
 * are ordered newest first and the entries inside each day are ordered newest first by timestamp.
 * CreateDayViewModel then splits each day's ordered list into consecutive runs that become event
 * view models, and the day view model totals them.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public class LogBookEntryGrouper : ILogBookEntryGrouper
    {
        private readonly LogBookEntryViewModelFactory _entryViewModelFactory;
        private readonly IDisplayUnits _displayUnits;

        public LogBookEntryGrouper(LogBookEntryViewModelFactory entryViewModelFactory, IDisplayUnits displayUnits)
        {
            _entryViewModelFactory = entryViewModelFactory;
            _displayUnits = displayUnits;
        }

        public IEnumerable<LogBookDayViewModel> GroupForHomeScreen(IEnumerable<LogBookEntry> entries)
        {
            return entries
                .Select(_entryViewModelFactory.CreateForExistingEntry)
                .GroupBy(entry => AdjustDateTimeByTimeZone(entry.Data.Timestamp, entry.Data.TimeZone))
                .OrderByDescending(grouping => grouping.Key.TimeInMillisSinceJan1970)
                .Select(grouping => CreateDayViewModel(grouping.Key, grouping.OrderByDescending(entryVM => entryVM.Data.Timestamp.TimeInMillisSinceJan1970).ToList()))
                .ToList();
        }
        
        // Adjusting the time stamp for grouping to (try and) display it in a local manner.
		// (When measuring abroad, but in the same time zone as when entered through the ACA application,
        // we cannot always adjust the actual data timeStamp. However, it should get grouped on a local-named day
        // on the LogBook home screen.)
        public DateTimeWrapper AdjustDateTimeByTimeZone(DateTimeWrapper dateTime, Telvimex.PclSupport.TimeZoneId tz)
        {
            // Only the date part of the timestamp, as seen in zone tz, is kept, so every entry
            // recorded on the same local day in that zone yields the same date for grouping
            // whatever its clock time.
            return new DateTimeWrapper(dateTime.ToTimeZone(tz).ZonedDateTime.Date, tz);
        }

        private LogBookDayViewModel CreateDayViewModel(DateTimeWrapper date, List<LogBookEntryViewModel> entries)
        {
            LogBookEntryViewModel lastEntryInDay = null;
            DayEventViewModel currentDayEvent = null;
            List<DayEventViewModel> dayEvents = new List<DayEventViewModel>();

            // Runs only merge adjacent entries, so this relies on the list already being sorted
            // newest first; matching entries separated by another entry become separate events.
            for (int i = 0; i < entries.Count; i++)
            {
                LogBookEntryViewModel entry = entries[i];

                // The i != 0 check comes first so the null lastEntryInDay is never read on the
                // first pass. Entries with group None never merge: groups A, A, None, None, B give
                // the events [A, A], [None], [None], [B], and two A entries with different
                // structured test types also split.
                bool belongsToExistingEvent = i != 0
                                              && lastEntryInDay.Data.BgEventGroup == entry.Data.BgEventGroup
                                              && lastEntryInDay.Data.StructuredTestType == entry.Data.StructuredTestType
                                              && entry.Data.BgEventGroup != BgEventGroup.None;

                if (belongsToExistingEvent)
                {
                    currentDayEvent.AddEntry(entry);
                }
                else
                {
                    currentDayEvent = new DayEventViewModel(entry.Data.BgEventGroup, new[] { entry });
                    dayEvents.Add(currentDayEvent);
                }

                lastEntryInDay = entry;
            }

            // Each day gets its own day view model, which assigns itself as Day on the events and
            // computes the totals.
            var dayVM = new LogBookDayViewModel(_displayUnits, date);
            dayVM.AddEvents(dayEvents);
            return dayVM;
        }
    }
}
