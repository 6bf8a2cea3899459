/*
 * A plain pair of unsigned 16-bit low and high target bounds.
 */
namespace Telvimex.BLELib.Profile.Core
{
    public class TargetRangeData
    {
        public ushort TargetLow { get; set; }
        public ushort TargetHigh { get; set; }
    }
}
