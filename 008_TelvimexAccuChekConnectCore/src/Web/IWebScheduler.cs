/*
 * Runs web uploads; SendAllDataToWeb can report completion through an Action<bool> callback.
 */
using System;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IWebScheduler
    {
        void Run();
        void SendAllDataToWeb(Action<bool> doneCallbackAction);
        void SendAllDataToWeb();
        bool QueueIsEmpty();
    }
}
