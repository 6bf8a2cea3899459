/*
 * Response data with a target range status and three range objects: single, before meal and after
 * meal.
 */
namespace Telvimex.BLELib.Profile.Core
{
    public class TargetRangeResponseData:IData
    {
        public TargetRangeStatus TargetRangeStatus { get; set; }
        public TargetRangeData SingleTargetRange { get; set; }
        public TargetRangeData BeforeTargetRange { get; set; }
        public TargetRangeData AfterTargetRange { get; set; }
    }
}
