using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.InsulinNames;

namespace Telvimex.AccuChekConnect.Core.Configuration
{
    /// <summary>
    /// The insulins the app knows: one per "Insulin{id}" name in the insulin name resources, id 0
    /// being no insulin. No per-country availability list ships with the app, so every country is
    /// offered every known insulin in each slot.
    /// </summary>
    public static class InsulinConfiguration
    {
        private const string NamePrefix = "Insulin";

        private static readonly int[] KnownIds = typeof(InsulinNameResources).GetTypeInfo().DeclaredProperties
            .Where(p => p.PropertyType == typeof(string) && p.GetMethod != null && p.GetMethod.IsStatic && p.Name.StartsWith(NamePrefix))
            .Select(p => ParseId(p.Name.Substring(NamePrefix.Length)))
            .Where(id => id >= 0)
            .OrderBy(id => id)
            .ToArray();

        public static bool IsValidId(int insulinId)
        {
            return KnownIds.Contains(insulinId);
        }

        /// <summary>
        /// The insulin with the id, named in the current language; an unknown id gives no insulin.
        /// </summary>
        public static InsulinType ForId(int insulinId)
        {
            if (insulinId == InsulinType.None.Id || !IsValidId(insulinId))
            {
                return InsulinType.None;
            }
            var name = InsulinNameResources.ResourceManager.GetString(NamePrefix + insulinId, InsulinNameResources.Culture);
            return new InsulinType(name, insulinId);
        }

        public static InsulinSet ForCountry(string countryCode)
        {
            return new InsulinSet
            {
                Slot1 = AllInsulins(),
                Slot2 = AllInsulins(),
                Slot3 = AllInsulins()
            };
        }

        private static IEnumerable<InsulinType> AllInsulins()
        {
            return KnownIds.Select(ForId).ToList();
        }

        private static int ParseId(string text)
        {
            int id;
            return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out id) ? id : -1;
        }
    }
}
