/*
 * Regression case two: a 170 mg/dL reading with a 25 g meal at 08:32, acting and offset time both
 * 4 h 30 min, checked against eight time blocks. It expects no correction, a meal bolus of 5.5 and
 * a total of 5.5, so the total equals the meal part alone. Execute in the base class drives the
 * run.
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
    public class CalculatorRegressionTestTwo : CalculatorRegressionTest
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
            get { return 0.0f; }
        }

        protected override float ExpectedRecommendedMealBolus
        {
            get { return 5.5f; }
        }

        protected override float ExpectedRecommendedTotalBolus
        {
            get { return 5.5f; }
        }

        public CalculatorRegressionTestTwo(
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
            // Acting and offset time are equal here, unlike case one's 3 h 15 min and 2 h 30 min.
            bolusSettings.ActingTime = new TimeSpan(4, 30, 0);
            bolusSettings.OffsetTime = new TimeSpan(4, 30, 0);
            bolusSettings.BolusIncrement = 0.5f;
        }

        /// <summary>
        /// Same blocks as case one except the lower bounds at minutes 660 (110) and 720 (113). The
        /// 08:32 entry is minute 512, before the 540 block starts.
        /// </summary>
        protected override IEnumerable<TimeBlock> BuildTimeBlocks()
        {
            yield return MakeTimeBlock(0, 87, 257, 49.4f, 214, 21.9f, 236);
            yield return MakeTimeBlock(540, 122, 257, 3.5f, 67, 16.8f, 391);
            yield return MakeTimeBlock(600, 80, 216, 11.8f, 184, 47.5f, 482);
            yield return MakeTimeBlock(660, 110, 122, 16.4f, 31, 42.6f, 499);
            yield return MakeTimeBlock(720, 113, 271, 15.3f, 34, 12.3f, 205);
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
        /// DomainValue on the entry's existing BgValue object.
        /// </summary>
        protected override LogBookEntry BuildLBE1()
        {
            var entryTime = new DateTimeWrapper(2013, 11, 5, 8, 32, 0);
            return new LogBookEntry(_displayUnits)
            {
                Timestamp = entryTime,
                BgValue = { DomainValue = new Bg(170, BloodGlucoseUnit.MilligramsPerDeciliter) },
                Meal = Meal.WithCarbAmount(new Carb(25, CarbUnit.Grams))
            };
        }
    }
}
