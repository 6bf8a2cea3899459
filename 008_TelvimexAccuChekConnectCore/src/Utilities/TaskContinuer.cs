/*
 * Thin wrapper over Task.ContinueWith with default options, so each continuation runs once the
 * task finishes in any state, including faulted or canceled. The second overload returns the
 * continuation's own result as a Task<T>.
 */
using System;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public sealed class TaskContinuer : ITaskContinuer
    {
        public Task ContinueWith<T>(Task<T> task, Action<Task<T>> continuationAction)
        {
            return task.ContinueWith(continuationAction);
        }

        public Task<T> ContinueWith<T>(Task<T> task, Func<Task<T>, T> continuationAction)
        {
            return task.ContinueWith(continuationAction);
        }
    }
}
