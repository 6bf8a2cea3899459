/*
 * Holds one serialized flag for the auto-send setting; the parameterless constructor leaves it
 * false, and isEnabled returns the stored value.
 */
using System.Runtime.Serialization;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Auto send setting
    /// </summary>
    [DataContract]
    public class AutoSendSetting : IData
    {
        [DataMember]
        private bool _value;

        public AutoSendSetting()
        {
        }

        public AutoSendSetting(bool value)
        {
            _value = value;
        }

        public bool isEnabled()
        {
            return _value;
        }
    }
}
