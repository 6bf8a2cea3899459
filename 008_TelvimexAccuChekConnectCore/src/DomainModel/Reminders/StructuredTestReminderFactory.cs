/*
 * Builds StructuredTestReminder objects for three-day and tip (testing-in-pairs) tests, copying
 * the tone, vibration, snooze and subtype settings given at construction. A test whose reminder
 * type is None yields a reminder with no entries. A tip test gets one BgEventReminder at its event
 * time, moved 15 minutes earlier for meals. A three-day test gets four entries (breakfast, lunch,
 * dinner, bedtime), each 15 minutes before its event and kept on or after the first breakfast,
 * plus an end date just before the fourth breakfast.
 */
using System;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Reminders
{
    public class StructuredTestReminderFactory
    {
        /// <summary>
        /// Minutes added to an event time to get its pre-reminder time, that is 15 minutes earlier.
        /// </summary>
        private const int PreOffset = -15;
        private readonly Uri toneUri;
        private readonly bool isVibrating;
        private readonly bool isSnoozing;
        private readonly string subType;

        public StructuredTestReminderFactory(Uri toneUri, bool isVibrating, bool isSnoozing, string subtype)
        {
            this.toneUri = toneUri;
            this.isVibrating = isVibrating;
            this.isSnoozing = isSnoozing;
            this.subType = subtype;
        }

        public StructuredTestReminder RemindersFor(ThreeDayTest currentTest)
        {
            return RemindersFor((StructuredTest)currentTest, BgEvent.None, BgEvent.None);
        }

        public StructuredTestReminder RemindersFor(TipTest currentTest, BgEvent beforeEvent, BgEvent afterEvent)
        {
            return RemindersFor((StructuredTest)currentTest, beforeEvent, afterEvent);
        }

        private StructuredTestReminder RemindersFor(StructuredTest currentTest, BgEvent beforeEvent, BgEvent afterEvent)
        {
            StructuredTestReminder reminders = InitializeReminder(currentTest);

            // If the test is configured with NO reminder type, then the tip
            // will not be able to react.  Return empty reminders now, and
            // calls to the reminder will always return null for NextReminder.
            if (StructuredTestReminderType.None != currentTest.GetReminderType())
            {
                if (currentTest.Type == StructuredTestType.ThreeDay)
                {
                    RemindersForThreeDay(currentTest, reminders);
                }
                else
                {
                    RemindersForTestingInPairs((TipTest)currentTest, reminders, beforeEvent, afterEvent);
                }
            }

            return reminders;
        }

        /// <summary>
        /// The constructor's subtype is applied only to Pair tests whose event is not a meal; other
        /// tests leave it null, so StructuredTestReminder.GetSubType falls back to the active
        /// reminder's subtype.
        /// </summary>
        private StructuredTestReminder InitializeReminder(StructuredTest test)
        {
            var reminder = new StructuredTestReminder();
            reminder.SetStructuredTestId(test.GetId());
            reminder.SetToneUri(toneUri);
            if (test.Type == StructuredTestType.Pair)
            {
                if (test.GetEventType() != StructuredTestEventType.MEAL)
                {
                    reminder.SetSubType(subType);
                }
            }

            reminder.SetSnoozeEnabled(isSnoozing);

            reminder.SetVibrationEnabled(isVibrating);

            return reminder;
        }

        private void RemindersForTestingInPairs(TipTest currentTest, StructuredTestReminder reminders, BgEvent beforeEvent, BgEvent afterEvent)
        {
            DateTimeWrapper preTipTime = currentTest.StartDate;
            // Keeps the start date but sets the test's event hour and minute with zero seconds and
            // milliseconds; for a meal event at 12:30 the pre tip time then becomes 12:15.
            preTipTime = preTipTime.Mutate(null, null, null, currentTest.GetEventTime().Hours, currentTest.GetEventTime().Minutes, 0, 0);
            if (currentTest.GetEventType() == StructuredTestEventType.MEAL)
            {
                preTipTime = preTipTime.Add(TimeSpan.FromMinutes(PreOffset));
            }

            BgEventReminder firstReminder = new BgEventReminder();
            firstReminder.SetPreType(beforeEvent);
            firstReminder.SetPostType(afterEvent);
            firstReminder.SetPreSubType(BgEventToStringConverter.Convert(beforeEvent));
            firstReminder.SetPostSubType(BgEventToStringConverter.Convert(afterEvent));
            firstReminder.SetConfiguredTime(preTipTime);

            // Event durations of zero or less fall back to 120 minutes.
            TimeSpan diff = currentTest.GetEventDuration().TotalMinutes > 0 ? currentTest.GetEventDuration() : TimeSpan.FromMinutes(120);
            firstReminder.SetDuration(diff);

            // The pre alarm is on only when the reminder type is All; whether the post alarm is on
            // comes from ShouldBuildPostReminder.
            firstReminder.SetEnablePre(currentTest.GetReminderType() == StructuredTestReminderType.All);
            firstReminder.SetEnablePost(this.ShouldBuildPostReminder(currentTest, afterEvent));
            reminders.Add(firstReminder);
        }

        /// <summary>
        /// Skips the post reminder only for a non-meal event whose after event converts to the same
        /// string as Fasting; every other case builds it.
        /// </summary>
        private bool ShouldBuildPostReminder(TipTest currentTest, BgEvent afterEvent)
        {
            String subTypeToBeLogged = null;
            String fastingSubType = null;

            subTypeToBeLogged = BgEventToStringConverter.Convert(afterEvent);
            fastingSubType = BgEventToStringConverter.Convert(BgEvent.Fasting);
            return !(StructuredTestEventType.NOT_MEAL == currentTest.GetEventType() && (fastingSubType != null && fastingSubType.Equals(subTypeToBeLogged)));
        }

        private void RemindersForThreeDay(StructuredTest currentTest, StructuredTestReminder reminders)
        {
            // The end is three days after the start date at breakfast time, minus 20 minutes: a
            // start day D with breakfast at 07:00 ends at 06:40 on D + 3.
            DateTimeWrapper endTime = GetEndTimeToJustBeforeFourthBreakfast(currentTest.GetStartDate(), currentTest.GetBreakfastTime());
            reminders.SetEndDate(endTime);

            reminders.Add(ReminderFor(currentTest.GetBreakfastTime(), currentTest, BgEvent.BreakfastBefore, BgEvent.BreakfastAfter));
            // The first breakfast pre time; any later entry whose pre time falls before it is
            // moved to the next day.
            DateTimeWrapper mostRecentBreakfast = reminders.GetBgEvent(0).GetConfiguredTime();

            reminders.Add(ReminderFor(currentTest.GetLunchTime(), currentTest, BgEvent.LunchBefore, BgEvent.LunchAfter));
            FixLastBgEventTimeToBeAfterBreakfast(mostRecentBreakfast, reminders);

            reminders.Add(ReminderFor(currentTest.GetDinnerTime(), currentTest, BgEvent.DinnerBefore, BgEvent.DinnerAfter));
            FixLastBgEventTimeToBeAfterBreakfast(mostRecentBreakfast, reminders);

            reminders.Add(ReminderFor(currentTest.GetBedTime(), currentTest, BgEvent.Bedtime, BgEvent.Fasting));
            FixLastBgEventTimeToBeAfterBreakfast(mostRecentBreakfast, reminders);
        }

        /// <summary>
        /// Example: with a breakfast pre time of 06:45 and bedtime at 00:30, the bedtime pre time
        /// is 00:15 on the start day, before breakfast, so it moves to 00:15 the next day.
        /// </summary>
        private void FixLastBgEventTimeToBeAfterBreakfast(DateTimeWrapper breakfastTime, StructuredTestReminder reminders)
        {
            BgEventReminder lastBgEventReminder = reminders.GetBgEvent(reminders.Size() - 1);
            if (lastBgEventReminder.GetConfiguredTime().Before(breakfastTime))
            {
                lastBgEventReminder.SetConfiguredTime(
                        lastBgEventReminder.GetConfiguredTime().Add(TimeSpan.FromDays(1)));

            }
        }

        private DateTimeWrapper GetEndTimeToJustBeforeFourthBreakfast(DateTimeWrapper endTime, Telvimex.AccuChekConnect.Core.Time breakfastTime)
        {
            return endTime.Date
                .Add(TimeSpan.FromDays(3))
                .Mutate(null, null, null, breakfastTime.Hours, breakfastTime.Minutes, null, null)
                .Add(TimeSpan.FromMinutes(-20));
        }

        /// <summary>
        /// The pre time is midnight of the start date plus the event's minutes minus 15, so lunch
        /// at 12:00 gives 11:45.
        /// </summary>
        private BgEventReminder ReminderFor(Telvimex.AccuChekConnect.Core.Time eventTime,
            StructuredTest currentTest, BgEvent preEvent, BgEvent postEvent)
        {
            DateTimeWrapper startTime = currentTest.GetStartDate();
            DateTimeWrapper configuredTime = new DateTimeWrapper(startTime.Year, startTime.Month, startTime.DayOfMonth)
                    .Add(TimeSpan.FromMinutes(eventTime.TotalMinutes() + PreOffset));

            var reminder = new BgEventReminder();
            reminder.SetPreType(preEvent);
            reminder.SetPreSubType(BgEventToStringConverter.Convert(preEvent));
            // A Fasting post type, which only the bedtime entry uses, gets no post subtype and,
            // below, no post alarm.
            if (postEvent != BgEvent.Fasting)
            {
                reminder.SetPostSubType(BgEventToStringConverter.Convert(postEvent));
            }
            reminder.SetPostType(postEvent);
            // Pre alarm when the reminder type is All, and also for the bedtime entry when it is
            // Post, since that entry's post alarm is always off.
            bool enablePre = StructuredTestReminderType.All == currentTest.GetReminderType()
                || (StructuredTestReminderType.Post == currentTest.GetReminderType() 
                    && preEvent == BgEvent.Bedtime);
            reminder.SetEnablePre(enablePre);
            reminder.SetEnablePost(
                    StructuredTestReminderType.None != currentTest.GetReminderType()
                    && (postEvent != BgEvent.Fasting)
            );

            reminder.SetConfiguredTime(configuredTime);
            // Three-day entries use a fixed 120-minute duration whatever the test's event
            // duration.
            reminder.SetDuration(TimeSpan.FromMinutes(120));

            return reminder;
        }
    }
}
