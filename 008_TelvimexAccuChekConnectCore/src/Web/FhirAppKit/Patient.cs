/*
 * Patient resource with only an id, the resourceType "Patient" and a null Type.
 */
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class Patient : Resource
    {
        public override string ResourceType => "Patient";

        public override string Type { get; }
    }
}
