/*
 * Lists two measurement principles: Impedance and Manual.
 */
namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public enum MeasurementPrinciple
    {
        Impedance,
        Manual,
    }
}
