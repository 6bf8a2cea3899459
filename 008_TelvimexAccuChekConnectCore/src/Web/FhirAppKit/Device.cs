using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    /// <summary>
    ///     Device
    /// </summary>
    public class Device : Resource
    {
        /// <summary>
        ///     Name of device manufacturer
        /// </summary>
        [JsonProperty(PropertyName = "manufacturer")]
        public string Manufacturer { get; set; }

        /// <summary>
        ///     Model id assigned by the manufacturer
        /// </summary>
        [JsonProperty(PropertyName = "model")]
        public string Model { get; set; }

        /// <summary>
        ///     The resource type. The resource type for a device entry is
        ///     <c>"Device"</c>.
        /// </summary>
        [JsonProperty(PropertyName = "resourceType")]
        public override string ResourceType => "Device";

        /// <summary>
        /// Ignored so the "type" name stays free for EntryType; Type is never assigned and would
        /// only ever serialize as null.
        /// </summary>
        [JsonIgnore]
        public override string Type { get; }

        /// <summary>
        ///     The version of the model
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }


        /// <summary>
        /// Kind of device
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public CodeableConcept EntryType { get; set; }

        /// <summary>
        /// Status of the Device availability
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
    }
}
