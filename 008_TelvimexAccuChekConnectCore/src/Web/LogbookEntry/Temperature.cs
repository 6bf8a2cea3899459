/*
 * Immutable temperature reading held as text. Its UUID is supplied by the caller at construction
 * rather than derived from a parent UUID.
 */
namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class Temperature
    {
        private readonly string dataValue;
        private readonly string uuid;

        public Temperature(string dataValue, string uuid)
        {
            this.dataValue = dataValue;
            this.uuid = uuid;
        }

        public virtual string GetDataValue()
        {
            return dataValue;
        }

        public virtual string GetUuid()
        {
            return uuid;
        }
    }
}
