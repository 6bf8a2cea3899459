/*
 * Defines a named exercise kind with an effect value and a creation time, plus a None placeholder
 * and five built-in presets, all stamped with the local epoch. Each access to None or Presets
 * builds new instances. Equality and hashing use the same three fields, Title, Effect and Created,
 * so equal instances hash alike and can be found in sets or dictionaries.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    [JsonObject (MemberSerialization.OptIn)]
    public class ExerciseType : IEquatable<ExerciseType>
    {
        public const int Limit = 9;

        public static ExerciseType None
        {
            get
            {
                return new ExerciseType
                {
                    Title = AppResources.Exercise_None,
                    Created = DateTimeWrapper.LocalEpoch
                };
            }
        }

        public static IEnumerable<ExerciseType> Presets
        {
            get
            {
                return new[] {
                    new ExerciseType { Title = AppResources.Exercise_Walking, Created = DateTimeWrapper.LocalEpoch },
                    new ExerciseType { Title = AppResources.Exercise_Running, Created = DateTimeWrapper.LocalEpoch },
                    new ExerciseType { Title = AppResources.Exercise_Swimming, Created = DateTimeWrapper.LocalEpoch },
                    new ExerciseType { Title = AppResources.Exercise_Bicycling, Created = DateTimeWrapper.LocalEpoch },
                    new ExerciseType { Title = AppResources.Exercise_Weight_Lifting, Created = DateTimeWrapper.LocalEpoch }
                };
            }
        }

        [JsonIgnore]
        public bool IsNone 
        { 
            // Compares titles only, so any type whose title matches the localized None text counts
            // as None, whatever its effect or creation time.
            get { return this.Title == None.Title;}
        }

        [JsonProperty]
        public String Title { get; set; }
        [JsonProperty]
        public int Effect { get; set; }
        [JsonProperty]
        public DateTimeWrapper Created { get; set; }

        #region IEquatable members

        public bool Equals(ExerciseType other)
        {
            if (other == null) return false;
            // The two-argument Equals here is object.Equals, which tolerates null fields on either
            // side.
            return Equals(this.Title, other.Title) && Equals(this.Effect, other.Effect) && Equals(Created, other.Created);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((ExerciseType) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 spreads the fields, and unchecked lets overflow wrap instead
                // of throwing.
                return (((Created.GetHashCode() * 397) ^ Title.GetHashCode()) * 397) ^ Effect;
            }
        }
        #endregion
    }
}
