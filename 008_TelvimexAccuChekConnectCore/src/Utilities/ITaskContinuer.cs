namespace Telvimex.AccuChekConnect.Core.Utilities
{
    using System.Threading.Tasks;

    public interface ITaskContinuer
    {
        // T here is the intended type, and might not be directly convertible to Task<object>, hence sending it to the action method.
        Task ContinueWith<T>(Task<T> task, System.Action<Task<T>> continuationAction);
        /// <summary>
        /// This overload returns the continuation's result as a Task&lt;T&gt;.
        /// </summary>
        Task<T> ContinueWith<T>(Task<T> task, System.Func<Task<T>, T> continuationAction);
    }
}
