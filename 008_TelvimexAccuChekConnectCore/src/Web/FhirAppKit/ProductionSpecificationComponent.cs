using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    /// <summary>
    /// One production detail, such as a version, with SpecType saying which kind it is.
    /// </summary>
    public class ProductionSpecificationComponent
    {
        /// <summary>
        /// Internal Production Specification
        /// </summary>
        [JsonProperty(PropertyName = "productionSpec")]
        public string ProductionSpec { get; set; }

        /// <summary>
        /// Type of Production Specification
        /// </summary>
        [JsonProperty(PropertyName = "specType")]
        public CodeableConcept SpecType { get; set; }
    }
}
