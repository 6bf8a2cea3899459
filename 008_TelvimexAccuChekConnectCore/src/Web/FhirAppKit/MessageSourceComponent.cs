/*
 * Describes the software that sends a message through endpoint, name, software and version
 * strings, and offers a ready-made instance for the connect app.
 */
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class MessageSourceComponent   
    {
        [JsonProperty(PropertyName = "endpoint")]
        public string Endpoint { get; set; }

        /// <summary>
        /// Name of system
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Name of software application
        /// </summary>
        [JsonProperty(PropertyName = "software")]
        public string Software { get; set; }

        /// <summary>
        /// Version of software application
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }

        /// <summary>
        /// Builds a new instance on every read, so changing one returned object does not alter what
        /// later reads get.
        /// </summary>
        public static MessageSourceComponent AccuChekConnectApp => new MessageSourceComponent
        {
            Endpoint = "https://messaging-dev.example/fhirmsg/app/v1.0.0/$process-message",
            Software = "Accu-ChekConnectApp",
            Name = "Accu-Chek Connect App",
            Version = "0.0.0.1",
        };
    }
}
