/*
 * Observation status values; Final is the only member.
 */
namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public enum ObservationStatus
    {
        Final,
    }
}
