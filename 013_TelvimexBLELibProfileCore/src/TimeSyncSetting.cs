/*
 * Holds one serialized flag for the time sync setting; the parameterless constructor leaves it
 * false, and isEnabled returns the stored value.
 */
using System.Runtime.Serialization;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Time sync setting
    /// </summary>
    [DataContract]
    public class TimeSyncSetting : IData
    {
        [DataMember]
        private bool mValue;

        public TimeSyncSetting()
        {
        }

        public TimeSyncSetting(bool value)
        {
            mValue = value;
        }

        public bool isEnabled()
        {
            return mValue;
        }
    }
}
