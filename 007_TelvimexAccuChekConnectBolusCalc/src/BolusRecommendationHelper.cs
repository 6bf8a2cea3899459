/*
 * Rounds insulin amounts to a bolus increment, taken from the bolus settings when they define one
 * and otherwise from the instrument defaults. With an increment below 1, a value is scaled by the
 * reciprocal, rounded half away from zero, and scaled back. Otherwise it is rounded to a whole
 * number.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    public class BolusRecommendationHelper
    {
        private readonly double mBolusIncrement;
        private readonly double mIncrementCoeff;

        /// <summary>
        /// A null settings object, or one without a BolusIncrement, falls back to the defaults'
        /// increment.
        /// </summary>
        public BolusRecommendationHelper(BolusSettings bolusSettings, UserSettingsDefaults defaults)
        {
            if (bolusSettings != null && bolusSettings.BolusIncrement.HasValue)
            {
                mBolusIncrement = bolusSettings.BolusIncrement.Value;
            }
            else
            {
                mBolusIncrement = defaults.BolusIncrement;
            }

            // Reciprocal of the increment, so 0.5 gives 2 and a value times the coefficient counts
            // increments.
            mIncrementCoeff = 1/mBolusIncrement;
        }

        public virtual double ApplyRoundingRules(object value)
        {
            if (mBolusIncrement < 1)
            {
                // With an increment of 0.5, 2.3 becomes 4.6, rounds to 5 and divides back to 2.5.
                // The value goes through ToString and double.Parse, so it must print as a
                // parseable number.
                return RoundHalfUpAwayFromZero(double.Parse(value.ToString())*mIncrementCoeff)/mIncrementCoeff;
            }
            return RoundHalfUpAwayFromZero(double.Parse(value.ToString()));

        }

        public virtual float ApplyRoundingRules(float value)
        {
            if (mBolusIncrement < 1)
            {
                return (float)(RoundHalfUpAwayFromZero(value * mIncrementCoeff) / mIncrementCoeff);
            }
            return RoundHalfUpAwayFromZero(value);
        }

        public virtual bool DoesInsulinRequireDecimals()
        {
            return mBolusIncrement < 1;
        }

        /// <summary>
        /// http://programmers.stackexchange.com/questions/128370/rounding-half-up-towards-infinity-but-what-about-negative-values
        /// </summary>
        private int RoundHalfUpAwayFromZero(float f)
        {
            if (float.IsNaN(f))
            {
                return 0;
            }
            if (f >= 0)
            {
                return (int)Math.Floor(f + 0.5f);
            }
            // Negative halves move away from zero: -2.5 gives Ceiling(-3.0) = -3. A NaN input was
            // already mapped to 0 above.
            return (int)Math.Ceiling(f - 0.5f);
        }

        /// <summary>
        /// http://programmers.stackexchange.com/questions/128370/rounding-half-up-towards-infinity-but-what-about-negative-values
        /// </summary>
        private int RoundHalfUpAwayFromZero(double f)
        {
            if (double.IsNaN(f))
            {
                return 0;
            }
            if (f >= 0)
            {
                return (int)Math.Floor(f + 0.5);
            }
            return (int)Math.Ceiling(f - 0.5);
        }
    }
}
