/*
 * Moves objects between components through Intent extras as JSON, either as a plain string or as
 * GZip-compressed bytes. Each Put method has a matching Get method, and the two must use the same
 * key, the same form and the same type-info flag. The GZip pair stores a byte array and the plain
 * pair stores a string.
 */
using System.IO;
using System.IO.Compression;
using Android.Content;
using Android.Runtime;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Android.Extensions
{
    public static class IntentExtensions
    {
        public static void PutExtraAsJsonGZip(this Intent target, string key, object value,
            bool includeTypeInfo = false)
        {
            using (var stream = new MemoryStream())
            {
                // leaveOpen is true so the memory stream outlives the GZip stream; disposing the
                // writer and GZip stream at the end of this inner block flushes the last
                // compressed data, which is why the bytes are read only after it closes.
                using (var gzip = new GZipStream(stream, CompressionMode.Compress, true))
                using (var writer = new StreamWriter(gzip))
                {
                    // TypeNameHandling.Objects writes a $type entry for each object, so the reader
                    // must pass hasTypeInfo as true to rebuild the same concrete classes.
                    string json = includeTypeInfo
                        ? JsonConvert.SerializeObject(value,
                            new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.Objects})
                        : JsonConvert.SerializeObject(value);
                    writer.Write(json);
                }
                target.PutExtra(key, stream.ToArray());
            }
        }

        public static Intent PutExtraAsJson(this Intent target, string key, object value, bool includeTypeInfo = false)
        {
            string json = includeTypeInfo
                ? JsonConvert.SerializeObject(value,
                    new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.Objects})
                : JsonConvert.SerializeObject(value);

            return target.PutExtra(key, json);
        }

        public static T GetExtraFromJsonGZip<T>(this Intent target, string key, bool hasTypeInfo = false)
            where T : class
        {
            using (var stream = new MemoryStream(target.GetByteArrayExtra(key)))
            {
                using (var gzip = new GZipStream(stream, CompressionMode.Decompress, true))
                using (var reader = new StreamReader(gzip))
                {
                    string json = reader.ReadToEnd();
                    // An empty decompressed payload yields null without calling the deserializer.
                    if (string.IsNullOrEmpty(json))
                    {
                        return null;
                    }

                    return hasTypeInfo
                        ? JsonConvert.DeserializeObject<T>(json,
                            new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.Objects})
                        : JsonConvert.DeserializeObject<T>(json);
                }
            }
        }

        public static T GetExtraFromJson<T>(this Intent target, string key, bool hasTypeInfo = false)
            where T : class
        {
            string json = target.GetStringExtra(key);
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            return hasTypeInfo
                ? JsonConvert.DeserializeObject<T>(json,
                    new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.Objects})
                : JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Builds the action from the app package and the type's full name, e.g. package "pkg" and
        /// type "Ns.Msg" give "pkg.Ns.Msg"; AddAction&lt;T&gt; on an IntentFilter builds the same
        /// string, so the two match.
        /// </summary>
        public static Intent SetAction<T>(this Intent target, Context context)
        {
            var package = context.PackageName;
            var type = typeof(T).FullName;
            return target.SetAction(package + "." + type);
        }
    }
}
