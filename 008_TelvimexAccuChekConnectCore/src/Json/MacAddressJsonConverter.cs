/*
 * Lets Json.NET store a MacAddress as a JSON string and rebuild it from that string. A null
 * address is written as null, and a null token reads back as null.
 */
using System;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;

namespace Telvimex.AccuChekConnect.Core.Json
{
    /// <summary>
    /// Writes a MacAddress as its text; null stays null.
    /// </summary>
    public class MacAddressJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches only the exact MacAddress type.
            return objectType == typeof(MacAddress);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var address = value as MacAddress;
            if (address == null)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteValue(address.Value);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            // The token's text goes to the MacAddress constructor unchanged.
            return new MacAddress((string) reader.Value);
        }
    }
}
