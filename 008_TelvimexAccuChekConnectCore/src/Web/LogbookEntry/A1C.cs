/*
 * Holds an A1C value as text, together with a UUID that is derived from a parent UUID.
 */
namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class A1C
    {
        private readonly string _dataValue;
        private string _uuid;

        public A1C(string dataValue)
        {
            _dataValue = dataValue;
        }

        public virtual string GetDataValue()
        {
            return _dataValue;
        }

        public virtual string GetUuid()
        {
            return _uuid;
        }

        public virtual void SetUuid(string uuid)
        {
            // A null uuid keeps the previous value, while "abc" becomes "abcA1C".
            if (uuid != null)
            {
                _uuid = uuid + "A1C";
            }
        }
    }
}
