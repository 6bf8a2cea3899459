/*
 * Holds one health state name for a logbook entry, with a UUID built from a parent UUID and an
 * index. One constructor takes an EHealthStates choice and swaps in custom text for the
 * user-defined choice. The other constructor takes the name directly.
 */
using Telvimex.AccuChekConnect.Core.Extensions.Strings;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class HealthState
    {
        private readonly string _mHealthStatus;
        private string _uuid;

        public virtual string GetHealthStatus()
        {
            return _mHealthStatus;
        }

        public HealthState(EHealthStates healthState, string customHealthState)
        {
            if (healthState != null)
            {
                _mHealthStatus = healthState.Value();
                // UserDefined wraps "custom", so it is the choice that triggers the swap. Illness
                // keeps "Illness" and ignores the custom text.
                if (StringExtensions.EqualsIgnoreCase(healthState.Value(), "custom"))
                {
                    _mHealthStatus = customHealthState;
                }
            }
        }

        public HealthState(string healthStateName)
        {
            if (healthStateName != null)
            {
                _mHealthStatus = healthStateName;
            }
        }

        public virtual string GetUuid()
        {
            return _uuid;
        }

        public virtual void SetUuid(string uuid, int index)
        {
            // Takes an index as well as the parent UUID, unlike the other generator-based items,
            // which derive their UUID from the parent alone.
            _uuid = UUIDGenerator.GenerateHealthStateUUID(uuid, index);
        }

        public sealed class EHealthStates
        {
            private readonly string _value;

            public string Value()
            {
                return _value;
            }

            /// <summary>
            /// The constructor is private, so the four static instances are the only ones that can
            /// exist.
            /// </summary>
            private EHealthStates(string v)
            {
                _value = v;
            }

            public static readonly EHealthStates Illness = new EHealthStates("Illness");
            public static readonly EHealthStates Stress = new EHealthStates("Stress");
            public static readonly EHealthStates Premenstrual = new EHealthStates("Premenstrual");
            public static readonly EHealthStates UserDefined = new EHealthStates("custom");
        }
    }
}
