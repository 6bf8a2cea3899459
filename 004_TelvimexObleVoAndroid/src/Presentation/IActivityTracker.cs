using System;
using Telvimex.ObleVo.Android.Navigation;

namespace Telvimex.ObleVo.Android.Presentation
{
	/// <summary>
	/// Tracks the current Activity
	/// </summary>
	public interface IActivityTracker : IDisposable
	{
		/// <summary>
		/// Gets or sets the current activity.
		/// </summary>
		/// <value>The current activity.</value>
		IActivity CurrentActivity { get; set; }

		/// <summary>
		/// Gets the flag which determines whether the current activity has data
		/// </summary>
		/// <value>True if has data</value>
		bool HasData { get; }

		/// <summary>
		/// Gets or sets the current data.
		/// </summary>
		/// <value>The current data set for the current Activity.</value>
		object Data { get; set; }
	}
}
