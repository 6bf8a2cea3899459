/*
 * Class-based enum with exactly two instances, Accepted and Changed. Each wraps an advice
 * qualifier that the bolus and carbohydrate classes copy out in their constructors.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public sealed class EBolusAdviceAction
    {
        public static readonly EBolusAdviceAction Accepted = new EBolusAdviceAction(e_ResultQualifier.cdfresqadviceaccepted);
        public static readonly EBolusAdviceAction Changed = new EBolusAdviceAction(e_ResultQualifier.cdfresqadvicechanged);

        private readonly e_ResultQualifier? _value;

        public e_ResultQualifier? Value()
        {
            return _value;
        }

        internal EBolusAdviceAction(e_ResultQualifier? v)
        {
            _value = v;
        }
    }
}
