using System;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    /// <summary>
    /// Json serializer for enumerations of the Fhir Standard.
    /// All Fhir enumerations are written to lowercase.
    /// </summary>
    public class FhirEnumConverter : JsonConverter
    {
        /// <summary>Writes the JSON representation of the object.</summary>
        /// <param name="writer">The <see cref="T:Newtonsoft.Json.JsonWriter" /> to write to.</param>
        /// <param name="value">The value.</param>
        /// <param name="serializer">The calling serializer.</param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Writes the lowercase enum name rather than the number Newtonsoft would write by
            // default.
            writer.WriteValue(((Enum)value).ToSerializedString());
        }

        /// <summary>Reading is not supported by this converter.</summary>
        /// <param name="reader">The <see cref="T:Newtonsoft.Json.JsonReader" /> to read from.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="existingValue">The existing value of object being read.</param>
        /// <param name="serializer">The calling serializer.</param>
        /// <returns>Never returns.</returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Only writing is supported, so deserializing any property that uses this converter
            // throws.
            throw new NotSupportedException();
        }

        /// <summary>Determines whether this instance can convert the specified object type.</summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns><c>true</c> if this instance can convert the specified object type; otherwise, <c>false</c>.</returns>
        public override bool CanConvert(Type objectType)
        {
            // Matches only the exact type System.Enum, never a concrete enum, so the converter
            // applies only where named by a JsonConverter attribute.
            return objectType != null && objectType == typeof(Enum);
        }
    }
}
