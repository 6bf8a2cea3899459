using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    /// <summary>
    /// Value is generic so callers choose the numeric type; Observation uses decimal.
    /// </summary>
    public class Quantity<T>
    {
        /// <summary>
        /// Coded responsible for the unit
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        /// <summary>
        /// Coding system - namespace issuing the code
        /// </summary>
        [JsonProperty(PropertyName = "system")]
        public string System { get; set; }

        /// <summary>
        /// Unite representation
        /// </summary>
        [JsonProperty(PropertyName = "unit")]
        public string Unit { get; set; }

        /// <summary>
        /// Numerical value
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public T Value { get; set; }
    }
}
