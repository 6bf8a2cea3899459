/*
 * Holds a heart-rate value as text and a UUID made by appending "_HR" to a parent UUID.
 */
namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class HeartRate
    {
        private string _uuid;
        private readonly string dataValue;

        public HeartRate(string dataValue)
        {
            this.dataValue = dataValue;
        }

        public virtual string GetDataValue()
        {
            return dataValue;
        }

        public virtual string GetUuid()
        {
            return _uuid;
        }

        /// <summary>
        /// String concatenation treats null as empty, so a null uuid gives "_HR".
        /// </summary>
        public virtual void SetUuid(string uuid)
        {
            _uuid = uuid + "_HR";
        }
    }
}
