/*
 * Declares a single callback, HandleRefreshFailureEvent, that takes no arguments and returns
 * nothing.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IRefreshFailureHandler
    {
        void HandleRefreshFailureEvent();
    }
}
