/*
 * Holds a correction bolus amount as text, a UUID derived from a parent UUID and an optional
 * bolus-type qualifier.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class BGCorrectBolus
    {
        private readonly string dataValue;
        private string _uuid;
        private e_ResultQualifier? _bType;

        public BGCorrectBolus(string dataValue, EBolusType type)
        {
            this.dataValue = dataValue;
            // A null type leaves the qualifier null; otherwise the qualifier of the EBolusType is
            // stored.
            if (type != null)
            {
                SetBolusType(type.Value());
            }
        }

        public string GetDataValue()
        {
            return dataValue;
        }

        public string GetUuid()
        {
            return _uuid;
        }

        public void SetUuid(string uuid)
        {
            // Unlike A1C and AdvicedCarbohydrates, there is no null check here, and the argument
            // goes to UUIDGenerator as it is.
            _uuid = UUIDGenerator.GenerateCorrectionBolusUUID(uuid);
        }

        public e_ResultQualifier? GetBolusType()
        {
            return _bType;
        }

        public void SetBolusType(e_ResultQualifier? bType)
        {
            _bType = bType;
        }
    }
}
