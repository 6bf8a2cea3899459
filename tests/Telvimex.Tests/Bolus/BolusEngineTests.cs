/*
 * Builds advice records, seals them with a CRC and hands them to the two JNI bolus engines, then
 * checks the returned advice against figures worked out from each record's ratios and targets.
 * Each test sets any history record, then the current record, then calls
 * ComputeRecommendedTotalBolus. Seal must run after the last field is set, or the engine refuses
 * the record.
 */
using Com.Telvimex.Reusable.Application;
using Xunit;

namespace Telvimex.Tests.Bolus
{
    /// <summary>
    /// The bolus engine through the JNI binding, called as the platform calculators call it.
    /// </summary>
    public class BolusEngineTests
    {
        // A record at 2013-11-05 08:32 with the first time block of the regression scenarios.
        private static AdvRec_Or_HistoryRec_IN Record(int hours, int minutes, float bg, float carbs)
        {
            // RecordContents sets bit 0 when a blood glucose value is given and bit 1 when carbs
            // are given, so Record(8, 32, 130, 15) gives 3 and Record(6, 2, 200, 0) gives 1.
            var record = new AdvRec_Or_HistoryRec_IN
            {
                StartYear = 13, StartMonth = 11, StartDay = 5, StartHours = (sbyte)hours, StartMinutes = (sbyte)minutes,
                RecordContents = (short)((bg > 0 ? 1 : 0) | (carbs > 0 ? 2 : 0)),
                Concentration = bg, CarbAmount = carbs,
                CarbRatioInsulin = 49.4f, CarbRatioCarb = 214, InsulinSensitivityInsulin = 21.9f, InsulinSensitivitybG = 236,
                SnackLimit = 22, MealRise = 89, ActingTime = 195, OffsetTime = 150
            };
            // The tests take the target as the midpoint of these two bounds: (87 + 257) / 2 = 172.
            record.SetbGLowerTarget(87);
            record.SetbGUpperTarget(257);
            return record;
        }

        private static void Seal(AdvRec_Or_HistoryRec_IN record)
        {
            // CRC-16 over BuildByteArray, taken low bit first with 0x8408 (the bit-reversed
            // 0x1021), starting at 0xFFFF, with no final inversion. A field changed after this
            // call leaves Crc stale, which the last test relies on.
            ushort crc = 0xFFFF;
            foreach (byte b in record.BuildByteArray())
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0x8408) : (ushort)(crc >> 1);
            }
            // The unchecked cast keeps all 16 bits when the value is above short.MaxValue, so
            // 0xFFFF becomes -1.
            record.Crc = unchecked((short)crc);
        }

        [Fact]
        public void BothEnginesGiveScenarioOneCorrectionTowardTargetAndMealFromCarbRatio()
        {
            // Each engine gets a freshly built and sealed record and is held to the same figures.
            foreach (IBolusCalculatorJNI engine in new IBolusCalculatorJNI[] { new BolusCalculatorJNI1(), new BolusCalculatorJNI2() })
            {
                var current = Record(8, 32, 130, 15);
                Seal(current);
                Assert.Equal(0, engine.SetBolusAdviceCurrentRecord(current));
                var output = new AdvRec_OUT();
                Assert.Equal(0, engine.ComputeRecommendedTotalBolus(output));

                // 130 mg/dL against the middle of 87..257 (172), at 21.9 U per 236 mg/dL; 15 g at 49.4 U per 214 g.
                Assert.Equal(-42 * 21.9f / 236, output.RecommendedCorrectionBolus, 4);
                Assert.Equal(15 * 49.4f / 214, output.RecommendedMealBolus, 4);
                // A correction of about -3.898 U and a meal bolus of about 3.463 U sum to about
                // -0.435 U, yet the expected total is 0.
                Assert.Equal(0f, output.RecommendedTotalBolus);
                Assert.Equal(172f, output.CurrentTarget);
                // The input records set only bits 0 and 1, and the output is expected to carry bit
                // 2 as well.
                Assert.Equal(7, output.RecordContents & 7);
                // The output's stored CRC must equal the one computed over it.
                Assert.Equal(output.CalculatedCrc, output.Crc);
            }
        }

        [Fact]
        public void CorrectionInsulinStillActingRaisesTheAllowedBgAndLowersTheCorrection()
        {
            var engine = new BolusCalculatorJNI1();
            // 2 U of correction at 06:02: 150 min before 08:32, the offset time, so all of its drop is still to come.
            var history = Record(6, 2, 200, 0);
            history.UserSelectedCorrectionBolus = 2;
            Seal(history);
            Assert.Equal(0, engine.SetBolusAdviceHistoryRecords(history));
            var current = Record(8, 32, 300, 0);
            Seal(current);
            engine.SetBolusAdviceCurrentRecord(current);
            var output = new AdvRec_OUT();
            engine.ComputeRecommendedTotalBolus(output);

            // 2 U at 236 mg/dL per 21.9 U is about 21.55 mg/dL. That makes the allowed level about
            // 193.55 and the correction (300 - 193.55) × 21.9 / 236 about 9.88 U.
            float drop = 2 * 236 / 21.9f;
            Assert.Equal(-drop, output.CorrectionDeltabG, 3);
            Assert.Equal(172 + drop, output.CurrentlyAllowedbG, 3);
            Assert.Equal((300 - 172 - drop) * 21.9f / 236, output.RecommendedCorrectionBolus, 4);

            // 45 min later the record is 195 min old, the acting time: its insulin no longer counts.
            engine.ResetBolusAdviceCurrentRecord();
            current = Record(9, 17, 300, 0);
            Seal(current);
            engine.SetBolusAdviceCurrentRecord(current);
            engine.ComputeRecommendedTotalBolus(output);
            Assert.Equal(0f, output.CorrectionDeltabG);
            // (300 - 172) × 21.9 / 236 is about 11.88 U, the whole correction with no earlier
            // insulin subtracted.
            Assert.Equal((300 - 172) * 21.9f / 236, output.RecommendedCorrectionBolus, 4);
        }

        [Fact]
        public void CorruptOrOutOfRangeRecordsAreRefusedWithTheirStatusCodes()
        {
            var engine = new BolusCalculatorJNI2();
            var current = Record(8, 32, 130, 15);
            Seal(current);
            // Changing a field after Seal makes the stored CRC wrong, and the record is refused
            // with 0x0A.
            current.CarbAmount = 16;
            Assert.Equal(0x0A, engine.SetBolusAdviceCurrentRecord(current));

            // 300 g of carbs is accepted by the set call. The computation then returns 0x13 with
            // no meal bolus, while the output's CRC still agrees.
            current = Record(8, 32, 130, 300);
            Seal(current);
            Assert.Equal(0, engine.SetBolusAdviceCurrentRecord(current));
            var output = new AdvRec_OUT();
            Assert.Equal(0x13, engine.ComputeRecommendedTotalBolus(output));
            Assert.Equal(0f, output.RecommendedMealBolus);
            Assert.Equal(output.CalculatedCrc, output.Crc);
        }
    }
}
