/*
 * Wraps caller-supplied delegates as ICommand objects, in a parameterless form and a form typed on
 * T. Execute runs the stored action. CanExecute asks the optional predicate, or answers true when
 * none was given. Listeners learn to re-query CanExecute only when the owner calls
 * RaiseCanExecuteChanged.
 */
using System;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Core
{
	public class DelegateCommand : ICommand
	{
		public event EventHandler CanExecuteChanged;

		public Action ExecutedHandler { get; private set; }
		public Func<bool> CanExecuteHandler { get; private set; }

		public DelegateCommand(Action executedHandler, Func<bool> canExecuteHandler = null)
		{
			// The action is required, but the predicate may be null.
			if (executedHandler == null)
				throw new ArgumentNullException("executedHandler");

			ExecutedHandler = executedHandler;
			CanExecuteHandler = canExecuteHandler;
		}

		public void Execute(object parameter)
		{
			ExecutedHandler();
		}

		public bool CanExecute(object parameter)
		{
			// With no predicate the command is always enabled.
			return (CanExecuteHandler == null) || CanExecuteHandler();
		}

		public void RaiseCanExecuteChanged()
		{
			if (CanExecuteChanged != null)
				CanExecuteChanged(this, new EventArgs());
		}
	}

	public class DelegateCommand<T> : ICommand
	{
		public event EventHandler CanExecuteChanged;

		public Action<T> ExecutedHandler { get; private set; }
		public Func<T, bool> CanExecuteHandler { get; private set; }

		public DelegateCommand(Action<T> executedHandler, Func<T, bool> canExecuteHandler = null)
		{
			if (executedHandler == null)
				throw new ArgumentNullException("executedHandler");

			ExecutedHandler = executedHandler;
			CanExecuteHandler = canExecuteHandler;
		}

		public void Execute(object parameter)
		{
			// The parameter is cast to T, so a parameter of another type throws
			// InvalidCastException, and null works only when T accepts null.
			ExecutedHandler((T)parameter);
		}

		public bool CanExecute(object parameter)
		{
			return (CanExecuteHandler == null) || CanExecuteHandler((T)parameter);
		}

		public void RaiseCanExecuteChanged()
		{
			if (CanExecuteChanged != null)
				CanExecuteChanged(this, new EventArgs());
		}
	}


}
