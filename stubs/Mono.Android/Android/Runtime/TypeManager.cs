// Stand-in for Android.Runtime.TypeManager: Java package to managed type mappings that bindings register.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public static class TypeManager
    {
        static readonly object gate = new object();
        static readonly List<KeyValuePair<string, Converter<string, Type>>> packages = new List<KeyValuePair<string, Converter<string, Type>>>();

        /// <summary>Each package (JNI form, "com/x/y") is served by the lookup at the same index.</summary>
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            if (packages == null || lookups == null || packages.Length != lookups.Length)
                throw new ArgumentException("packages and lookups must have the same length");
            lock (gate)
            {
                for (int i = 0; i < packages.Length; i++)
                    TypeManager.packages.Add(new KeyValuePair<string, Converter<string, Type>>(packages[i], lookups[i]));
            }
        }

        /// <summary>Mappings are "java/name:Managed.Type, Assembly" entries; returns the managed part, or null.</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            if (mappings == null || javaType == null)
                return null;
            string prefix = javaType + ":";
            foreach (string mapping in mappings)
            {
                if (mapping != null && mapping.StartsWith(prefix, StringComparison.Ordinal))
                    return mapping.Substring(prefix.Length);
            }
            return null;
        }

        /// <summary>The managed type that a registered package maps the Java class to, or null.</summary>
        internal static Type Lookup(string jniName)
        {
            int slash = jniName.LastIndexOf('/');
            string package = slash < 0 ? "" : jniName.Substring(0, slash);
            Converter<string, Type>[] found;
            lock (gate)
                found = packages.FindAll(p => p.Key == package).ConvertAll(p => p.Value).ToArray();
            foreach (var lookup in found)
            {
                Type type = lookup(jniName);
                if (type != null)
                    return type;
            }
            return null;
        }
    }
}
