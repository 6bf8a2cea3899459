using System;
using Newtonsoft.Json;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core.Json
{
    /// <summary>
    /// Writes a TimeZoneId as its zone id and reads it back through the zone lookup; null stays
    /// null.
    /// </summary>
    public class TimeZoneIdConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(TimeZoneId);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var zone = value as TimeZoneId;
            if (zone == null)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteValue(zone.Id);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            return new TimeZoneId((string) reader.Value);
        }
    }
}
