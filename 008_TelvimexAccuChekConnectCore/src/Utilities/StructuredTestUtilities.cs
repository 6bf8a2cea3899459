namespace Telvimex.AccuChekConnect.Core.Utilities
{
    using Telvimex.AccuChekConnect.Core.DomainModel;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The structured test utilities.
    /// </summary>
    public static class StructuredTestUtilities
    {
        #region Constants
        /// <summary>
        /// Ranks the meal events in their order within a day. Used by GetOrderingForBgEvent.
        /// </summary>
        private readonly static Dictionary<BgEvent, int> EventToOrderDict;
        #endregion

        #region Public methods

        /// <summary>
        /// The get new 3 day test average deltas.
        /// </summary>
        /// <param name="currentTest">
        /// The current test.
        /// </param>
        /// <param name="lastTest">
        /// The last test.
        /// </param>
        /// <returns>
        /// The <see cref="Deltas"/>.
        /// </returns>
        public static Deltas Get3DPDeltas(ThreeDayTest currentTest, ThreeDayTest lastTest)
        {
            // Either test missing yields null rather than zero deltas, so callers must handle
            // null.
            if (currentTest == null || lastTest == null)
            {
                return null;
            }

            decimal currentPreAvg = LogBookEntryCalculator.GetAverageBgValue(currentTest.GetPreEntries());
            decimal lastPreAvg = LogBookEntryCalculator.GetAverageBgValue(lastTest.GetPreEntries());
            // The averages are subtracted as decimals and the difference is then truncated toward
            // zero. Example: 142.7 minus 130.2 is 12.5, giving 12; a difference of -12.5 gives
            // -12.
            int preAvg = (int)(currentPreAvg - lastPreAvg);

            var currentPostAvg = LogBookEntryCalculator.GetAverageBgValue(currentTest.GetPostEntries());
            var lastPostAvg = LogBookEntryCalculator.GetAverageBgValue(lastTest.GetPostEntries());
            int postAvg = (int)(currentPostAvg - lastPostAvg);

            // The third delta uses every entry of each test, not only those outside the pre and
            // post groups.
            var currentOtherAvg = LogBookEntryCalculator.GetAverageBgValue(currentTest.GetAllEntries());
            var lastOtherAvg = LogBookEntryCalculator.GetAverageBgValue(lastTest.GetAllEntries());
            int otherAvg = (int)(currentOtherAvg - lastOtherAvg);

            return new Deltas(preAvg, postAvg, otherAvg);
        }

        /// <summary>
        /// The get new TIP test average deltas.
        /// </summary>
        /// <param name="currentTest">
        /// The current test.
        /// </param>
        /// <param name="lastTest">
        /// The last test.
        /// </param>
        /// <returns>
        /// The <see cref="Deltas"/>.
        /// </returns>
        public static Deltas GetTIPDeltas(TipTest currentTest, TipTest lastTest)
        {
            if (currentTest == null || lastTest == null)
            {
                return null;
            }

            // For pairs tests the overall delta covers only the pre and post event entries
            // combined.
            var currentEntries = new List<LogBookEntry>();
            currentEntries.AddRange(currentTest.GetPreEventEntries());
            currentEntries.AddRange(currentTest.GetPostEventEntries());

            var lastEntries = new List<LogBookEntry>();
            lastEntries.AddRange(lastTest.GetPreEventEntries());
            lastEntries.AddRange(lastTest.GetPostEventEntries());

            decimal currentPreAvg = LogBookEntryCalculator.GetAverageBgValue(currentTest.GetPreEventEntries());
            decimal lastPreAvg = LogBookEntryCalculator.GetAverageBgValue(lastTest.GetPreEventEntries());
            int preAvg = (int)(currentPreAvg - lastPreAvg);

            var currentPostAvg = LogBookEntryCalculator.GetAverageBgValue(currentTest.GetPostEventEntries());
            var lastPostAvg = LogBookEntryCalculator.GetAverageBgValue(lastTest.GetPostEventEntries());
            int postAvg = (int)(currentPostAvg - lastPostAvg);

            var currentOtherAvg = LogBookEntryCalculator.GetAverageBgValue(currentEntries);
            var lastOtherAvg = LogBookEntryCalculator.GetAverageBgValue(lastEntries);
            int otherAvg = (int)(currentOtherAvg - lastOtherAvg);

            return new Deltas(preAvg, postAvg, otherAvg);
        }

        /// <summary>
        /// The get upgrade structured tests.
        /// </summary>
        /// <param name="allStructuredTests">
        /// All structured tests.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public static List<StructuredTest> GetUpgradeStructuredTests(List<StructuredTest> allStructuredTests)
        {
            // Fills in missing UUIDs on the same instances that are returned. The input objects
            // change as well, and existing UUIDs are kept.
            return allStructuredTests.Select(
                test => {
                    if (test.GetUUID() == null) {
                        test.SetUUID(System.Guid.NewGuid().ToString());
                    }
                    return test;
                }).ToList();
        }

        /// <summary>
        /// The get number of days to complete.
        /// </summary>
        /// <param name="testStartDate">
        /// The test start date.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public static int GetNumberOfDaysToComplete(DateTimeWrapper testStartDate)
        {
            // A missing start date counts as zero days.
            if (testStartDate == null)
            {
                return 0;
            }

            // Convert.ToInt32 rounds the day count to the nearest whole number, with halves going
            // to even. Example: 2.5 days gives 2 and 3.5 days gives 4. A start date in the future
            // gives a negative count.
            return System.Convert.ToInt32(System.TimeSpan.FromMilliseconds(
                    DateTimeWrapper.Now.TimeInMillisSinceJan1970 - testStartDate.TimeInMillisSinceJan1970)
                .TotalDays);
        }

        /// <summary>
        /// The get ordering for bg event.
        /// </summary>
        /// <param name="evt">
        /// The evt.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public static int GetOrderingForBgEvent(this BgEvent evt)
        {
            // Only the seven meal and bedtime events are mapped. Any other value, such as None,
            // Fasting or a snack event, throws KeyNotFoundException.
            return EventToOrderDict[evt];
        }
        #endregion

        static StructuredTestUtilities()
        {
            EventToOrderDict = new Dictionary<BgEvent, int> {
                {BgEvent.BreakfastBefore, 0},
                {BgEvent.BreakfastAfter, 1},
                {BgEvent.LunchBefore, 2},
                {BgEvent.LunchAfter, 3},
                {BgEvent.DinnerBefore, 4},
                {BgEvent.DinnerAfter, 5},
                {BgEvent.Bedtime, 6}
            };
        }
    }
}
