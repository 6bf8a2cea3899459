/*
 * Holds an advised carbohydrate amount as text, its derived UUID and an optional advice-action
 * qualifier.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class AdvicedCarbohydrates
    {
        private readonly string _dataValue;
        private string _uuid;
        private e_ResultQualifier? _bolusAction;

        public AdvicedCarbohydrates(string dataValue, EBolusAdviceAction action)
        {
            _dataValue = dataValue;
            // A null action leaves the qualifier null; otherwise the qualifier of Accepted or
            // Changed is stored.
            if (action != null)
            {
                SetBolusAction(action.Value());
            }
        }

        public virtual string GetDataValue()
        {
            return _dataValue;
        }


        public virtual void SetUuid(string uuid)
        {
            // A null uuid keeps the previous UUID instead of passing null to UUIDGenerator.
            if (uuid != null)
            {
                _uuid = UUIDGenerator.GenerateAdvicedCarbsUUID(uuid);
            }
        }

        public virtual string GetUuid()
        {
            return _uuid;
        }

        public virtual e_ResultQualifier? GetBolusAction()
        {
            return _bolusAction;
        }

        public void SetBolusAction(e_ResultQualifier? bolusAction)
        {
            _bolusAction = bolusAction;
        }
    }
}
