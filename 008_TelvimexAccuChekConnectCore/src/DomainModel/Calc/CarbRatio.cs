namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    using System;
    using Json;
    using Newtonsoft.Json;

    /// <summary>
    /// Defines a unique combination of Carb and Insulin for calculator settings.
    /// </summary>
    public class CarbRatio : IEquatable<CarbRatio>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CarbRatio"/> class.
        /// </summary>
        /// <param name="carb">
        /// The Carb part of the carbohydrate-to-insulin ratio.
        /// </param>
        /// <param name="insulin">
        /// The Insulin part of the carbohydrate-to-insulin ratio.
        /// </param>
        public CarbRatio(Carb carb, double insulin)
        {
            // Equals and GetHashCode dereference Carb without a null check, so rejecting null here
            // keeps both from throwing.
            if (carb == null)
            {
                throw new ArgumentNullException("carb");
            }
            Carb = carb;
            Insulin = insulin;
        }

        /// <summary>
        /// Gets the type of food carbohydrates that user wants to measure.
        /// </summary>
        [JsonConverter(typeof(CarbJsonConverter))]
        public Carb Carb { get; }

        /// <summary>
        /// Gets the number of insulin units per carb increment.
        /// </summary>
        public double Insulin { get; }

        /// <summary>
        /// Verifies the equality to another CarbRatio object.
        /// </summary>
        /// <returns>
        /// Returns a value indicating whether two CarbRatio objects are the same.
        /// </returns>
        /// <param name="other">The CarbRatio to be compared.</param>
        public bool Equals(CarbRatio other)
        {
            // This calls the overloaded operator, which falls back to object.Equals when a side is
            // null and never calls back here.
            if (other == null)
            {
                return false;
            }

            if (Carb.Equals(other.Carb))
            {
                // double.Equals is exact, with no tolerance, and unlike == it treats NaN as equal
                // to NaN.
                return Insulin.Equals(other.Insulin);
            }
            return false;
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

            // The as cast yields null for unrelated types, and a derived instance still matches on
            // these two values.
            var compareTo = obj as CarbRatio;
            return compareTo != null && Equals(compareTo);
        }

        /// <summary>
        /// Calculates a hash code.
        /// </summary>
        /// <returns>Returns the calculated hash code.</returns>
        public override int GetHashCode()
        {
            // Unchecked lets the multiply wrap instead of throwing under overflow checking, so
            // 10,000,000 * 397 gives -324,967,296.
            unchecked
            {
                // Scaling the carb hash keeps two identical part hashes from cancelling under XOR,
                // since x ^ x is 0.
                return (Carb.GetHashCode() * 397) ^ Insulin.GetHashCode();
            }
        }

        /// <summary>
        /// Verifies the equality of two CarbRatio objects.
        /// </summary>
        /// <returns>
        /// Returns a value indicating whether two objects are the same.
        /// </returns>
        /// <param name="ratio1">The first CarbRatio object for comparison.</param>
        /// <param name="ratio2">The second CarbRatio object for comparison.</param>
        public static bool operator ==(CarbRatio ratio1, CarbRatio ratio2)
        {
            // The casts keep this operator from calling itself. Static object.Equals is true when
            // both are null and false when only one is.
            if ((object)ratio1 == null || (object)ratio2 == null)
            {
                return Equals(ratio1, ratio2);
            }

            return ratio1.Equals(ratio2);
        }

        /// <summary>
        /// Verifies the negation of the equality of two CarbRatio objects.
        /// </summary>
        /// <returns>
        /// Returns a value indicating whether two objects differ.
        /// </returns>
        /// <param name="ratio1">The first CarbRatio object for comparison.</param>
        /// <param name="ratio2">The second CarbRatio object for comparison.</param>
        public static bool operator !=(CarbRatio ratio1, CarbRatio ratio2)
        {
            return !(ratio1 == ratio2);
        }
    }
}
