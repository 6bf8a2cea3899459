/*
 * Class-based enum of four bolus types, each wrapping a qualifier. The internal constructor keeps
 * new instances inside this assembly.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public sealed class EBolusType
    {
        public static readonly EBolusType Standard = new EBolusType(e_ResultQualifier.cdfresquprbolustypestandard);
        public static readonly EBolusType Extended = new EBolusType(e_ResultQualifier.cdfresquprslowbolustypeextended);
        public static readonly EBolusType Multiwave = new EBolusType(e_ResultQualifier.cdfresquprbolustypemultiwave);
        public static readonly EBolusType SlowMultiwave = new EBolusType(e_ResultQualifier.cdfresquprslowbolustypemultiwave);

        /// <summary>
        /// Not nullable, so Value always yields a qualifier. To express "no type", callers pass a
        /// null EBolusType to the bolus constructors.
        /// </summary>
        private readonly e_ResultQualifier _value;

        public e_ResultQualifier Value()
        {
            return _value;
        }

        internal EBolusType(e_ResultQualifier v)
        {
            _value = v;
        }
    }
}
