/*
 * Collects the fixed limits that bolus advisor settings are checked against, in mg/dL for blood
 * glucose and grams for carbohydrates. The ratio limits are not written out; they are computed
 * from denominator values when the class is first used, so changing a denominator moves its ratio
 * bound too.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    public static class BolusAdvisorBoundaryValues
    {
        public static Carb MinSnackSize = new Carb(0, CarbUnit.Grams);
        public static Carb MaxSnackSize = new Carb(24, CarbUnit.Grams);
        public const decimal MaxBolusInsulinMinimum = 0.0M;
        public const decimal MaxBolusInsulinMaximum = 50.0M;

        public static class InsulinSensitivity
        {
            public const decimal MinInsulin = 0.1M;
            public const decimal MaxInsulin = 50.0M;
            public static Bg MinBg = new Bg(1, BloodGlucoseUnit.Mgdl);
            public static Bg MaxBg = new Bg(999, BloodGlucoseUnit.Mgdl);
            public static readonly Bg MinDenominator = new Bg(5, BloodGlucoseUnit.Mgdl);
            /// <summary>
            /// 1 divided by 5 mg/dL gives 0.2 units per mg/dL, the largest allowed ratio. It is
            /// named Min because it comes from the smallest denominator.
            /// </summary>
            public static readonly decimal MinRatioForMgdl = 1 / MinDenominator.ValueInMgdl();
            public static readonly Bg MaxDenominator = new Bg(400, BloodGlucoseUnit.Mgdl);
            /// <summary>
            /// 1 divided by 400 gives 0.0025, the smallest allowed ratio.
            /// </summary>
            public static readonly decimal MaxRatioForMgdl = 1 / MaxDenominator.ValueInMgdl();

            /// <summary>
            /// Accepts ratios from MaxRatioForMgdl to MinRatioForMgdl inclusive. For example, 1
            /// unit per 50 mg/dL gives 0.02 and passes, while 1 unit per 500 mg/dL gives 0.002 and
            /// fails the second check.
            /// </summary>
            public static bool IsInRange(decimal ratio)
            {
                if (ratio > MinRatioForMgdl)
                {
                    return false;
                }

                if (ratio < MaxRatioForMgdl)
                {
                    return false;
                }

                return true;
            }
        }

        public static class TimeBlockTargetRange
        {
            /// <summary>
            /// The lower-target window of 50–140 mg/dL overlaps the upper-target window of 100–270
            /// mg/dL, so range checks alone do not keep the lower target below the upper one.
            /// </summary>
            public static class Lower
            {
                public static Bg Min = new Bg(50, BloodGlucoseUnit.Mgdl);
                public static Bg Max = new Bg(140, BloodGlucoseUnit.Mgdl);
            }

            public static class Upper
            {
                public static Bg Min = new Bg(100, BloodGlucoseUnit.Mgdl);
                public static Bg Max = new Bg(270, BloodGlucoseUnit.Mgdl);
            }
        }

        public static class MealRise
        {
            public static Bg Min = new Bg(30, BloodGlucoseUnit.Mgdl);
            public static Bg Max = new Bg(200, BloodGlucoseUnit.Mgdl);
            public static Bg WarningLimit = new Bg(50, BloodGlucoseUnit.Mgdl);
        }

        public static class CarbRatio
        {
            public const decimal MinInsulin = 0.1M;
            public const decimal MaxInsulin = 50.0M;
            public static readonly Carb MinCarb = new Carb(1, CarbUnit.Grams);
            public static readonly Carb MaxCarb = new Carb(240, CarbUnit.Grams);
            public static readonly Carb MinDenominator = new Carb(1, CarbUnit.Grams);
            /// <summary>
            /// A 1 g denominator gives a ratio of 1, the largest allowed; 150 g below gives about
            /// 0.00667, the smallest.
            /// </summary>
            public static readonly decimal MinRatioForGrams = 1 / MinDenominator.ValueInGram();
            public static readonly Carb MaxDenominator = new Carb(150, CarbUnit.Grams);
            public static readonly decimal MaxRatioForGrams = 1 / MaxDenominator.ValueInGram();

            /// <summary>
            /// Uses the same inclusive window logic as InsulinSensitivity.IsInRange. For example, 1
            /// unit per 10 g gives 0.1 and passes, while 1 unit per 200 g gives 0.005 and fails
            /// even though 200 g is within MaxCarb.
            /// </summary>
            public static bool IsInRange(decimal ratio)
            {
                if (ratio > MinRatioForGrams)
                {
                    return false;
                }

                if (ratio < MaxRatioForGrams)
                {
                    return false;
                }

                return true;
            }
        }

        public static class FixedMealDose
        {
            public const decimal BolusMinimum = 0.0M;
            public const decimal BolusMaximum = 99.9M;
        }
    }
}
