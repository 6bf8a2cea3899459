/*
 * Declares how glucose ranges are worked out for a logbook entry or for a single value.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public interface IBgRangeCalculator
    {
        BgRange CalculateRange(LogBookEntry entry);
        BgRange CalculateTargetRange(Bg value);
        BgRange Calculate3DPTargetRange(Bg value, bool isPreEvent);
    }
}
