using System;
using Android.OS;
using Telvimex.AccuChekConnect.Core;

namespace Telvimex.AccuChekConnect.Android
{
	/// <summary>
	/// Allows to invoke operations on main thread or in other thread.
	/// </summary>
	public class MainDispatcher : IMainDispatcher
	{
		private readonly Handler _handler = new Handler(Looper.MainLooper);
		/// <summary>
		/// Invoke the callback in the main UI thread.
		/// </summary>
		/// <param name="action">Callback to invoke.</param>
		public void Invoke(Action action)
		{
			// Queues the action on the main looper and returns at once; it runs later, even when
			// called from the main thread.
			_handler.Post(action);
		}
	}
}
