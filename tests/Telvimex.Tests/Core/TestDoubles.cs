/*
 * Provides two test doubles. SettingsDouble is a DispatchProxy behind IUserSettings that answers
 * property reads and method calls from a name-keyed dictionary. It can run stored delegates with
 * the call's arguments, and falls back to the return type's default. TestDisplayUnits is a
 * settable IDisplayUnits.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.Tests.Core
{
    /// <summary>
    /// Test double for IUserSettings: property reads return the values a test puts in Values (or
    /// the type's default), calls return defaults.
    /// </summary>
    public class SettingsDouble : DispatchProxy
    {
        /// <summary>
        /// Keys are property names without the get_ prefix, or plain method names.
        /// </summary>
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        public static IUserSettings Create(Dictionary<string, object> values)
        {
            // DispatchProxy.Create returns an object typed as IUserSettings that is in fact a
            // SettingsDouble.
            var settings = Create<IUserSettings, SettingsDouble>();
            foreach (var pair in values)
            {
                ((SettingsDouble) (object) settings).Values[pair.Key] = pair.Value;
            }
            return settings;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            // A getter call named get_BgTargetHypo looks up BgTargetHypo. A method such as
            // GetThreeDayBgTargetLow keeps its full name.
            var name = targetMethod.Name.StartsWith("get_") ? targetMethod.Name.Substring(4) : targetMethod.Name;
            object value;
            if (Values.TryGetValue(name, out value))
            {
                // A stored delegate runs with the call's arguments, so
                // GetThreeDayBgTargetLow(true) can return a different value than with false.
                return value is Delegate ? ((Delegate) value).DynamicInvoke(args) : value;
            }
            var type = targetMethod.ReturnType;
            // Unset members give 0, false or the enum default for value types, and null for
            // reference types and void.
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>
    /// The units a test chooses to see values in.
    /// </summary>
    public sealed class TestDisplayUnits : IDisplayUnits
    {
        public BloodGlucoseUnit BgUnit { get; set; }
        public BloodPressureUnit BloodPressureUnit { get; set; }
        public CarbUnit CarbUnit { get; set; }
        public WeightUnit WeightUnit { get; set; }
        public CalorieUnit CalorieUnit { get; set; }
    }
}
