using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    /// Collection of bolus settings used by <see cref="BolusWizardCalculationEngine"/> to make
    /// recommendations.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class BolusSettings : IEquatable<BolusSettings>
    {
        #region members

        Dictionary<FixedMeal, double?> _fixedMealInsulinDoses;

        #endregion

        #region propreties

        /// <summary>
        /// Gets the default meter bolus recommendation settings (null values, max int, min double etc.)
        /// </summary>
        public static BolusSettings None
        {
            // A new instance is built on each access, so callers may change it without affecting
            // other users of None.
            get
            {
                // The fixed meal doses keep the four null entries set by the default constructor.
                return new BolusSettings
                {
                    Id = -1,
                    ActingTime = null,
                    BolusIncrement = double.NaN,
                    BolusInsulinId = -1,
                    CarbRatio = null,
                    CompletedBasicSetup = false,
                    InsulinSensitivity = null,
                    MaxInsulinDose = double.NaN,
                    MealRise = double.NaN,
                    OffsetTime = null,
                    SnackSize = double.NaN,
                    TargetRange = null,
                    TimeStamp = null
                };
            }
        }

        /// <summary>
        /// Gets or sets row id from nosql database.
        /// </summary>
        /// <value>Id assigned to row when added in nosql database.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the target for Blood Glucose
        /// </summary>
        public TargetRange TargetRange { get; set; }

        /// <summary>
        /// Gets or sets the meter user's meal insulin dose.
        /// </summary>
        public double? MealRise { get; set; }

        /// <summary>
        /// Gets or sets the carb ratio
        /// </summary>
        /// <remarks>
        /// Do not pass the 25 g per 1 unit into this value. Use 25 into the constructor.
        /// </remarks>
        public CarbRatio CarbRatio { get; set; }

        /// <summary>
        /// Gets or sets insulin sensitivity
        /// </summary>
        public InsulinSensitivity InsulinSensitivity { get; set; }

        /// <summary>
        /// Gets or sets the value for maximum decimal insulin dose
        /// </summary>
        public double? MaxInsulinDose { get; set; }

        /// <summary>
        /// Gets or sets the date and time this history item was updated.
        /// </summary>
        public DateTimeWrapper TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the meter user's snack size.
        /// </summary>
        public double? SnackSize { get; set; }

        /// <summary>
        /// Gets or sets the bolus insulin used by the meter user.
        /// </summary>
        public int BolusInsulinId { get; set; }

        /// <summary>
        /// Gets or sets the offset time
        /// </summary>
        public TimeSpan? OffsetTime { get; set; }

        /// <summary>
        /// Gets or sets acting time
        /// </summary>
        public TimeSpan? ActingTime { get; set; }

        /// <summary>
        /// Gets the default <see cref="BloodGlucoseUnit"/>. Required for this implementation. If passing
        /// in settings non-deserialztion then the settings typically will be in differnt unites.
        /// </summary>
        /// <value>BG Unit</value>
        public BloodGlucoseUnit BgUnit => BloodGlucoseUnit.Mgdl;

        /// <summary>
        /// Gets the default carbohydrate unit. Required for this implementation. If passing
        /// in settings non-deserialztion then the settings typically will be in differnt unites.
        /// </summary>
        public CarbUnit CarbUnit => CarbUnit.Grams;

        /// <summary>
        /// Gets or sets the bolus increment.
        /// </summary>
        /// <remarks>See <see cref="IsFullBolusIncrement"/></remarks>
        public double? BolusIncrement { get; set; }

        /// <summary>
        /// Gets a value indicating whether the bolus increment is a full unit or is not set.
        /// </summary>
        public bool IsFullBolusIncrement
        {
            get
            {
                // An unset or NaN increment is treated as a full unit, so None reports true.
                return !BolusIncrement.HasValue || double.IsNaN(BolusIncrement.Value) ||
                    BolusIncrement.Value.EqualTo(1d);
            } 
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user completed the basic setup.
        /// </summary>
        public bool CompletedBasicSetup { get; set; }

        /// <summary>
        /// This is a hash containing the various bolus doses for fixed meals. Each meter type can have a
        /// different number of stored doses.
        /// </summary>
        public Dictionary<FixedMeal, double?> FixedMealInsulinDoses
        {
            get
            {
                return _fixedMealInsulinDoses;
            }
            // Null is replaced by an empty dictionary, so FixedMealInsulinDoses is never null
            // after assignment.
            set { _fixedMealInsulinDoses = value ?? new Dictionary<FixedMeal, double?>(); }
        }

        /// <summary>
        /// Gets a value indicating whether the bolus insulin is set. Better front-end support but still
        /// needed for server dependency reasons.
        /// </summary>
        [JsonIgnore]
        public bool HasBolusInsulinId => (BolusInsulinId >= 0);

        #endregion properties

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BolusSettings" /> class.
        /// </summary>
        public BolusSettings()
        {
            // -1 means no bolus insulin is chosen, and HasBolusInsulinId reports false for it.
            Id = 0;
            BolusInsulinId = -1;
            // NoMeal has no entry, so GetInsulinDose returns the default dose for it.
            FixedMealInsulinDoses = new Dictionary<FixedMeal, double?>
            {
                { FixedMeal.Breakfast, null },
                { FixedMeal.Lunch, null },
                { FixedMeal.Dinner, null },
                { FixedMeal.Snack, null }
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BolusSettings"/> class as a copy of the settings in the
        /// specified <paramref name="other"/> instance.
        /// </summary>
        public BolusSettings(BolusSettings other)
        {
            Id = other.Id;
            ActingTime = other.ActingTime;
            BolusIncrement = other.BolusIncrement;
            BolusInsulinId = other.BolusInsulinId;
            CarbRatio = other.CarbRatio;
            CompletedBasicSetup = other.CompletedBasicSetup;
            InsulinSensitivity = other.InsulinSensitivity;
            MaxInsulinDose = other.MaxInsulinDose;
            MealRise = other.MealRise;
            OffsetTime = other.OffsetTime;
            SnackSize = other.SnackSize;
            TargetRange = other.TargetRange;
            TimeStamp = other.TimeStamp;
            // Only the dose dictionary is copied. TargetRange, CarbRatio, InsulinSensitivity and
            // TimeStamp are shared with the source.
            FixedMealInsulinDoses = new Dictionary<FixedMeal, double?>(other.FixedMealInsulinDoses);
        }

        #endregion constructors

        #region Public Methods

        /// <summary>
        /// Returns true if the <see cref="FixedMealInsulinDoses"/> contains a dose that is not a whole unit.
        /// </summary>
        /// <returns>True if any dose is not a whole unit.</returns>
        /// <remarks>This ignores null insulin doses.</remarks>
        public bool ContainsFixedMealInsulinDoseInHalfIncrement()
        {
            // Any fractional part counts: 2.5 % 1 = 0.5, so a 2.5 unit dose makes this return
            // true.
            return FixedMealInsulinDoses.Values.Where(value => value != null).Any(value => !(value.Value % 1).EqualTo(0));
        }

        /// <summary>
        /// Determines whether all the <see cref="BolusSettings"/> match another <see cref="BolusSettings" />.
        /// </summary>
        /// <param name="other">The <see cref="BolusSettings" /> to compare with this instance.</param>
        /// <returns><c>true</c> if all fields are the same; otherwise, <c>false</c>.</returns>
        public bool Equals(BolusSettings other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Nullable double Equals treats NaN as equal to NaN, so two None instances compare
            // equal.
            return Id == other.Id &&
                   Equals(TargetRange, other.TargetRange) &&
                   MealRise.Equals(other.MealRise) &&
                   Equals(CarbRatio, other.CarbRatio) &&
                   Equals(InsulinSensitivity, other.InsulinSensitivity) &&
                   MaxInsulinDose.Equals(other.MaxInsulinDose) &&
                   Equals(TimeStamp, other.TimeStamp) &&
                   SnackSize.Equals(other.SnackSize) &&
                   BolusInsulinId == other.BolusInsulinId &&
                   Equals(OffsetTime, other.OffsetTime) &&
                   Equals(ActingTime, other.ActingTime) &&
                   BolusIncrement.Equals(other.BolusIncrement) &&
                   CompletedBasicSetup.Equals(other.CompletedBasicSetup) &&
                   AreFixedMealDosesEqual(other.FixedMealInsulinDoses);
        }

        /// <summary>
        /// Gets insulin dose for specified fixed meal type.
        /// </summary>
        /// <param name="fixedMeal">Fixed meal type</param>
        /// <param name="defaultDose">Default dose to return if insulin dose is not set for fixed meal type.</param>
        /// <returns>Fixed meal insulin dose</returns>
        public double GetInsulinDose(FixedMeal fixedMeal, double defaultDose = 0.0)
        {
            double dose = defaultDose;

            if (FixedMealInsulinDoses.ContainsKey(fixedMeal))
            {
                // A key that is present but holds null also yields the default dose.
                dose = FixedMealInsulinDoses[fixedMeal] ?? defaultDose;
            }

            return dose;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Determines whether two <see cref="BolusSettings"/> are equal.
        /// </summary>
        /// <param name="obj">The other <see cref="BolusSettings" /> to compare to this instance</param>
        /// <returns>
        ///   <c>true</c> if the <see cref="BolusSettings" /> and the current instance are equal; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return ReferenceEquals(this, obj) || (obj is BolusSettings) && Equals((BolusSettings)obj);
        }

        /// <summary>
        /// Gets a hash code for the entire <see cref="BolusSettings"/>.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The field order must match Equals, so that equal settings produce equal hash
                // codes.
                var hashCode = Id;
                hashCode = (hashCode * 397) ^ (TargetRange != null ? TargetRange.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ MealRise.GetHashCode();
                hashCode = (hashCode * 397) ^ (CarbRatio != null ? CarbRatio.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (InsulinSensitivity != null ? InsulinSensitivity.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ MaxInsulinDose.GetHashCode();
                hashCode = (hashCode * 397) ^ (TimeStamp != null ? TimeStamp.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ SnackSize.GetHashCode();
                hashCode = (hashCode * 397) ^ BolusInsulinId;
                hashCode = (hashCode * 397) ^ (OffsetTime.HasValue ? OffsetTime.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ActingTime.HasValue ? ActingTime.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ BolusIncrement.GetHashCode();
                hashCode = (hashCode * 397) ^ CompletedBasicSetup.GetHashCode();
                hashCode = FixedMealHash(hashCode);
                return hashCode;
            }
        }

        private int FixedMealHash(int hashCode)
        {
            // The entries are sorted by key, so dictionaries with the same contents but a
            // different insertion order hash alike.
            foreach (var dose in FixedMealInsulinDoses.OrderBy(d => d.Key))
            {
                hashCode = (hashCode * 397) ^ dose.Key.GetHashCode();
                hashCode = (hashCode * 397) ^ dose.Value.GetHashCode();
            }

            return hashCode;
        }

        private bool AreFixedMealDosesEqual(IDictionary<FixedMeal, double?> compareTo)
        {
            // Matching counts plus each key found with an equal value means both dictionaries hold
            // the same set of entries.
            return (FixedMealInsulinDoses.Count == compareTo.Count) && FixedMealInsulinDoses.All(entry =>
            {
                var otherDoses = compareTo;
                return otherDoses.ContainsKey(entry.Key) && otherDoses[entry.Key] == entry.Value;
            });
        }

        #endregion private methods
    }
}
