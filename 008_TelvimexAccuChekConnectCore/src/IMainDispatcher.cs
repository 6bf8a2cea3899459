using System;

namespace Telvimex.AccuChekConnect.Core
{
    /// <summary>
    /// Runs work on the UI thread.
    /// </summary>
    public interface IMainDispatcher
    {
        void Invoke(Action action);
    }
}
