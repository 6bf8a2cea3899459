/*
 * Holds the inputs a bolus recommendation is computed from: the bolus settings, time blocks,
 * exercise types and health events, tagged with an id, a timestamp, a type string and a logbook
 * entry UUID. The shorter constructors chain to the full one, which stores each argument as given,
 * so null values pass through without checks. The copy constructor gives the copy its own bolus
 * settings object and its own lists. Equals and GetHashCode cover the same eight members, so
 * instances that compare equal also hash alike.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    /// Settings used by the bolus wizard when performing recommendation calculation.
    /// </summary>
    [JsonObject(MemberSerialization.Fields)]
    public class RecommendationSettings
    {
        public int Id { get; set; }

        public DateTimeWrapper TimeStamp { get; set; }

        public string RecType { get; set; }

        public BolusSettings BolusSettings { get; set; }

        public List<TimeBlock> TimeBlocks { get; set; }

        public List<ExerciseType> Exercises { get; set; }

        public List<HealthEvent> HealthStates { get; set; }

        public string LogbookEntryUUID { get; set; }

        /// <summary>
        /// Uses id 0, no logbook UUID and the current time as the timestamp; the type string, the
        /// bolus settings and all three lists stay null until they are set.
        /// </summary>
        public RecommendationSettings()
            : this(0, null, DateTimeWrapper.Now, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Takes the timestamp before the UUID, unlike the full constructor, and always uses id 0.
        /// </summary>
        public RecommendationSettings(DateTimeWrapper ts, string lbeuuid, string rt, BolusSettings bs, List<TimeBlock> t, List<ExerciseType> e, List<HealthEvent> h)
            : this(0, lbeuuid, ts, rt, bs, t, e, h)
        {
        }

        public RecommendationSettings(int id, string lbeuuid, DateTimeWrapper ts, string rt, BolusSettings bs, List<TimeBlock> t, List<ExerciseType> e, List<HealthEvent> h)
        {
            Id = id;
            LogbookEntryUUID = lbeuuid;
            TimeStamp = ts;
            RecType = rt;
            BolusSettings = bs;
            TimeBlocks = t;
            Exercises = e;
            HealthStates = h;
        }

        /// <summary>
        /// Reads the members of other without a null check, so passing null throws a
        /// NullReferenceException.
        /// </summary>
        public RecommendationSettings(RecommendationSettings other)
        {
            Id = other.Id;
            LogbookEntryUUID = other.LogbookEntryUUID;
            TimeStamp = other.TimeStamp;
            RecType = other.RecType;
            // The bolus settings and lists are copied, but the list items are shared, and a null
            // source list or null bolus settings stays null.
            BolusSettings = other.BolusSettings == null ? null : new BolusSettings(other.BolusSettings);
            TimeBlocks = other.TimeBlocks == null ? null : new List<TimeBlock>(other.TimeBlocks);
            Exercises = other.Exercises == null ? null : new List<ExerciseType>(other.Exercises);
            HealthStates = other.HealthStates == null ? null : new List<HealthEvent>(other.HealthStates);
        }

        public int DescribeContents()
        {
            return 0;
        }

        public enum ByteArrayType
        {
            BolusSettings, BolusAdvancedSettings, TimeBlocks, Exercises, HealthStates
        }

        /// <summary>
        /// Starts at 1 and, for each member in this fixed order, multiplies by 31 and adds that
        /// member's hash, or 0 when the member is null. For example, a null bolus settings gives 31
        /// after the first step. Each list adds its own List hash, which follows the list object
        /// rather than its items, as Equals does.
        /// </summary>
        public override int GetHashCode()
        {
            const int prime = 31;
            var result = 1;
            result = prime * result + (BolusSettings == null ? 0 : BolusSettings.GetHashCode());
            result = prime * result + ((Exercises == null) ? 0 : Exercises.GetHashCode());
            result = prime * result + ((HealthStates == null) ? 0 : HealthStates.GetHashCode());
            result = prime * result + Id;
            result = prime * result + ((LogbookEntryUUID == null) ? 0 : LogbookEntryUUID.GetHashCode());
            result = prime * result + ((RecType == null) ? 0 : RecType.GetHashCode());
            result = prime * result + ((TimeBlocks == null) ? 0 : TimeBlocks.GetHashCode());
            result = prime * result + (TimeStamp == null ? 0 : TimeStamp.GetHashCode());
            return result;
        }

        /// <summary>
        /// Needs the exact same runtime type, so a subclass instance never equals a plain
        /// RecommendationSettings. A reference member counts as equal when it is null on both
        /// sides; otherwise that member's own Equals decides, and the first mismatch returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj == null)
            {
                return false;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }
            var other = (RecommendationSettings)obj;
            // BolusSettings.Equals compares every bolus field, including each fixed meal dose, so
            // two separate but matching settings objects pass this check.
            if (BolusSettings == null)
            {
                if (other.BolusSettings != null)
                {
                    return false;
                }
            }
            else if (!BolusSettings.Equals(other.BolusSettings))
            {
                return false;
            }
            // List.Equals compares references, so two different list objects holding the same
            // items fail here. The same holds for the health states and the time blocks below.
            if (Exercises == null)
            {
                if (other.Exercises != null)
                {
                    return false;
                }
            }
            else if (!Exercises.Equals(other.Exercises))
            {
                return false;
            }
            if (HealthStates == null)
            {
                if (other.HealthStates != null)
                {
                    return false;
                }
            }
            else if (!HealthStates.Equals(other.HealthStates))
            {
                return false;
            }
            if (Id != other.Id)
            {
                return false;
            }
            if (LogbookEntryUUID == null)
            {
                if (other.LogbookEntryUUID != null)
                {
                    return false;
                }
            }
            else if (!LogbookEntryUUID.Equals(other.LogbookEntryUUID))
            {
                return false;
            }
            if (RecType == null)
            {
                if (other.RecType != null)
                {
                    return false;
                }
            }
            else if (!RecType.Equals(other.RecType))
            {
                return false;
            }
            if (TimeBlocks == null)
            {
                if (other.TimeBlocks != null)
                {
                    return false;
                }
            }
            else if (!TimeBlocks.Equals(other.TimeBlocks))
            {
                return false;
            }
            if (TimeStamp == null)
            {
                if (other.TimeStamp != null)
                {
                    return false;
                }
            }
            else if (!TimeStamp.Equals(other.TimeStamp))
            {
                return false;
            }
            return true;
        }
    }
}
