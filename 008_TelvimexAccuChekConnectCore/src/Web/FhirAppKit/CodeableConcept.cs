/*
 * Wraps FHIR codings in a concept serialized with a lower-case "coding" JSON list; For builds one
 * whose new list holds only the given coding, even when that coding is null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class CodeableConcept
    {
        [JsonProperty(PropertyName = "coding")]
        public List<Coding> Coding { get; set; }

        public static CodeableConcept For(Coding coding)
        {
            return new CodeableConcept()
            {
                Coding = new List<Coding>()
        {
          coding
        }
            };
        }
    }
}
