/*
 * Holds one serialized flag for the pattern detection response; the parameterless constructor
 * leaves it false, and isEnabled returns the stored value.
 */
using System.Runtime.Serialization;

namespace Telvimex.BLELib.Profile.Core
{
    [DataContract]
    public class PatternDetectionResponseData : IData
    {
        [DataMember]
        private bool _value;

        public PatternDetectionResponseData()
        {
        }

        public PatternDetectionResponseData(bool value)
        {
            _value = value;
        }

        public bool isEnabled()
        {
            return _value;
        }
    }
}
