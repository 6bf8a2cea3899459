using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    /// <summary>
    /// A value is unique only within the namespace given by System.
    /// </summary>
    public class Identifier
    {
        /// <summary>
        /// The value that is unique
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        /// <summary>
        /// The namespace for the identifier value
        /// </summary>
        [JsonProperty(PropertyName = "system")]
        public string System { get; set; }
    }

}
