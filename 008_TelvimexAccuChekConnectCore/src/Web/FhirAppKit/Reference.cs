/*
 * Points at a resource as "ResourceType/Id", read only at serialization, so a later id change is
 * reflected.
 */
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class Reference
    {
        private readonly Resource _resource;

        public Reference(Resource resource)
        {
            _resource = resource;
        }

        [JsonProperty(PropertyName = "reference")]
        public string ReferenceString => _resource.ResourceType + "/" + _resource.Id;
    }
}
