/*
 * Control-indicator choices as a fixed set of static instances, each wrapping one string that
 * Value() returns; the internal constructor keeps other assemblies from adding values, and since
 * Equals is not overridden, instances compare by reference.
 */
using System;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public sealed class EControlIndicator
    {
        private readonly string _value;

        public string Value()
        {
            return _value;
        }

        internal EControlIndicator(String v)
        {
            _value = v;
        }

        public static readonly EControlIndicator Control = new EControlIndicator("cdf.resq.control.L");
        /// <summary>
        /// The three level entries hold identifier strings rather than the dotted key form that
        /// Control uses.
        /// </summary>
        public static readonly EControlIndicator ControlLevel1 = new EControlIndicator("F3778A97D0BF4BA5B3E5006934579A43");
        public static readonly EControlIndicator ControlLevel2 = new EControlIndicator("9062AE6DB77443D6933952B57926D8CC");
        public static readonly EControlIndicator ControlLevel3 = new EControlIndicator("FFC27CF97186485C95C6860F1890B50B");
        public static readonly EControlIndicator None = new EControlIndicator("none");

    }
}
