/*
 * Message header resource, written with resourceType "MessageHeader", that carries the event
 * coding, the sending source and a timestamp string; Type is ignored, so no "type" key is written.
 */
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class Header : DomainResource
    {
        [JsonProperty(PropertyName = "resourceType")]
        public override string ResourceType => "MessageHeader";

        [JsonIgnore]
        public override string Type { get; }

        [JsonProperty(PropertyName = "event")]
        public Coding Event { get; set; }

        [JsonProperty(PropertyName = "source")]
        public MessageSourceComponent Source { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public string Timestamp { get; set; }
    }
}
