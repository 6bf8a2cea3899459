/*
 * Defines a named health event with an effect value and a creation time, with three built-in
 * presets that are stamped with the local epoch and rebuilt on every access. Equality and hashing
 * both use Title, Effect and Created, which keeps them consistent for set and dictionary use.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    [JsonObject (MemberSerialization.OptIn)]
    public class HealthEvent : IEquatable<HealthEvent>
    {
        public const int Limit = 10;

        public static IEnumerable<HealthEvent> Presets
        {
            get
            {
                return new[] {
                    new HealthEvent { Title = AppResources.HealthState_Illness, Created = DateTimeWrapper.LocalEpoch },
                    new HealthEvent { Title = AppResources.HealthState_Stress, Created = DateTimeWrapper.LocalEpoch },
                    new HealthEvent { Title = AppResources.HealthState_Premenstrual, Created = DateTimeWrapper.LocalEpoch },
                };
            }
        }

        [JsonProperty]
        public String Title { get; set; }
        [JsonProperty]
        public int Effect { get; set; }
        [JsonProperty]
        public DateTimeWrapper Created { get; set; }

        #region IEquatable members

        public bool Equals(HealthEvent other)
        {
            if (other == null) return false;
            // Static object.Equals compares the fields and treats two null titles as equal.
            return Equals(Title, other.Title) && Equals(Effect, other.Effect) && Equals(Created, other.Created);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Only the exact same runtime type can match, so a subclass instance is never equal.
            if (obj.GetType() != GetType()) return false;
            return Equals((HealthEvent) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked arithmetic lets the 397 multiplications wrap on overflow rather than
                // throw.
                return (((Created.GetHashCode() * 397) ^ Title.GetHashCode()) * 397) ^ Effect;
            }
        }
        #endregion
    }
}
