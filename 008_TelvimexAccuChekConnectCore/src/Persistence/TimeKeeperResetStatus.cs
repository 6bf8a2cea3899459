/*
 * Unknown is 0, so an uninitialised value reads as Unknown.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public enum TimeKeeperResetStatus
    {
        Unknown,
        ResetRequired,
        Done,
    }
}
