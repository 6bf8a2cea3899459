namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    using System;
    using Json;
    using Newtonsoft.Json;

    /// <summary>
    /// Defines a unique combination of blood glucose and insulin for calculator settings.
    /// </summary>
    public class InsulinSensitivity : IEquatable<InsulinSensitivity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsulinSensitivity"/> class.
        /// </summary>
        /// <param name="bloodGlucose">
        /// The blood glucose part of the insulin sensitivity.
        /// </param>
        /// <param name="insulin">
        /// The insulin part of the insulin sensitivity.
        /// </param>
        public InsulinSensitivity(Bg bloodGlucose, double insulin)
        {
            // Equals and GetHashCode dereference BloodGlucose unchecked, so null is refused at
            // construction.
            if (bloodGlucose == null)
            {
                throw new ArgumentNullException("bloodGlucose");
            }
            Insulin = insulin;
            BloodGlucose = bloodGlucose;
        }
     

        /// <summary>
        /// Gets the blood glucose of the ratio.
        /// </summary>
        [JsonConverter(typeof(BgJsonConverter))]
        public Bg BloodGlucose { get; }

        /// <summary>
        /// Gets the number of insulin units of the sensitivity.
        /// </summary>
        public double Insulin { get; }

        /// <summary>
        /// Verifies the equality to another InsulinSensitivity object.
        /// </summary>
        /// <returns>
        /// Returns a value indicating whether two InsulinSensitivity objects are the same.
        /// </returns>
        /// <param name="other">The InsulinSensitivity to be compared.</param>
        public bool Equals(InsulinSensitivity other)
        {
            // Goes through the overloaded ==, which falls back to object.Equals for a null side,
            // so there is no recursion.
            if (other == null)
            {
                return false;
            }

            // Insulin is tested first so a differing dose skips the Bg comparison. double.Equals
            // is exact and counts NaN equal to NaN.
            return Insulin.Equals(other.Insulin) && BloodGlucose.Equals(other.BloodGlucose);
        }

        /// <summary>
        /// Verifies the equality to another object.
        /// </summary>
        /// <returns>
        /// Returns a value indicating whether two objects are the same.
        /// </returns>
        /// <param name="obj">The object to be compared.</param>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Unrelated types cast to null and compare unequal, and a subclass instance matches on
            // these same two values.
            var compareTo = obj as InsulinSensitivity;
            return compareTo != null && Equals(compareTo);
        }

        /// <summary>
        /// Calculates a hash code.
        /// </summary>
        /// <returns>Returns the calculated hash code.</returns>
        public override int GetHashCode()
        {
            // Wrapping arithmetic is needed here. A glucose hash of 6,000,000 times 397 is
            // 2,382,000,000, past int.MaxValue, and wraps to -1,912,967,296.
            unchecked
            {
                // This hashes the same two values Equals compares, and the 397 factor keeps
                // identical part hashes from XOR-ing to 0.
                return (BloodGlucose.GetHashCode() * 397) ^ Insulin.GetHashCode();
            }
        }

        /// <summary>
        /// Verifies the equality of two InsulinSensitivity objects.
        /// </summary>
        /// <returns>
        /// Returns a value indicating whether two objects are the same.
        /// </returns>
        /// <param name="insulinSensitivity1">The first InsulinSensitivity object for comparison.</param>
        /// <param name="insulinSensitivity2">The second InsulinSensitivity object for comparison.</param>
        public static bool operator ==(InsulinSensitivity insulinSensitivity1, InsulinSensitivity insulinSensitivity2)
        {
            // Casting to object avoids re-entering this operator. Static object.Equals returns
            // true for two nulls and false for one.
            if ((object)insulinSensitivity1 == null || (object)insulinSensitivity2 == null)
            {
                return Equals(insulinSensitivity1, insulinSensitivity2);
            }

            return insulinSensitivity1.Equals(insulinSensitivity2);
        }

        /// <summary>
        /// Verifies the negation of the equality of two InsulinSensitivity objects.
        /// </summary>
        /// <returns>
        /// Returns a value indicating whether two objects differ.
        /// </returns>
        /// <param name="insulinSensitivity1">The first InsulinSensitivity object for comparison.</param>
        /// <param name="insulinSensitivity2">The second InsulinSensitivity object for comparison.</param>
        public static bool operator !=(InsulinSensitivity insulinSensitivity1, InsulinSensitivity insulinSensitivity2)
        {
            // Defined through == so the two operators cannot disagree.
            return !(insulinSensitivity1 == insulinSensitivity2);
        }
    }
}
