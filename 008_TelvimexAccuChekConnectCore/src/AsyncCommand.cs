/*
 * Wraps an asynchronous delegate as an ICommand, with and without a typed parameter. ExecuteAsync
 * sets a busy flag and raises CanExecuteChanged before and after awaiting the delegate, so bound
 * controls disable and then re-enable. Execute simply forwards to ExecuteAsync.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Core
{
    /// <summary>
    /// A command whose work is asynchronous. While the work runs the command cannot be executed
    /// again, so a second tap does not start it twice.
    /// </summary>
    public class AsyncCommand : ICommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;
        /// <summary>
        /// True only while the delegate is awaited; CanExecute returns false for that whole time.
        /// </summary>
        private bool _isExecuting;

        public event EventHandler CanExecuteChanged;

        public AsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return !_isExecuting && (_canExecute == null || _canExecute());
        }

        /// <summary>
        /// ICommand requires a void Execute, so the returned task is not observed here; callers
        /// that need completion use ExecuteAsync.
        /// </summary>
        public async void Execute(object parameter)
        {
            await ExecuteAsync();
        }

        public async Task ExecuteAsync()
        {
            // A call made while busy, or when the predicate says no, returns without running the
            // delegate.
            if (!CanExecute(null))
                return;

            _isExecuting = true;
            RaiseCanExecuteChanged();
            try
            {
                await _execute();
            }
            finally
            {
                // Cleared in finally so that a delegate that throws does not leave the command
                // disabled for good.
                _isExecuting = false;
                RaiseCanExecuteChanged();
            }
        }

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// An asynchronous command that takes a parameter of type T.
    /// </summary>
    public class AsyncCommand<T> : ICommand
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;
        private bool _isExecuting;

        public event EventHandler CanExecuteChanged;

        public AsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // The parameter is cast to T before the predicate sees it, so a parameter of another
            // type makes this throw.
            return !_isExecuting && (_canExecute == null || _canExecute((T) parameter));
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync((T) parameter);
        }

        public async Task ExecuteAsync(T parameter)
        {
            if (!CanExecute(parameter))
                return;

            _isExecuting = true;
            RaiseCanExecuteChanged();
            try
            {
                await _execute(parameter);
            }
            finally
            {
                _isExecuting = false;
                RaiseCanExecuteChanged();
            }
        }

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
