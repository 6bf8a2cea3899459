/*
 * Holds a meal bolus amount as text, a UUID derived from a parent UUID and an optional bolus-type
 * qualifier, in the same shape as BGCorrectBolus.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class MealCorrectionBolus
    {
        private readonly string dataValue;
        private string _uuid;
        private e_ResultQualifier? _bolusType;

        public MealCorrectionBolus(string dataValue, EBolusType type)
        {
            this.dataValue = dataValue;
            // A null type leaves the qualifier null.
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
            // There is no null check, and the argument goes to UUIDGenerator unchanged.
            _uuid = UUIDGenerator.GenerateMealBolusUUID(uuid);
        }

        public virtual e_ResultQualifier? GetBolusType()
        {
            return _bolusType;
        }

        public void SetBolusType(e_ResultQualifier? bolusType)
        {
            _bolusType = bolusType;
        }
    }
}
