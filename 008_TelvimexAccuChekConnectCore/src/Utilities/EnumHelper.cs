/*
 * Reflection helpers for enums and enum-like classes. GetAll lists every public static field whose
 * declared type is exactly T and caches the resulting array per type. GetAttr finds the declared
 * member whose name matches the value's ToString and reads one attribute from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public static class EnumHelper
    {
        public static Dictionary<Type, object> Cache = new Dictionary<Type, object>();

        public static IEnumerable<T> GetAll<T>()
        {
            if (!Cache.ContainsKey(typeof(T)))
            {
                Cache[typeof(T)] = typeof(T).GetTypeInfo().DeclaredFields
                    .Where(f => f.IsPublic && f.IsStatic)
                    .Where(f => f.FieldType == typeof(T))
                    .Select(f => (T)f.GetValue(null))
                    .ToArray();
            }

            return (IEnumerable<T>) Cache[typeof(T)];
        }

        public static TAttr GetAttr<TEnum, TAttr>(TEnum target) where TAttr : Attribute
        {
            var enumMember = typeof(TEnum).GetTypeInfo().DeclaredMembers.FirstOrDefault(m => m.Name == target.ToString());
            if (enumMember == null) { return default(TAttr); }

            // Returns null when the member has no attribute of that type; inherited attributes are
            // not searched.
            return (TAttr)enumMember.GetCustomAttributes(typeof(TAttr), false).FirstOrDefault();
        }
    }
}
