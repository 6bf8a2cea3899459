/*
 * Upgrade states: working, finished or failed.
 */
namespace Telvimex.AccuChekConnect.Core.Upgrade
{
    public enum UpgradeState
    {
        Working,
        Finished,
        Failed
    }
}
