/*
 * Holds an upper and a lower blood glucose target as an immutable value that compares by its two
 * Bg values.
 */
using System;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.Json;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    public class TargetRange : IEquatable<TargetRange>
    {
        [JsonConverter(typeof(BgJsonConverter))]
        public Bg Upper { get; private set; }

        [JsonConverter(typeof(BgJsonConverter))]
        public Bg Lower { get; private set; }

        /// <summary>
        /// Set to true by the constructor, which is the only code shown that assigns it.
        /// </summary>
        public bool IsSet { get; private set; }


        /// <summary>
        /// Rejects a null for either argument, so Equals and GetHashCode can use both properties
        /// without null checks.
        /// </summary>
        public TargetRange(Bg upper, Bg lower)
        {
            if (upper == null || lower == null)
            {
                throw new ArgumentNullException("Cannot have null Bg values for a TargetRange");
            }

            Upper = upper;
            Lower = lower;
            IsSet = true;
        }

        #region Equatable members
        public bool Equals(TargetRange other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Upper == other.Upper && Lower == other.Lower;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Routes to the typed Equals after a type check, so any argument that is not a
            // TargetRange yields false.
            return obj is TargetRange && Equals((TargetRange) obj);
        }

        /// <summary>
        /// Mixes the two hashes with the multiplier 397. The unchecked block lets the product wrap
        /// on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (Lower.GetHashCode()*397) ^ Upper.GetHashCode();
            }
        }
        #endregion
    }
}
