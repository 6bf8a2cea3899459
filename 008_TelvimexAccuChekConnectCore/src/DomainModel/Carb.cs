/*
 * Immutable carbohydrate amount, converted to grams on construction. Each exchange unit has a
 * fixed grams-per-unit factor, and the ValueIn methods divide by the same factor to read the
 * amount back. Equality works like Calorie's: EqualTo on the gram value, with the raw decimal as
 * the hash.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class Carb : IEquatable<Carb>
    {
        /// <summary>
        /// Entry limits of 1 to 996 g.
        /// </summary>
        public static readonly Carb Max = new Carb(996, CarbUnit.Grams);
        public static readonly Carb Min = new Carb(1, CarbUnit.Grams);
        /// <summary>
        /// Bolus advice uses its own range of 0 to 240 g, which starts at zero, unlike Min.
        /// </summary>
        public static readonly Carb BolusAdviceRecommendationMin = new Carb(0, CarbUnit.Grams); 
        public static readonly Carb BolusAdviceRecommendationMax = new Carb(240, CarbUnit.Grams); 

        private readonly decimal _value;

        /// <summary>
        /// Grams per unit: BE 12, CE_115 15, CE_120 20, CE_112 12, BW 10, CB 15, KE 10, PTGL 20.
        /// For example, 3 BE is stored as 36 g, which reads back as 2.4 in CE_115.
        /// </summary>
        public Carb(decimal value, CarbUnit unit)
        {
            switch (unit)
            {
                case CarbUnit.Grams:
                    _value = value;
                    break;
                case CarbUnit.BE:
                    _value = ToGram(value, 12);
                    break;
                case CarbUnit.CE_115: //15Gram
                    _value = ToGram(value, 15);
                    break;
                case CarbUnit.CE_120: //20Gram
                    _value = ToGram(value, 20);
                    break;
                case CarbUnit.CE_112: //12Gram
                    _value = ToGram(value, 12);
                    break;
                case CarbUnit.BW:
                    _value = ToGram(value, 10);
                    break;
                case CarbUnit.CB:
                    _value = ToGram(value, 15);
                    break;
                case CarbUnit.KE:
                    _value = ToGram(value, 10);
                    break;
                case CarbUnit.PTGL:
                    _value = ToGram(value, 20);
                    break;
                default:
                    // An unlisted unit throws, so no instance is built without a gram value.
                    throw new ArgumentOutOfRangeException("unit");
            }
        }

        /// <summary>
        /// Copies the gram value, so other must not be null.
        /// </summary>
        public Carb(Carb other)
        {
            _value = other._value;
        }

        public decimal ValueInGram()
        {
            return _value;
        }

        /// <summary>
        /// BE and CE_112 share the factor 12, so they always return the same number.
        /// </summary>
        public decimal ValueInBe()
        {
            return FromGram(_value, 12);
        }

        public decimal ValueInCe115()
        {
            return FromGram(_value, 15);
        }

        public decimal ValueInCe120()
        {
            return FromGram(_value, 20);
        }

        public decimal ValueInCe112()
        {
            return FromGram(_value, 12);
        }

        public decimal ValueInBw()
        {
            return FromGram(_value, 10);
        }

        public decimal ValueInCb()
        {
            return FromGram(_value, 15);
        }

        public decimal ValueInKe()
        {
            return FromGram(_value, 10);
        }

        public decimal ValueInPtgl()
        {
            return FromGram(_value, 20);
        }

        /// <summary>
        /// The division is not rounded, so 50 g read as BE is 4.1666….
        /// </summary>
        private static decimal FromGram(decimal grams, decimal conversion)
        {
            return grams / conversion;
        }

        private static decimal ToGram(decimal value, decimal conversion)
        {
            return value * conversion;
        }

        public bool Equals(Carb other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;                
            }
            return _value.EqualTo(other._value);
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact runtime type, as in Calorie.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((Carb)obj);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }
    }
}
