using System;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    /// <summary>
    /// Shared lowercase naming used by FhirEnumConverter.
    /// </summary>
    public static class FhirEnumerationExtensions
    {
        /// <summary>
        /// Converts fhir enumeration to the correct json string value
        /// </summary>
        /// <param name="principle">The principle.</param>
        public static string ToSerializedString(this Enum principle)
        {
            // ToString gives the member name, or digits for a value with no named member; the
            // result is lowercased with invariant culture so it does not change with locale.
            return principle.ToString().ToLowerInvariant() ?? "";
        }
    }
}
