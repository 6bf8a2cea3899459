/*
 * Reports network status as None, Wifi or CellularOnly.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface INetworkMonitor
    {
        NetworkStatus GetStatus();
    }

    public enum NetworkStatus
    {
        None,
        Wifi,
        CellularOnly
    }
}
