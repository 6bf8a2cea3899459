/*
 * Response data that pairs a time status, customer offset and time source value with a nested
 * settings object.
 */
namespace Telvimex.BLELib.Profile.Core
{
    public class ManagedBaseTimeOffsetSettingsResponse : IData
    {
        public TimeManagementStatus Status { get; set; }
        public int CustomerOffset { get; set; }

        public short TimeSourceEnumerationValue { get; set; }

        public ManagedBaseTimeOffsetSettings ManagedBaseTimeOffsetSetting { get; set; }
    }
}
