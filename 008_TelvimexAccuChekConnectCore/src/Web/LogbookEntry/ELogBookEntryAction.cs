/*
 * Logbook-entry sync actions as two fixed instances, each wrapping the string Value() returns.
 */
using System;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public sealed class ELogBookEntryAction
    {
        private readonly string _value;

        public string Value()
        {
            return _value;
        }

        internal ELogBookEntryAction(String v)
        {
            _value = v;
        }

        public static readonly ELogBookEntryAction New = new ELogBookEntryAction("cdf.sync.new");
        /// <summary>
        /// Delete's string ends in "deleted", not "delete", so it does not mirror New's form.
        /// </summary>
        public static readonly ELogBookEntryAction Delete = new ELogBookEntryAction("cdf.sync.deleted"); 
    }
}
