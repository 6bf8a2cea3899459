using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Web.Api;
using Telvimex.AccuChekConnect.Core.Web.LogbookEntry;
using Telvimex.AccuChekConnect.Core.Web.Model;
using DomainDay = Telvimex.AccuChekConnect.Core.DomainModel.Day;
using WebDay = Telvimex.AccuChekConnect.Core.Web.Api.Day;
using WebStructuredTest = Telvimex.AccuChekConnect.Core.Web.Api.StructuredTest;

namespace Telvimex.AccuChekConnect.Core.Web.Converters
{
    /// <summary>
    /// Converts one day of a three-day profile, or one pair of a testing-in-pairs test, to the web
    /// model. WebStructuredTestsScheduler queues each day or pair on its own, keyed by its
    /// zero-based index; the converted test holds only that day or pair, placed at its index (the
    /// places before it left empty) so that ConnectWebServer numbers it as in the test.
    /// </summary>
    public class StructuredTestToWebConverter
    {
        private readonly LogBookEntryWebModelConverter _logBookEntryWebModelConverter;

        public StructuredTestToWebConverter(LogBookEntryWebModelConverter logBookEntryWebModelConverter)
        {
            _logBookEntryWebModelConverter = logBookEntryWebModelConverter;
        }

        public WebStructuredTest ConvertStructuredTestToWebEntry(ThreeDayTest test, int dayIndex)
        {
            var days = new List<WebDay>();
            for (int i = 0; i < dayIndex; i++)
            {
                days.Add(null);
            }
            // The scheduler makes day numbers above zero zero-based; the same rule finds the day.
            DomainDay day = test.GetDays().FirstOrDefault(d => (d.GetDayNumber() > 0 ? d.GetDayNumber() - 1 : d.GetDayNumber()) == dayIndex);
            days.Add(day == null ? null : ConvertDay(test, day));

            return new ThreeDayProfile(test.GetUUID(), test.GetStartDate(), ConvertReminderType(test.GetReminderType()),
                                       WebStructuredTest.EStructuredTestType.THREEDAY, ConvertStatus(test.GetStatus(), test.IsCompleted()), null, days);
        }

        public WebStructuredTest ConvertStructuredTestToWebEntry(TipTest test, int pairIndex)
        {
            var pairs = new List<Pair>();
            for (int i = 0; i < pairIndex; i++)
            {
                pairs.Add(new Pair(null));
            }
            EventPair eventPair = test.GetEventPairs().ElementAtOrDefault(pairIndex);
            if (eventPair != null)
            {
                LogBookEntryWebItem before = _logBookEntryWebModelConverter.Convert(eventPair.GetPreEventEntry());
                LogBookEntryWebItem after = _logBookEntryWebModelConverter.Convert(eventPair.GetPostEventEntry());
                DateTimeWrapper time = eventPair.GetPreEventEntry()?.Timestamp ?? eventPair.GetPostEventEntry()?.Timestamp ?? eventPair.GetDate() ?? test.GetStartDate();
                pairs.Add(new Pair(new MeasurementPair(time, before, after)));
            }

            Bg threshold = test.GetBgThreshold();
            return new TestingInPairs(test.GetUUID(), test.GetStartDate(), ConvertReminderType(test.GetReminderType()),
                                      WebStructuredTest.EStructuredTestType.PAIR, ConvertStatus(test.GetStatus(), test.IsCompleted()),
                                      ConvertEventType(test.GetEventType(), test.GetEventSubtype()), pairs, test.GetEventSubtype(),
                                      test.GetResponse1(), test.GetResponse2(), test.GetResponse3(),
                                      threshold == null ? (decimal?)null : threshold.ValueInMgdl());
        }

        /// <summary>
        /// Each meal gives its before and after readings, bedtime only its one reading; a pair is
        /// timed at the test's time for it on the day's date.
        /// </summary>
        private WebDay ConvertDay(ThreeDayTest test, DomainDay day)
        {
            return new WebDay(ConvertPair(day, test.GetBreakfastTime(), BgEvent.BreakfastBefore, BgEvent.BreakfastAfter),
                              ConvertPair(day, test.GetLunchTime(), BgEvent.LunchBefore, BgEvent.LunchAfter),
                              ConvertPair(day, test.GetDinnerTime(), BgEvent.DinnerBefore, BgEvent.DinnerAfter),
                              ConvertPair(day, test.GetBedTime(), BgEvent.Bedtime, null));
        }

        private MeasurementPair ConvertPair(DomainDay day, Time time, BgEvent beforeType, BgEvent? afterType)
        {
            LogBookEntry before = day.GetEntryByEventType(beforeType);
            LogBookEntry after = afterType.HasValue ? day.GetEntryByEventType(afterType.Value) : null;
            if (before == null && after == null)
            {
                return null;
            }
            DateTimeWrapper pairTime = day.GetDate() != null && time != null
                ? day.GetDate().Mutate(hour: time.Hours, minute: time.Minutes, second: 0, millisecond: 0)
                : (before ?? after).Timestamp;
            return new MeasurementPair(pairTime, _logBookEntryWebModelConverter.Convert(before), _logBookEntryWebModelConverter.Convert(after));
        }

        private static e_ReminderType ConvertReminderType(StructuredTestReminderType reminderType)
        {
            switch (reminderType)
            {
                case StructuredTestReminderType.All:
                    return e_ReminderType.All;
                case StructuredTestReminderType.Post:
                    return e_ReminderType.PostOnly;
                default:
                    return e_ReminderType.None;
            }
        }

        /// <summary>
        /// A test that has ended counts as completed only when all its days or pairs are done.
        /// </summary>
        private static e_TestStatus ConvertStatus(StructuredTestStatus status, bool isCompleted)
        {
            switch (status)
            {
                case StructuredTestStatus.SCHEDULED:
                    return e_TestStatus.Scheduled;
                case StructuredTestStatus.ACTIVE:
                    return e_TestStatus.Running;
                case StructuredTestStatus.PAST:
                    return isCompleted ? e_TestStatus.Completed : e_TestStatus.Stopped;
                default:
                    return e_TestStatus.Stopped;
            }
        }

        /// <summary>
        /// A meal event is named by its subtype (breakfast, lunch or dinner); an event type the web
        /// model does not know gives null.
        /// </summary>
        private static e_EventType1? ConvertEventType(StructuredTestEventType? eventType, string eventSubtype)
        {
            switch (eventType)
            {
                case StructuredTestEventType.EXERCISE:
                    return e_EventType1.Exercise;
                case StructuredTestEventType.INSULIN:
                    return e_EventType1.Insulin;
                case StructuredTestEventType.HIGH_BG:
                    return e_EventType1.High_bG;
                case StructuredTestEventType.LOW_BG:
                    return e_EventType1.Low_bG;
                case StructuredTestEventType.MEAL:
                    e_EventType1 meal;
                    return Enum.TryParse(eventSubtype, true, out meal) ? meal : (e_EventType1?)null;
                default:
                    return null;
            }
        }
    }
}
