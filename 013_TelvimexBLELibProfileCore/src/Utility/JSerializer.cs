/*
 * Turns data-contract objects into UTF-8 JSON text and back with DataContractJsonSerializer. When
 * either direction throws, it logs a warning and returns null.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Telvimex.BLELib.Utility.Core
{
    /// <summary>
    /// JSON text for data-contract objects kept in the persistent store. Failures give null.
    /// </summary>
    public static class JSerializer
    {
        public static string SerializeObject<T>(T value)
        {
            try {
                using (var stream = new MemoryStream ()) {
                    new DataContractJsonSerializer (typeof(T)).WriteObject (stream, value);
                    // The text is the UTF-8 decoding of the serializer's output, matching the
                    // UTF-8 encoding Deserialize applies on the way back.
                    return Encoding.UTF8.GetString (stream.ToArray ());
                }
            } catch (Exception e) {
                LogUtilities.WLog (typeof(JSerializer), "Serialization failed: " + e.Message);
                return null;
            }
        }

        public static T Deserialize<T>(string text) where T : class
        {
            // A null text gives null without touching the serializer, the same result as malformed
            // JSON, so callers cannot tell the two apart.
            if (text == null) {
                return null;
            }
            try {
                using (var stream = new MemoryStream (Encoding.UTF8.GetBytes (text))) {
                    return (T)new DataContractJsonSerializer (typeof(T)).ReadObject (stream);
                }
            } catch (Exception e) {
                LogUtilities.WLog (typeof(JSerializer), "Deserialization failed: " + e.Message);
                return null;
            }
        }
    }
}
