/*
 * Checks how BgRangeCalculator sorts glucose values against hypo, low and high targets of 70, 80
 * and 180 mg/dL. It also checks that three-day structured-test entries use the pre- or post-meal
 * target pair the settings delegates return.
 */
using System;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Xunit;

namespace Telvimex.Tests.Core
{
    public class BgRangeCalculatorTests
    {
        /// <summary>
        /// Shorthands for readings in each unit.
        /// </summary>
        private static Bg Mgdl(decimal value) => new Bg(value, BloodGlucoseUnit.Mgdl);
        private static Bg Mmol(decimal value) => new Bg(value, BloodGlucoseUnit.Mmoll);

        /// <summary>
        /// Three-day targets are delegates taking a pre-meal flag: true gives 90 to 130 mg/dL,
        /// false gives 100 to 160 mg/dL.
        /// </summary>
        private readonly BgRangeCalculator _calculator = new BgRangeCalculator(SettingsDouble.Create(new Dictionary<string, object>
        {
            { "BgTargetHypo", Mgdl(70) },
            { "BgTargetLow", Mgdl(80) },
            { "BgTargetHigh", Mgdl(180) },
            { "GetThreeDayBgTargetLow", new Func<bool, Bg>(isPre => isPre ? Mgdl(90) : Mgdl(100)) },
            { "GetThreeDayBgTargetHigh", new Func<bool, Bg>(isPre => isPre ? Mgdl(130) : Mgdl(160)) },
        }));

        [Fact]
        public void LowerBoundsAreExclusiveAndTheHighBoundInclusive()
        {
            // Traced: 69 is under the hypo limit (Hypo), 70 and 79 sit from the hypo limit up to
            // below the low target (Low), 80 to 180 is InRange, and 181 is High. A null reading
            // gives None.
            Assert.Equal(BgRange.Hypo, _calculator.CalculateTargetRange(Mgdl(69)));
            Assert.Equal(BgRange.Low, _calculator.CalculateTargetRange(Mgdl(70)));
            Assert.Equal(BgRange.Low, _calculator.CalculateTargetRange(Mgdl(79)));
            Assert.Equal(BgRange.InRange, _calculator.CalculateTargetRange(Mgdl(80)));
            Assert.Equal(BgRange.InRange, _calculator.CalculateTargetRange(Mgdl(180)));
            Assert.Equal(BgRange.High, _calculator.CalculateTargetRange(Mgdl(181)));
            Assert.Equal(BgRange.None, _calculator.CalculateTargetRange(null));
        }

        [Fact]
        public void MmolValuesAreJudgedByTheirRoundedMgdlValue()
        {
            // 3.9 mmol/L is 70.28 mg/dL, which rounds to the hypo limit itself
            Assert.Equal(BgRange.Low, _calculator.CalculateTargetRange(Mmol(3.9m)));
            // 10 mmol/L is 180.2 mg/dL, which rounds to the high limit
            Assert.Equal(BgRange.InRange, _calculator.CalculateTargetRange(Mmol(10m)));
            // 10.1 mmol/L is about 182 mg/dL, above 180.
            Assert.Equal(BgRange.High, _calculator.CalculateTargetRange(Mmol(10.1m)));
        }

        [Fact]
        public void ThreeDayEntriesUseTheirPreOrPostMealTargets()
        {
            var units = new TestDisplayUnits();
            var before = new LogBookEntry(units) { StructuredTestType = StructuredTestType.ThreeDay, BgEventValue = BgEvent.LunchBefore };
            var after = new LogBookEntry(units) { StructuredTestType = StructuredTestType.ThreeDay, BgEventValue = BgEvent.LunchAfter };
            var plain = new LogBookEntry(units) { BgEventValue = BgEvent.LunchAfter };
            before.BgValue.DomainValue = after.BgValue.DomainValue = plain.BgValue.DomainValue = Mgdl(95);

            // At 95 mg/dL, the pre-meal entry fits 90 to 130, the post-meal entry falls below 100,
            // and the entry that is not part of a three-day test uses the ordinary 80 to 180
            // range.
            Assert.Equal(BgRange.InRange, _calculator.CalculateRange(before));
            Assert.Equal(BgRange.Low, _calculator.CalculateRange(after));
            Assert.Equal(BgRange.InRange, _calculator.CalculateRange(plain));
        }
    }
}
