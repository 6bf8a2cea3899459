/*
 * Gathers resources into a message bundle, gives each added resource a sequential id, and
 * serializes the whole bundle, entries included, to JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class Bundle : DomainResource
    {
        private int _currentId = 1;

        [JsonProperty(PropertyName = "resourceType")]
        public override string ResourceType => "Bundle";

        [JsonProperty(PropertyName = "type")]
        public override string Type => "message";


        [JsonProperty(PropertyName = "entry")]
        public List<Entry> Entries { get; } = new List<Entry>();

        public void AddEntry(Resource resource)
        {
            // Any id already set is overwritten: the first call assigns "1", the next "2", and so
            // on.
            resource.Id = $"{_currentId++}";
            Entries.Add(new Entry(resource));
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
