/*
 * Abstract base with a settable id and abstract resourceType and type names; Bundle assigns the id
 * and Reference joins ResourceType and Id.
 */
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public abstract class Resource
    {
        /// <summary>
        /// The resource id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "resourceType")]
        public abstract string ResourceType { get; }

        [JsonProperty(PropertyName = "type")]
        public abstract string Type { get; }
    }
}
