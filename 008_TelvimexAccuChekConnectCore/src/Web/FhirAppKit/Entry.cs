/*
 * Wraps one resource under the "resource" JSON key; Bundle creates one for each added resource.
 */
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class Entry
    {
        [JsonProperty(PropertyName = "resource")]
        public Resource Resource { get; }


        public Entry(Resource resource)
        {
            Resource = resource;
        }
    }
}
