/*
 * Enumerates, counts, parses and converts enum values by generic type, checking at run time that
 * the type argument is an enum or, for Parse and Convert, a nullable enum. Convert works by
 * turning the value into its name string and passing that to Parse.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Telvimex.AccuChekConnect.Core
{
    public static class EnumUtil
    {
        /// <summary>
        /// Copies Enum.GetValues into a list with one element per declared name, so names that
        /// share a value appear more than once.
        /// </summary>
        public static IEnumerable<TEnum> GetValues<TEnum>() where TEnum : struct
        {
            var type = typeof(TEnum);
            if (type.GetTypeInfo().IsEnum == false)
                throw new InvalidOperationException("Generic type must be an enumeration.");

            var enumList = new List<TEnum>();

            foreach (var value in Enum.GetValues(typeof(TEnum)))
            {
                enumList.Add((TEnum)value);
            }

            return enumList;
        }

        public static IEnumerable<TEnum?> GetNullableValues<TEnum>() where TEnum : struct
        {
            var enums = GetValues<TEnum>();
            var nullableEnums = new List<TEnum?>();

            foreach (var value in enums)
            {
                nullableEnums.Add(value);
            }

            return nullableEnums;
        }

        /// <summary>
        /// For a plain enum, a null value reaches Enum.Parse and throws, while for a nullable enum
        /// a null value returns null. Enum.Parse matches names case-sensitively and also accepts
        /// numeric strings.
        /// </summary>
        public static TEnum Parse<TEnum>(string value)
        {
            const string exceptionText = "Generic type must be an enumeration or an nullable enumeration.";

            var type = typeof (TEnum);

            // simple case: generic type is an enum
            if (type.GetTypeInfo().IsEnum)
                return (TEnum) Enum.Parse(typeof (TEnum), value);

            // complicated case: generic type is a nullable enum
            if (!type.GetTypeInfo().IsGenericType || !type.GetGenericTypeDefinition().Equals(typeof (Nullable<>)))
                throw new InvalidOperationException(exceptionText);

            var underlyingType = Nullable.GetUnderlyingType(type);

            if (underlyingType == null || !underlyingType.GetTypeInfo().IsEnum)
                throw new InvalidOperationException(exceptionText);

            if (Equals(value, null))
                return default(TEnum);

            return (TEnum)Enum.Parse(underlyingType, value);
        }

        /// <summary>
        /// Maps by member name, so a defined CarbUnit.Grams converts only if the target enum also
        /// has a Grams member, and a null source gives null for a nullable target.
        /// </summary>
        public static TEnum Convert<TEnum>(Enum value)
        {
            var sValue = Equals(value, null) ? null : value.ToString();
            return EnumUtil.Parse<TEnum>(sValue);
        }

        public static int Count<TEnum>() where TEnum:struct
        {
            var type = typeof(TEnum);
            if (type.GetTypeInfo().IsEnum == false)
                throw new InvalidOperationException("Generic type must be an enumeration.");

            return Enum.GetValues(typeof(TEnum)).Length;
        }
    }
}
