/*
 * Lets Json.NET store Bg values as plain numbers. Any Bg, whatever unit it was entered in, is
 * written as mg/dL and read back as an mg/dL reading.
 */
using System;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.Json
{
    /// <summary>
    /// Writes a Bg as its unrounded mg/dL value and reads it back as an mg/dL reading; null stays
    /// null.
    /// </summary>
    public class BgJsonConverter : JsonConverter
    {
        /// <summary>
        /// Matches only the exact Bg type, not types derived from it.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Bg);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var bg = value as Bg;
            if (bg == null)
            {
                writer.WriteNull();
                return;
            }
            // RawValueInMgdl is written rather than a display form, so a value entered in mmol/L
            // is stored as its mg/dL amount.
            writer.WriteValue(bg.RawValueInMgdl());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            // With the invariant culture, Convert.ToDecimal accepts an integer, float or string
            // token. The unit is fixed to Mgdl because that is the unit WriteJson uses.
            return new Bg(Convert.ToDecimal(reader.Value, System.Globalization.CultureInfo.InvariantCulture), BloodGlucoseUnit.Mgdl);
        }
    }
}
