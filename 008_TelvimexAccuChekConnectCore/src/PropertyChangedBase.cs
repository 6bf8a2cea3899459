/*
 * Base for objects that notify bound views of property changes and own a Binder released on
 * Dispose. Derived setters call RaiseAndSetIfChanged, which stores the value and raises
 * PropertyChanged only when it differs. The compiler fills in the caller's member name, and every
 * raise goes through the virtual OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using Telvimex.AccuChekConnect.Core.Utilities;

namespace Telvimex.AccuChekConnect.Core
{
	/// <summary>
	/// Anyone who wants to support notifications should 
	/// inherit from this class
	/// </summary>
	public abstract class PropertyChangedBase : INotifyPropertyChanged, IDisposable
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected Binder Bindings { get { return _bindings; } }
		private Binder _bindings = new Binder();

		protected PropertyChangedBase()
		{
		}

		protected bool RaiseAndSetIfChanged<T>(
			ref T field,
			T value,
			[CallerMemberName]string propertyName = null)
		{
			// With the default comparer, setting 5 over 5 returns false and raises nothing.
			if (EqualityComparer<T>.Default.Equals(field, value))
				return false;

			field = value;
			RaisePropertyChanged(propertyName);

			return true;
		}

		protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		protected void RaiseAllPropertiesChanged()
		{
			// An empty property name tells listeners that all properties changed.
			RaisePropertyChanged(string.Empty);
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
		{
			// The local copy keeps an unsubscribe between the check and the call from invoking
			// null.
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, args);
		}

		public virtual void Dispose()
		{
			// The null check makes a repeat Dispose do nothing, and after Dispose, Bindings
			// returns null.
			if (_bindings != null)
			{
				_bindings.Dispose();
				_bindings = null;
			}
		}
	}
}
