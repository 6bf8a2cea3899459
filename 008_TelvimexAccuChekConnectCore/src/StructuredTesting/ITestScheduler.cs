/*
 * Drives the lifecycle of structured tests. It completes finished three-day and tip tests, starts
 * pending ones, stops and expires active tests, and extends a three-day test by a Day. It also
 * checks whether a new test would overlap existing ones. Most operations return bools, while the
 * expiry methods return Day or EventPair collections.
 */
namespace Telvimex.AccuChekConnect.Core.StructuredTesting
{
    using System.Collections.Generic;
    using Telvimex.AccuChekConnect.Core.DomainModel;

    public interface ITestScheduler
    {
        bool CompleteFinishedThreeDay();
        bool CompleteFinishedTip();
        bool StartPendingTests();

        void StopRemindersForTest(StructuredTest structuredTest);

        void StopActiveThreeDay();
        IEnumerable<Day> ExpireDays();
        bool ExpireActiveThreeDay();
        List<EventPair> ExpirePairs();
        void StopActiveTip();

        bool CanExtendActiveThreeDay();
        bool ExtendActiveThreeDay(Day day);

        bool WillStartingThreeDayOverlapActiveTip();

        bool WillTipOverlapScheduledThreeDay();
        bool WillTestOverlapExistingRegiments(DateTimeWrapper startTime);
    }
}
