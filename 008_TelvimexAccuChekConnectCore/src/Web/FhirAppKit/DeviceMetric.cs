/*
 * Serializable model of a device metric resource that links to parent and source resources through
 * References; its category enum is written as a lowercase name.
 */
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class DeviceMetric : Resource
    {
        [JsonProperty(PropertyName = "resourceType")]
        public override string ResourceType => "DeviceMetric";

        /// <summary>
        /// Type is left out of the JSON so that the "type" key is filled by EntryType, a
        /// CodeableConcept, instead of the inherited string.
        /// </summary>
        [JsonIgnore]
        public override string Type { get; }

        [JsonConverter(typeof(FhirEnumConverter))]
        [JsonProperty(PropertyName = "category")]
        public DeviceManagementCategory Category { get; set; }

        [JsonProperty(PropertyName = "identifier")]
        public Identifier Identifier { get; set; }

        [JsonProperty(PropertyName = "parent")]
        public Reference Parent { get; set; }

        [JsonProperty(PropertyName = "source")]
        public Reference Source { get; set; }

        [JsonProperty(PropertyName = "type")]
        public CodeableConcept EntryType { get; set; }

        [JsonProperty(PropertyName = "operationalStatus")]
        public string OperationalStatus { get; set; }

        [JsonProperty(PropertyName = "unit")]
        public CodeableConcept Unit { get; set; }
    }
}
