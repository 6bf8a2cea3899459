/*
 * Pairs a url with a coded value, written under the "url" and "valueCodeableConcept" keys.
 */
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class Extension   
    {
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(PropertyName = "valueCodeableConcept")]
        public CodeableConcept ValueCodeableConcept { get; set; }
    }
}
