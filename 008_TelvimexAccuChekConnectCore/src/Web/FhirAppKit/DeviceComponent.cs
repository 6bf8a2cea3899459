/*
 * Serializable model of a device component resource, with JSON key names taken from the
 * attributes; its measurement principle enum is written through FhirEnumConverter as a lowercase
 * name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class DeviceComponent : Resource
    {
        /// <summary>
        /// Component entry type
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public CodeableConcept EntryType { get; set; }

        /// <summary>
        /// Instance identifier
        /// </summary>
        [JsonProperty(PropertyName = "identifier")]
        public Identifier Identifier { get; set; }

        [JsonProperty(PropertyName = "resourceType")]
        public override string ResourceType => "DeviceComponent";

        /// <summary>
        /// Type is left out of the JSON so that the "type" key holds EntryType instead of the
        /// inherited string.
        /// </summary>
        [JsonIgnore]
        public override string Type { get; }

        [JsonProperty(PropertyName = "productionSpecification")]
        public List<ProductionSpecificationComponent> ProductionSpecification { get; set; }

        /// <summary>
        /// Source is written as the wrapped resource's "ResourceType/Id".
        /// </summary>
        [JsonProperty(PropertyName = "source")]
        public Reference Source { get; set; }
    

        [JsonConverter(typeof(FhirEnumConverter))]
        [JsonProperty(PropertyName = "measurementPrinciple")]
        public MeasurementPrinciple MeasurementPrinciple { get; set; }
    }

}
