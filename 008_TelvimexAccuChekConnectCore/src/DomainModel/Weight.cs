/*
 * Immutable weight kept in the unit it was created with and converted on read, using 2.20462262
 * lbs per kg. Reads are rounded with midpoints away from zero: kg to one decimal place, lbs to
 * whole pounds. Equals and Validate both compare the rounded kg value.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class Weight : IEquatable<Weight>
    {
        /// <summary>
        /// Bounds of 0 to 454 kg, which is about 1001 lbs.
        /// </summary>
        public static readonly Weight Max = new Weight(454, WeightUnit.Kg);
        public static readonly Weight Min = new Weight(0, WeightUnit.Kg);

        private const int KgDigits = 1;
        private const int LbsDigits = 0;
        private static readonly decimal ConversionFactor = 2.20462262M;
        private readonly decimal _value;
        private readonly WeightUnit _unit;

        public Weight(decimal value, WeightUnit unit)
        {
            _value = value;
            _unit = unit;
        }

        public decimal ValueInKg()
        {
            // Rounded to 0.1 kg; for example 70 lbs gives 31.751 kg, read as 31.8.
            return DisplayRound(ConvertToKg(_value, _unit), WeightUnit.Kg);
        }

        public decimal ValueInLbs()
        {
            // For example, 70 kg is 154.32 lbs, which reads as 154.
            return DisplayRound(ConvertToLbs(_value, _unit), WeightUnit.Lbs);
        }

        private static decimal DisplayRound(decimal value, WeightUnit unit)
        {
            switch (unit)
            {
                case WeightUnit.Kg:
                    return System.Math.Round(value, KgDigits, MidpointRounding.AwayFromZero);
                case WeightUnit.Lbs:
                    return System.Math.Round(value, LbsDigits, MidpointRounding.AwayFromZero);
                default:
                    // Only Kg and Lbs are passed to this method, so the default branch is not
                    // reached from within this class.
                    throw new Exception("Unrecognized bG unit in use.");
            }
        }

        private static decimal ConvertToKg(decimal value, WeightUnit unit)
        {
            switch (unit)
            {
                case WeightUnit.Kg:
                    return value;
                case WeightUnit.Lbs:
                    return value / ConversionFactor;
                default:
                    throw new Exception("Unrecognized weight unit in use.");
            }
        }

        private static decimal ConvertToLbs(decimal value, WeightUnit unit)
        {
            switch (unit)
            {
                case WeightUnit.Kg:
                    return value * ConversionFactor;
                case WeightUnit.Lbs:
                    return value;
                default:
                    throw new Exception("Unrecognized weight unit in use.");
            }
        }

        public bool Equals(Weight other)
        {
            if (other == null)
            {
                return false;
            }

            // Compares rounded kg values, so 154 lbs (69.853, read as 69.9) does not equal 70 kg.
            return ValueInKg().EqualTo(other.ValueInKg());
        }

        public static bool Validate(Weight weight)
        {
            if (weight == null)
            {
                return true;
            }

            // A null weight counts as valid, and the bounds are inclusive on rounded kg. For
            // example, 1001 lbs is 454.046 kg, which rounds to 454.0 and passes.
            return Min.ValueInKg() <= weight.ValueInKg() && weight.ValueInKg() <= Max.ValueInKg();
        }
    }
}
