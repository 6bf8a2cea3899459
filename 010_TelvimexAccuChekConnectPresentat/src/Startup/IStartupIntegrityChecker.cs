/*
 * Async startup check that returns a bool, plus registration of a callback to run on success.
 */
using System;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Presentation.Startup
{
    public interface IStartupIntegrityChecker
    {
        Task<bool> ExecuteAsync();

        void NotifyOnSuccess(Action successCallback);
    }
}
