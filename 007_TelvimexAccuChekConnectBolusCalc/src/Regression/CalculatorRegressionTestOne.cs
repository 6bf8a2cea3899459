/*
 * Regression case one: a 130 mg/dL reading with a 15 g meal at 08:32, acting time 3 h 15 min and
 * offset 2 h 30 min, checked against eight time blocks. It expects a correction of -4.0, a meal
 * bolus of 3.5 and a total of 0.0. Since -4.0 + 3.5 is -0.5, the case only passes if the total is
 * not reported as that raw negative sum. Execute in the base class drives the run.
 */
using System;
using System
    .Collections
    .Generic;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.BolusCalculator.Regression
{
    public class CalculatorRegressionTestOne : CalculatorRegressionTest
    {
        private readonly IDisplayUnits _displayUnits;

        /// <summary>
        /// Each read builds a new wrapper; it is kept equal to the timestamp in BuildLBE1, because
        /// one sets the calculator clock and the other stamps the entry.
        /// </summary>
        protected override DateTimeWrapper EntryTime
        {
            get { return new DateTimeWrapper(2013, 11, 5, 8, 32, 0); }
        }

        protected override float ExpectedRecommendedCorrectionBolus
        {
            get { return -4.0f; }
        }

        protected override float ExpectedRecommendedMealBolus
        {
            get { return 3.5f; }
        }

        protected override float ExpectedRecommendedTotalBolus
        {
            get { return 0.0f; }
        }

        public CalculatorRegressionTestOne(
            DualBolusCalculator dualBolusCalculator,
            IDisplayUnits displayUnits)
            :
                base(dualBolusCalculator)
        {
            _displayUnits = displayUnits;
        }

        protected override void SetBolusAdvancedSettings(BolusSettings bolusSettings)
        {
            bolusSettings.SnackSize = 22.0;
            bolusSettings.ActingTime = new TimeSpan(3, 15, 0);
            bolusSettings.OffsetTime = new TimeSpan(2, 30, 0);
            bolusSettings.BolusIncrement = 0.5f;
        }

        /// <summary>
        /// Blocks start at minutes 0 to 960 in ascending order. The 08:32 entry is minute 512,
        /// before the 540 block starts. The lower bounds at 660 and 720 are one below those in case
        /// two.
        /// </summary>
        protected override IEnumerable<TimeBlock> BuildTimeBlocks()
        {
            yield return MakeTimeBlock(0, 87, 257, 49.4f, 214, 21.9f, 236);
            yield return MakeTimeBlock(540, 122, 257, 3.5f, 67, 16.8f, 391);
            yield return MakeTimeBlock(600, 80, 216, 11.8f, 184, 47.5f, 482);
            yield return MakeTimeBlock(660, 109, 122, 16.4f, 31, 42.6f, 499);
            yield return MakeTimeBlock(720, 112, 271, 15.3f, 34, 12.3f, 205);
            yield return MakeTimeBlock(840, 120, 292, 41.9f, 171, 22.4f, 759);
            yield return MakeTimeBlock(900, 90, 158, 16.7f, 169, 48.7f, 809);
            yield return MakeTimeBlock(960, 71, 233, 16.4f, 182, 45.2f, 393);
        }

        /// <summary>
        /// Empty exercise and health lists keep those inputs out of this case; the same list
        /// instance given to SetBolusSettings is passed here.
        /// </summary>
        protected override RecommendationSettings BuildRecommendationSettings(LogBookEntry entry, BolusSettings bs, List<TimeBlock> timeBlocks)
        {
            return new RecommendationSettings
            {
                LogbookEntryUUID = entry.Uuid,
                BolusSettings = bs,
                TimeBlocks = timeBlocks,
                Exercises = new List<ExerciseType>(),
                HealthStates = new List<HealthEvent>()
            };
        }

        /// <summary>
        /// _displayUnits is passed through unchecked. BgValue uses a nested initializer, which sets
        /// DomainValue on the entry's existing BgValue object rather than replacing it.
        /// </summary>
        protected override LogBookEntry BuildLBE1()
        {
            var entryTime = new DateTimeWrapper(2013, 11, 5, 8, 32, 0);
            return new LogBookEntry(_displayUnits)
            {
                Timestamp = entryTime,
                BgValue = { DomainValue = new Bg(130, BloodGlucoseUnit.MilligramsPerDeciliter) },
                Meal = Meal.WithCarbAmount(new Carb(15, CarbUnit.Grams))
            };
        }
    }
}
