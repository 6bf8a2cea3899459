using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Xunit;

namespace Telvimex.Tests.Core
{
    public class ThreeDayTestProgressTests
    {
        private static readonly Time Breakfast = new Time(7, 0);

        private static ThreeDayTest TestStartedDaysAgo(int daysAgo, params int[] entriesPerDay)
        {
            var start = DateTimeWrapper.Now.AddDays(-daysAgo);
            var test = new ThreeDayTest(start, null, Breakfast, new Time(12, 0), new Time(19, 0), new Time(22, 0),
                StructuredTestReminderType.All, StructuredTestStatus.ACTIVE);
            var days = new List<Day>();
            for (var number = 1; number <= ThreeDayTest.NumberOfDays; number++)
            {
                var day = new Day(1, number, start.AddDays(number - 1));
                day.SetEntries(Enumerable.Range(0, entriesPerDay[number - 1])
                    .Select(_ => new LogBookEntry(new TestDisplayUnits()) { StructuredTestType = StructuredTestType.ThreeDay })
                    .ToList());
                days.Add(day);
            }
            test.SetDays(days);
            return test;
        }

        [Fact]
        public void ADayCountsOnlyOnceItHasFiveEntriesAndIsLocked()
        {
            // all three days are more than 22 hours old, so all are locked
            Assert.True(TestStartedDaysAgo(5, 5, 5, 5).IsCompleted());
            Assert.False(TestStartedDaysAgo(5, 5, 4, 5).IsCompleted());
            Assert.Equal(2, TestStartedDaysAgo(5, 5, 4, 5).GetCompletedDayCount());

            // the last day started an hour ago: it has its five entries but is still open
            var running = TestStartedDaysAgo(2, 5, 5, 5);
            Assert.False(running.IsCompleted());
            Assert.Equal(3, running.GetCurrentDay().GetDayNumber());
        }

        [Fact]
        public void TheCurrentDayMovesOnWhenTheDayWithTheLastEntryIsLocked()
        {
            // day 1 has entries and is locked, day 2 has none yet
            Assert.Equal(2, TestStartedDaysAgo(3, 3, 0, 0).GetCurrentDay().GetDayNumber());
            // a locked last day leaves no current day
            Assert.Null(TestStartedDaysAgo(5, 5, 5, 5).GetCurrentDay());
        }
    }
}
