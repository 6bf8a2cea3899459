/*
 * Drives the lifecycle of structured tests kept in the repositories. It reports overlaps between
 * tests, starts pending tests, invalidates locked but incomplete three-day days, and unlinks
 * entries from expired pairs. It moves tests to PAST on expiry, completion or stop, and extends a
 * three-day test by shifting its days and moving log book entries onto earlier days. Each path
 * that ends a test also stops the alarms and deletes the reminders through StopRemindersForTest.
 * There is no in-memory state beyond the injected services; each public method re-reads the active
 * test from the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Core.StructuredTesting
{
    /// @brief Expires, completes, extends and stops the structured tests (3DP and TIP)
    /// and their reminders.
    public class TestScheduler : ITestScheduler
    {
        /// <summary>
        /// Maximum span in days of a three-day test from its start date, including extensions; the
        /// overlap check adds one day to it.
        /// </summary>
        private const int ThreeDayMaxWindowSize = 5;
        /// <summary>
        /// Maximum span in days of a pair test, used for both overlap checks.
        /// </summary>
        private const int TipMaxWindowSize = 14;
        /// <summary>
        /// Upper bound on how many past tests are loaded for delta tracking.
        /// </summary>
        private const int NumberOfTestsToRetrieve = 100;

        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IStructuredTestReminderRepository _testReminderRepository;
        private readonly IDayRepository _dayRepository;
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly IReminderScheduler _reminderScheduler;
        private readonly IAlarmBuilder _alarmBuilder;
        private readonly IEventTracker _eventTracker;

        public TestScheduler(IStructuredTestRepository structuredTestRepository, IStructuredTestReminderRepository testReminderRepository,
            IDayRepository dayRepository, ILogBookEntryRepository logBookEntryRepository, IReminderScheduler reminderScheduler,
            IAlarmBuilder alarmBuilder, IEventTracker eventTracker)
        {
            _structuredTestRepository = structuredTestRepository;
            _testReminderRepository = testReminderRepository;
            _dayRepository = dayRepository;
            _logBookEntryRepository = logBookEntryRepository;
            _reminderScheduler = reminderScheduler;
            _alarmBuilder = alarmBuilder;
            _eventTracker = eventTracker;
        }

        /// <summary>
        /// Returns true when startTime falls before the active test's latest possible end, which is
        /// the start date plus 6 days for a three-day test or plus 14 days for a pair test. For
        /// example, for a three-day test started on day 0, a new start on day 5 is before day 6 and
        /// overlaps. With no active test or no start date it returns false; another test type keeps
        /// the start date itself as the end.
        /// </summary>
        public bool WillTestOverlapExistingRegiments(DateTimeWrapper startTime)
        {
            var activeStructuredTest = _structuredTestRepository.GetActiveStructuredTest();
            if (activeStructuredTest == null)
            {
                return false;
            }
            var endDate = activeStructuredTest.GetStartDate();
            if (endDate != null)
            {
                switch (activeStructuredTest.Type)
                {
                    case StructuredTestType.ThreeDay:
                        endDate = endDate.Add(TimeSpan.FromDays(ThreeDayMaxWindowSize + 1));
                        break;
                    case StructuredTestType.Pair:
                        {
                            endDate = endDate.Add(TimeSpan.FromDays(TipMaxWindowSize));
                        }
                        break;
                }
                return startTime.Before(endDate);
            }
            return false;
        }

        /// <summary>
        /// True only when a three-day test is ready to start while a pair test is still active.
        /// </summary>
        public bool WillStartingThreeDayOverlapActiveTip()
        {
            if (_structuredTestRepository.GetStartableThreeDayTest() != null
                && _structuredTestRepository.GetActiveTestingInPairsTest() != null)
            {
                return true;
            }
            return false;
        }

        public bool StartPendingTests()
        {
            Logger.Log<TestScheduler>("Checking for any pending tests that should be started");
            // The returned flag tells the executor whether a test began and the graphs need a
            // refresh.
            return _structuredTestRepository.StartPendingTest();
        }

        /// <summary>
        /// Marks each locked but incomplete day of the active three-day test INVALID and saves it
        /// right away, returning those days. Days that are completed or not yet locked are
        /// untouched, and with no active test the list is empty.
        /// </summary>
        public IEnumerable<Day> ExpireDays()
        {
            var activeTest = _structuredTestRepository.GetActiveThreeDayTest();
            var expiredDays = new List<Day>();
            if (activeTest != null)
            {
                foreach (var day in activeTest.GetDays())
                {
                    if (day.IsLocked() && !day.IsCompleted())
                    {
                        expiredDays.Add(day);
                        day.SetStatus(DayStatus.INVALID);
                        _dayRepository.SaveDay(day);
                    }
                }
            }
            return expiredDays;
        }

        public bool ExpireActiveThreeDay()
        {
            Logger.Log<TestScheduler>("Checking for expired ThreeDay tests");
            var activeTest = _structuredTestRepository.GetActiveThreeDayTest();
            // All five conditions must hold. A test without a start date or breakfast time is
            // never expired here, and a completed test is left for CompleteFinishedThreeDay.
            if (activeTest != null
                && activeTest.GetStartDate() != null
                && activeTest.GetBreakfastTime() != null
                && activeTest.IsTodayBeyondTestEndDate()
                && !activeTest.IsCompleted())
            {
                activeTest.SetStatus(StructuredTestStatus.PAST);
                _structuredTestRepository.SaveStructuredTest(activeTest);
                StopRemindersForTest(activeTest);
                return true;
            }
            return false;
        }

        public bool CompleteFinishedThreeDay()
        {
            Logger.Log<TestScheduler>("Checking for ThreeDays tests that should be completed");
            var activeTest = _structuredTestRepository.GetActiveThreeDayTest();
            // Completion is judged by the test itself; this method only finalizes it, saves it and
            // records it.
            if (activeTest != null && activeTest.IsCompleted())
            {
                CompleteStructuredTest(activeTest);
                return true;
            }
            return false;
        }

        private void Track3DPDeltas()
        {
            var tests = _structuredTestRepository.GetThreeDayTests(NumberOfTestsToRetrieve).ToList();
            if (tests.Count < 2)
            {
                return;
            }
            ThreeDayTest testWithmissingResults = null;
            foreach (var test in tests.Where(test => test.IsCompleted()))
            {
                if (testWithmissingResults != null)
                {
                    break;
                }
                testWithmissingResults = test;
            }
        }

        private void TrackTIPDeltas()
        {
            var tests = _structuredTestRepository.GetTipTests(NumberOfTestsToRetrieve).ToList();
            if (tests.Count < 2)
            {
                return;
            }
            TipTest testWithmissingResults = null;
            foreach (var test in tests.Where(test => test.IsCompleted()))
            {
                if (testWithmissingResults != null)
                {
                    break;
                }
                testWithmissingResults = test;
            }
        }

        /// <summary>
        /// Sets PAST and stops the reminders before the subtype-specific save. Each subtype then
        /// records a completion event whose value is the number of days since the start date.
        /// </summary>
        private void CompleteStructuredTest(StructuredTest test)
        {
            test.SetStatus(StructuredTestStatus.PAST);
            StopRemindersForTest(test);
            var testAsThreeDay = test as ThreeDayTest;
            if (testAsThreeDay != null)
            {
                _structuredTestRepository.SaveStructuredTest(testAsThreeDay);
                TrackStructuredTestCompleted("threeDayTestCompleted", StructuredTestUtilities.GetNumberOfDaysToComplete(testAsThreeDay.GetStartDate()));

                Track3DPDeltas();
            }
            else if (test is TipTest)
            {
                var tipTest = (TipTest) test;
                _structuredTestRepository.SaveStructuredTest(tipTest);
                TrackStructuredTestCompleted("tipTestCompleted", StructuredTestUtilities.GetNumberOfDaysToComplete(tipTest.GetStartDate()));

                TrackTIPDeltas();
            }
        }

        /// <summary>
        /// Moves the test forward starting at the given day. That day's entries are unlinked, each
        /// later day's entries move one day earlier, and that day and every later day get
        /// ExtendStartDate and are saved. For example, extending day 1 unlinks day 1's entries,
        /// moves day 2's entries to day 1 and day 3's to day 2, and then shifts all three days.
        /// Returns false for a null day or when the extension would pass the five-day window. With
        /// no active test or no start date it returns true without changes.
        /// </summary>
        public bool ExtendActiveThreeDay(Day day)
        {
            if (day == null)
            {
                return false;
            }
            var dayId = day.GetId();
            var activeTest = _structuredTestRepository.GetActiveThreeDayTest();
            if (activeTest == null || activeTest.GetStartDate() == null)
            {
                return true;
            }
            var sortedTestDays = GetSortedTestDays(activeTest);
            // Indexing assumes the test holds at least three days, sorted by day number.
            var firstDay = sortedTestDays[0];
            var secondDay = sortedTestDays[1];
            var thirdDay = sortedTestDays[2];
            if (ExtendingTestWillGoPastMaxDate(activeTest.GetStartDate(), thirdDay.GetDate()))
            {
                return false;
            }
            var dayNumber = GetDayNumberById(dayId, sortedTestDays);
            if (dayNumber == 1)
            {
                var targetDay = firstDay;
                // The target is emptied first so its own entries are not mixed with the entries
                // moved in from the next day.
                UnlinkEntriesFrom(targetDay);
                CopyThreeDayEntries(secondDay, targetDay);
                // The order matters: day 2's entries move to day 1 before day 3's entries move to
                // day 2. Reversed, day 3's entries would be carried along onto day 1.
                CopyThreeDayEntries(thirdDay, secondDay);
                ExtendAndSaveDays(firstDay, secondDay, thirdDay);
            }
            else if (dayNumber == 2)
            {
                var targetDay = secondDay;
                UnlinkEntriesFrom(targetDay);
                CopyThreeDayEntries(thirdDay, targetDay);
                ExtendAndSaveDays(secondDay, thirdDay);
            }
            else if (dayNumber == 3)
            {
                var targetDay = thirdDay;
                UnlinkEntriesFrom(targetDay);
                ExtendAndSaveDays(thirdDay);
            }
            // The reminder is extended for every day number, including 0, which changes no days.
            ExtendReminderForTest(activeTest);
            return true;
        }

        /// <summary>
        /// Uses the same window check as ExtendActiveThreeDay, without changing anything. It
        /// returns false when there is no active test or no start date.
        /// </summary>
        public virtual bool CanExtendActiveThreeDay()
        {
            var activeTest = _structuredTestRepository.GetActiveThreeDayTest();
            if (activeTest == null)
            {
                return false;
            }
            var testStartDate = activeTest.GetStartDate();
            if (testStartDate == null)
            {
                return false;
            }
            var sortedTestDays = GetSortedTestDays(activeTest);
            var thirdDay = sortedTestDays[2];
            return !ExtendingTestWillGoPastMaxDate(testStartDate, thirdDay.GetDate());
        }

        /// <summary>
        /// An extension is refused when day three plus one day lands after start plus five days.
        /// For a start on day 0, day three on day 4 gives day 5, not after day 5, so it is allowed;
        /// day three on day 5 gives day 6, which is refused.
        /// </summary>
        private bool ExtendingTestWillGoPastMaxDate(DateTimeWrapper testDate, DateTimeWrapper dayThreeDate)
        {
            var maxTestEndDate = testDate.Add(TimeSpan.FromDays(ThreeDayMaxWindowSize));
            var maxDayThreeDate = dayThreeDate.Add(TimeSpan.FromDays(1));
            return maxDayThreeDate.After(maxTestEndDate);
        }

        private void UnlinkEntriesFrom(Day target)
        {
            _logBookEntryRepository.UnlinkAllEntriesFromDay(target);
        }

        private void ExtendAndSaveDays(params Day[] days)
        {
            foreach (var day in days)
            {
                day.ExtendStartDate();
                _dayRepository.SaveDay(day);
            }
        }

        /// <summary>
        /// Moves rather than copies: each entry's DayId is rewritten to the target day and saved,
        /// which leaves the source day without those entries.
        /// </summary>
        private void CopyThreeDayEntries(Day from, Day to)
        {
            var oldEntries = _logBookEntryRepository.GetEntriesForDay(from.GetId());
            foreach (var entry in oldEntries)
            {
                entry.DayId = to.GetId();
                _logBookEntryRepository.Save(entry);
            }
        }

        private List<Day> GetSortedTestDays(ThreeDayTest activeTest)
        {
            return activeTest.GetDays().OrderBy(day => day.GetDayNumber()).ToList();
        }

        /// <summary>
        /// Yields 0 when no day has that id, which matches none of the branches in
        /// ExtendActiveThreeDay.
        /// </summary>
        private int GetDayNumberById(int dayId, IEnumerable<Day> days)
        {
            return days.Where(day => day.GetId() == dayId)
                .Select(day => day.GetDayNumber())
                .FirstOrDefault();
        }

        public void StopActiveThreeDay()
        {
            var activeThreeDayTest = _structuredTestRepository.GetActiveThreeDayTest();
            if (activeThreeDayTest == null)
            {
                return;
            }
            activeThreeDayTest.SetStatus(StructuredTestStatus.PAST);
            _structuredTestRepository.SaveStructuredTest(activeThreeDayTest);
            StopRemindersForTest(activeThreeDayTest);
        }

        public void StopActiveTip()
        {
            Logger.Log<TestScheduler>("Canceling Active TIP to allow 3DP to start");
            // After the pair test ends, pending tests are started, so a waiting three-day test can
            // begin in the same call.
            var currentTest = _structuredTestRepository.GetActiveTestingInPairsTest();
            if (currentTest == null)
            {
                return;
            }
            currentTest.SetStatus(StructuredTestStatus.PAST);
            _structuredTestRepository.SaveStructuredTest(currentTest);
            StopRemindersForTest(currentTest);
            StartPendingTests();
        }

        private void ExtendReminderForTest(StructuredTest test)
        {
            // Moves the stored reminder's end date out and saves it, then asks the reminder
            // scheduler to schedule its notification again.
            var oldReminder = _testReminderRepository.GetReminderForTest(test);
            if (oldReminder != null)
            {
                oldReminder.ExtendEndDate();
                _testReminderRepository.SaveForTest(oldReminder);
            }
            _reminderScheduler.ScheduleNotificationForTest(oldReminder);
        }

        /// @brief Stops and deletes all reminders belonging to the given structured test.
        public void StopRemindersForTest(StructuredTest test)
        {
            Logger.Log<TestScheduler>("Stopping Reminders for " + test);
            // Scans every stored structured-test reminder and keeps those whose IsReminderForTest
            // matches. The alarm is stopped before the reminder record is deleted.
            var reminders = _testReminderRepository.GetStructuredTestReminders();
            foreach (var reminder in reminders)
            {
                if (reminder.IsReminderForTest(test))
                {
                    Logger.Log<TestScheduler>("Found Reminder for test Reminder="+reminder.GetId());
                    _alarmBuilder.StopNotificationForTest(reminder);
                    _testReminderRepository.DeleteForTest(reminder);
                }
            }
        }

        public List<EventPair> ExpirePairs()
        {
            Logger.Log<TestScheduler>("Checking for any TIP pairs that should expire");
            var activeTest = _structuredTestRepository.GetActiveTestingInPairsTest();
            var expiredPairs = new List<EventPair>();
            if (activeTest != null)
            {
                // Only locked, incomplete pairs qualify. Their entries are unlinked and the pairs
                // are returned for the error message; the pair status itself is not changed here.
                var expirablePairs = activeTest.GetEventPairs().Where(pair => pair.IsLocked() && !pair.IsCompleted());
                foreach (var pair in expirablePairs)
                {
                    //Keep track of the expired pairs to show the proper error message.
                    expiredPairs.Add(pair);
                    //Unlink the entries from this pair, since the pair has expired.
                    UnlinkEntriesFrom(pair);
                }
            }
            return expiredPairs;
        }

        public bool CompleteFinishedTip()
        {
            Logger.Log<TestScheduler>("Checking for any TIPs that should be completed");
            var activeTipTest = _structuredTestRepository.GetActiveTestingInPairsTest();
            // Like CompleteFinishedThreeDay, this relies on the test's own IsCompleted and then
            // runs the shared completion path.
            if (activeTipTest != null && activeTipTest.IsCompleted())
            {
                Logger.Log<TestScheduler>("Test Complete!");
                CompleteStructuredTest(activeTipTest);
                return true;
            }
            Logger.Log<TestScheduler>("Test not completed");
            return false;
        }

        public bool WillTipOverlapScheduledThreeDay()
        {
            // Checks whether a pair test started now could still be running when the scheduled
            // three-day test begins, that is, whether that start is before now plus 14 days. With
            // no scheduled test or no start date it returns false.
            var threeDayTest = _structuredTestRepository.GetScheduledThreeDayTest();
            if (threeDayTest != null)
            {
                var threeDayStartDate = threeDayTest.GetStartDate();
                if (threeDayStartDate != null)
                {
                    var tipMaxTestEndDate = DateTimeWrapper.Now.Add(TimeSpan.FromDays(TipMaxWindowSize));
                    return threeDayStartDate.Before(tipMaxTestEndDate);
                }
            }
            return false;
        }

        private void TrackStructuredTestCompleted(string testType, int daysToComplete)
        {
            // Writes the same values to the log and to the event tracker: "metrics" twice, then
            // the test type and the number of days to complete.
            Logger.Log<TestScheduler>("metrics->metrics->" + testType + "->" + daysToComplete);
            _eventTracker.TrackEvent("metrics", "metrics", testType, daysToComplete);
        }
    }
}
