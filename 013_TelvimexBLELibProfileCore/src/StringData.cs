/*
 * Wraps one string as response data; the parameterless constructor leaves it null.
 */
namespace Telvimex.BLELib.Profile.Core
{
    public class StringData : IData
    {
        public StringData()
        {
        }

        public StringData(string data)
        {
            Data = data;
        }

        public string Data { get; set; }
    }

}
