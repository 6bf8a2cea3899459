/*
 * Result flags as a fixed set of instances, each wrapping one string returned by Value().
 */
using System;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public sealed class EIndicator
    {
        private readonly string _value;
        public string Value()
        {
            return _value;
        }

        internal EIndicator(String v)
        {
            _value = v;
        }
        /// <summary>
        /// Hi and Lo mark a result above or below range; None marks no flag.
        /// </summary>
        public static readonly EIndicator Hi = new EIndicator("cdf.resq.result.flag.range.above");
        public static readonly EIndicator Lo = new EIndicator("cdf.resq.result.flag.range.below");
        public static readonly EIndicator None = new EIndicator("none");
    }
}
