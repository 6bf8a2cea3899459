/*
 * Holds a blood glucose reading in the unit it was created with and converts it on demand, using a
 * factor of 18.02, to mg/dL or mmol/L. Displayed values round to whole mg/dL or to one decimal of
 * mmol/L. The reading is immutable: Increment and Decrement return new instances in the same unit.
 * Ordering, equality and hashing all go through the rounded mg/dL value, so readings in different
 * units match when they round alike. Every unit switch throws on an unrecognised unit.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class Bg : IEquatable<Bg>, IComparable<Bg>
    {
        /// <summary>
        /// Decimal places passed to Math.Round in DisplayRound for each unit.
        /// </summary>
        private const int MgdlScale = 0;
        private const int MmollScale = 1;
        private readonly decimal _value;
        private readonly BloodGlucoseUnit _unit;

        /// <summary>
        /// Multiplying mmol/L by this gives mg/dL, and dividing mg/dL by it gives mmol/L.
        /// </summary>
        private const decimal ConversionFactor = 18.02m;

        public Bg(decimal value, BloodGlucoseUnit unit)
        {
            _value = value;
            _unit = unit;
        }

        /// <summary>
        /// Simple copy constructor.
        /// </summary>
        public Bg(Bg other)
        {
            _value = other._value;
            _unit = other._unit;
        }

        public override string ToString()
        {
            // Placeholder 4 is the stored unit, even though it is the last argument.
            return string.Format("[Bg original unit {4}] ({0}{1}) ({2}{3})", ValueInMgdl(), "mgdl", ValueInMmoll(), "mmol", _unit);
        }

        /// <summary>
        /// Keeps just the argument matching the unit and discards the other, with no conversion
        /// between them.
        /// </summary>
        public static Bg ValueForUnit(BloodGlucoseUnit unit, decimal mgdl, decimal mmol)
        {
            switch (unit)
            {
                case BloodGlucoseUnit.Mgdl:
                    return new Bg(mgdl, unit);
                case BloodGlucoseUnit.Mmoll:
                    return new Bg(mmol, unit);
                default:
                    throw new Exception("Unrecognized bG unit in use.");
            }
        }

        /// <summary>
        /// Same selection, using this reading's own unit.
        /// </summary>
        public Bg ValueForUnit(decimal mgdl, decimal mmol)
        {
            return ValueForUnit(_unit, mgdl, mmol);
        }

        /// <summary>
        /// Gets the value of the bG measurement in MG/DL.
        /// Requested regardless of what the original unit is.
        /// </summary>
        public decimal RawValueInMgdl()
        {
            // Unrounded, so 5.5 mmol/L gives 99.110 rather than 99.
            return ConvertToMgdl(_value, _unit);
        }

        /// <summary>
        /// Gets value of the bG measurement in MG/DL
        /// Requested regardless of what the original unit is.
        /// </summary>
        public decimal ValueInMgdl()
        {
            return DisplayRound(ConvertToMgdl(_value, _unit), BloodGlucoseUnit.Mgdl);
        }

        /// <summary>
        /// Gets value of the bG measurement in either MG/DL or MMOL
        /// Requested regardless of what the original unit is.
        /// </summary>
        public decimal ValueForUnit(BloodGlucoseUnit unit)
        {
            // Any unit other than Mgdl, including an unrecognised one, is answered in mmol/L.
            if (unit == BloodGlucoseUnit.Mgdl)
                return ValueInMgdl();
            return ValueInMmoll();
        }


        /// <summary>
        /// Gets the value of the bG measurement in MMOLL.
        /// Requested regardless of what the original unit is.
        /// </summary>
        public decimal ValueInMmoll()
        {
            return DisplayRound(ConvertToMmoll(_value, _unit), BloodGlucoseUnit.Mmoll);
        }

        /// <summary>
        /// Steps by one display unit in the stored unit, without rounding, so 5.45 mmol/L becomes
        /// 5.55.
        /// </summary>
        public Bg Increment()
        {
            switch(_unit)
            {
                case BloodGlucoseUnit.Mgdl:
                    return new Bg(this._value + 1, this._unit);
                case BloodGlucoseUnit.Mmoll:
                    return new Bg(this._value + 0.1m, this._unit);
                default:
                    throw new Exception("Unrecognized bG unit in use.");
            }
            
        }

        public Bg Decrement()
        {
            switch(_unit)
            {
                case BloodGlucoseUnit.Mgdl:
                    return new Bg(this._value - 1, this._unit);
                case BloodGlucoseUnit.Mmoll:
                    return new Bg(this._value - 0.1m, this._unit);
                default:
                    throw new Exception("Unrecognized bG unit in use.");
            }
        }


        /// <summary>
        /// AwayFromZero sends 98.5 mg/dL to 99, where the default banker's rounding would give 98.
        /// </summary>
        private static decimal DisplayRound(decimal d, BloodGlucoseUnit unit)
        {
            switch (unit)
            {
                case BloodGlucoseUnit.Mgdl:
                    return System.Math.Round(d, MgdlScale, MidpointRounding.AwayFromZero);
                case BloodGlucoseUnit.Mmoll:
                    return System.Math.Round(d, MmollScale, MidpointRounding.AwayFromZero);
                default:
                    throw new Exception("Unrecognized bG unit in use.");
            }
        }

        private static decimal ConvertToMgdl(decimal d, BloodGlucoseUnit unit)
        {
            switch (unit)
            {
                case BloodGlucoseUnit.Mgdl:
                    return d;
                case BloodGlucoseUnit.Mmoll:
                    return d * ConversionFactor;
                default:
                    throw new Exception("Unrecognized bG unit in use.");
            }
        }

        private static decimal ConvertToMmoll(decimal d, BloodGlucoseUnit unit)
        {
            switch (unit)
            {
                case BloodGlucoseUnit.Mgdl:
                    // For example, 99 mg/dL gives about 5.494, which ValueInMmoll rounds to 5.5.
                    return d / ConversionFactor;
                case BloodGlucoseUnit.Mmoll:
                    return d;
                default:
                    throw new Exception("Unrecognized bG unit in use.");
            }
        }
        
        #region comparison implementations
        /// <summary>
        /// Two nulls, or the same instance, give 0. A null left sorts below everything, and a null
        /// right makes CompareTo return 1.
        /// </summary>
        public static int Compare(Bg left, Bg right)
        {
            if (ReferenceEquals(left, right))
                return 0;
            if ((object) left == null)
                return -1;

            return left.CompareTo(right);
        }

        public int CompareTo(Bg other)
        {
            // The overloaded == returns true only when other is null here, because this is never
            // null.
            if (other == (Bg) null)
                return 1;
            // Comparison uses rounded mg/dL, so 5.5 mmol/L (99.11) and 99 mg/dL compare equal.
            return ValueInMgdl().CompareTo(other.ValueInMgdl());
        }

        public static bool operator >(Bg left, Bg right)
        {
            return Bg.Compare(left, right) > 0;
        }

        public static bool operator <(Bg left, Bg right)
        {
            return Bg.Compare(left, right) < 0;
        }

        public static bool operator >=(Bg left, Bg right)
        {
            return Bg.Compare(left, right) >= 0;
        }

        public static bool operator <=(Bg left, Bg right)
        {
            return Bg.Compare(left, right) <= 0;
        }

        public bool Equals(Bg other)
        {
            if ((object) other == null)
                return false;

            // Same rounded mg/dL basis as CompareTo, so equal readings also sort as equal.
            return this.ValueInMgdl().EqualTo(other.ValueInMgdl());
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            Bg other = obj as Bg;
            if (other == (Bg) null)
                return false;

            return this.ValueInMgdl().EqualTo(other.ValueInMgdl());
        }

        public static bool operator ==(Bg left, Bg right)
        {
            // Also covers both sides being null, which counts as equal.
            if (ReferenceEquals(left, right))
                return true;
            // The casts to object avoid recursing into this operator.
            if ((object) left == null || (object) right == null)
                return false;

            return left.ValueInMgdl().EqualTo(right.ValueInMgdl());
        }

        public static bool operator !=(Bg left, Bg right)
        {
            return !(left == right);
        }

        public override int GetHashCode()
        {
            // Hashes the same rounded mg/dL value that Equals uses, so readings that compare equal
            // across units hash alike.
            return this.ValueInMgdl().GetHashCode();
        }
        #endregion

    }
}
