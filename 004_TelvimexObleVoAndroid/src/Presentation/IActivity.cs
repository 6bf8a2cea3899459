using System;
using Android.App;
using Android.Content;
using Android.Views;

namespace Telvimex.ObleVo.Android.Presentation
{
	/// <summary>
	/// IActivity interface. The interface to interact with the android activity.
	/// </summary>
	public interface IActivity
	{
		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		string Title { get; set; }

		/// <returns>The Current Screen name to Analytics.</returns>
		string AnalyticsScreenName { get; }

		/// <summary>
		/// Gets the name of the package.
		/// </summary>
		/// <value>The name of the package.</value>
		string PackageName { get; }

		/// <summary>
		/// Gets the action bar.
		/// </summary>
		/// <value>The action bar.</value>
		ActionBar ActionBar { get; }

		/// <summary>
		/// Start the specified activity using intent.
		/// </summary>
		/// <param name="intent">Intent.</param>
		void StartActivity(Intent intent);

		/// <summary>
		/// Start the specified activity using type.
		/// </summary>
		/// <param name="activityType">Activity type.</param>
		void StartActivity(Type activityType);

		/// <summary>
		/// Looks up a view in the current screen's layout by resource id; the result is a plain
		/// View that callers must cast to the expected widget type.
		/// </summary>
		View FindViewById(int id);

		/// <summary>
		/// Start the activity for result using intent
		/// </summary>
		/// <param name="intent">Intent.</param>
		/// <param name="requestCode">Request code.</param>
		void StartActivityForResult(Intent intent, int requestCode);

		/// <summary>
		/// Start the activity for result using type.
		/// </summary>
		/// <param name="activityType">Activity type.</param>
		/// <param name="requestCode">Request code.</param>
		void StartActivityForResult(Type activityType, int requestCode);

		/// <summary>
		/// Handles the back button press.
		/// </summary>
		void OnBackPressed();

		/// <summary>
		/// Finish this instance.
		/// </summary>
		void Finish();

		/// <summary>
		/// Finish the current activity and all the activities in stack
		/// </summary>
		void FinishAffinity();

		/// <summary>
		/// Sets the result for activity using result code
		/// </summary>
		/// <param name="resultCode">Result code.</param>
		void SetResult(Result resultCode);

		/// <summary>
		/// Resets CurrentData in ActivityTracker
		/// </summary>
		/// <param name="data">Data.</param>
		void ResetCurrentData(object data);

		/// <summary>
		/// Gets the context.
		/// </summary>
		/// <value>The context.</value>
		Context Context { get; }

		/// <summary>
		/// Gets the intent.
		/// </summary>
		/// <value>The intent.</value>
		Intent Intent { get; }
	}
}
