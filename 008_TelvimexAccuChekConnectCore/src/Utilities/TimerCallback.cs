/*
 * Callback taking one object state, the same shape as System.Threading.TimerCallback.
 */
namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public delegate void TimerCallback(object state);
}
