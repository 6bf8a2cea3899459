/*
 * Immutable calorie amount with bounds of 1 and 9999 and value equality. Equality compares values
 * through the EqualTo extension, while the hash uses the raw decimal.
 */
using System;
using Telvimex.AccuChekConnect.Core.Extensions;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class Calorie : IEquatable<Calorie>
    {
        public static readonly Calorie Max = new Calorie(9999);
        public static readonly Calorie Min = new Calorie(1);

        private readonly decimal _value;

        public Calorie(decimal value)
        {
            this._value = value;
        }

        public decimal Value()
        {
            return _value;
        }

        public bool Equals(Calorie other)
        {
            if (other == null)
            {
                return false;
            }
            // A reference match returns true without comparing values.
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
            // Requires the exact runtime type, so an instance of a derived class never equals a
            // base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((Calorie)obj);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

    }
}
