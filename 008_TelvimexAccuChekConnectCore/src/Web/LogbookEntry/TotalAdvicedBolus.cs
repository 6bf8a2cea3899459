/*
 * Holds the total advised bolus as text, a UUID derived from a parent UUID, and two optional
 * qualifiers: the advice action and the bolus type. A null constructor argument leaves its
 * qualifier null. Both setters stay public, so the qualifiers can be changed later.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class TotalAdvicedBolus
    {
        private readonly string dataValue;
        private string _uuid;
        private e_ResultQualifier? _action;
        private e_ResultQualifier? _bType;

        public TotalAdvicedBolus(string dataValue, EBolusAdviceAction action, EBolusType type)
        {
            this.dataValue = dataValue;
            // Action and type are checked separately, so either can be given without the other.
            if (action != null)
            {
                SetAction(action.Value());
            }
            if (type != null)
            {
                SetBolusType(type.Value());
            }
        }

        public virtual string GetDataValue()
        {
            return dataValue;
        }

        public virtual string GetUuid()
        {
            return _uuid;
        }

        public virtual void SetUuid(string uuid)
        {
            _uuid = UUIDGenerator.GenerateTotalBolusUUID(uuid);
        }

        public virtual e_ResultQualifier? GetAction()
        {
            return _action;
        }

        public void SetAction(e_ResultQualifier? action)
        {
            _action = action;
        }

        public virtual e_ResultQualifier? GetBolusType()
        {
            return _bType;
        }

        public void SetBolusType(e_ResultQualifier? bType)
        {
            _bType = bType;
        }
    }
}
