/*
 * Lets Json.NET store Carb values as plain numbers. Every carb is written in grams, whatever unit
 * it was entered in, and is read back with Grams as its unit.
 */
using System;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.Json
{
    /// <summary>
    /// Writes a Carb as its value in grams and reads it back in grams; null stays null.
    /// </summary>
    public class CarbJsonConverter : JsonConverter
    {
        /// <summary>
        /// Matches only the exact Carb type.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Carb);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var carb = value as Carb;
            if (carb == null)
            {
                writer.WriteNull();
                return;
            }
            // An amount entered in an exchange unit is written as its gram equivalent.
            writer.WriteValue(carb.ValueInGram());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            // The unit is fixed to Grams because that is the unit WriteJson uses. The invariant
            // culture keeps decimal parsing independent of the phone's locale.
            return new Carb(Convert.ToDecimal(reader.Value, System.Globalization.CultureInfo.InvariantCulture), CarbUnit.Grams);
        }
    }
}
