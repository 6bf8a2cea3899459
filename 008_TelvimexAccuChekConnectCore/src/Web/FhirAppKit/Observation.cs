using System.Collections.Generic;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    /// <summary>
    /// One measurement; Device and Subject point at other entries in the same bundle.
    /// </summary>
    public class Observation : Resource
    {
        /// <summary>
        ///     The resource type. The resource type for an observation entry is
        ///     <c>"Observation"</c>.
        /// </summary>
        [JsonProperty(PropertyName = "resourceType")]
        public override string ResourceType => "Observation";

        /// <summary>
        /// Ignored so that "type" is not written for an observation.
        /// </summary>
        [JsonIgnore]
        public override string Type { get; }

        /// <summary>
        /// Null lists are still written as JSON null, since no null handling is set.
        /// </summary>
        [JsonProperty(PropertyName = "extension")]
        public List<Extension> Extension { get; set; }


        [JsonProperty(PropertyName = "category")]
        public List<CodeableConcept> Category { get; set; }

        /// <summary>
        /// The observation code
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public CodeableConcept Code { get; set; }

        /// <summary>
        /// Refers to the device by resource type and bundle id, for example "Device/2".
        /// </summary>
        [JsonProperty(PropertyName = "device")]
        public Reference Device { get; set; }

        /// <summary>
        /// The DateTime of the measurement
        /// </summary>
        [JsonProperty(PropertyName = "effectiveDateTime")]
        public string EffectiveDateTime { get; set; }

        /// <summary>
        /// Who is responsible for performing this observation
        /// </summary>
        [JsonProperty(PropertyName = "performer")]
        public List<Reference> Performer { get; set; }


        /// <summary>
        /// The status
        /// </summary>
        [JsonConverter(typeof(FhirEnumConverter))]
        [JsonProperty(PropertyName = "status")]
        public ObservationStatus Status { get; set; }

        /// <summary>
        /// The person the observation was taken
        /// </summary>
        [JsonProperty(PropertyName = "subject")]
        public Reference Subject { get; set; }

        /// <summary>
        /// Quantity of the observed measurement
        /// </summary>
        [JsonProperty(PropertyName = "valueQuantity")]
        public Quantity<decimal> ValueQuantity { get; set; }
    }
}
