using System;
using Android.App;
using Android.Content;
using Telvimex.AccuChekConnect.Android.Presentation;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    /// <summary>
    /// Base of the navigators: starts screens from the tracked current activity and hands them
    /// their data through the activity tracker, where the started screen's view model picks it up
    /// when it resumes.
    /// </summary>
    public abstract class NavigatorBase
    {
        private readonly IActivityTracker _activityTracker;
        private readonly IHomeNavigationHelper _homeNavigationHelper;

        protected NavigatorBase(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper)
        {
            _activityTracker = activityTracker;
            _homeNavigationHelper = homeNavigationHelper;
        }

        protected IActivity CurrentActivity
        {
            get
            {
                return _activityTracker.CurrentActivity;
            }
        }

        /// <summary>
        /// The current activity, or the application's context while no activity is tracked.
        /// </summary>
        protected Context Context
        {
            get
            {
                return CurrentActivity?.Context ?? global::Android.App.Application.Context;
            }
        }

        public void GoBack()
        {
            CurrentActivity.OnBackPressed();
        }

        /// <summary>
        /// The result data waits in the tracker for the screen below, which takes it on resume.
        /// </summary>
        public void GoBack(object resultData)
        {
            _activityTracker.Data = resultData;
            CurrentActivity.Finish();
        }

        public void GoHome(bool clearHistory)
        {
            var intent = new Intent(Context, _homeNavigationHelper.HomeActivityType);
            intent.SetFlags(clearHistory
                ? ActivityFlags.NewTask | ActivityFlags.ClearTask
                : ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        public void ResetCurrentData(object data)
        {
            CurrentActivity.ResetCurrentData(data);
        }

        protected void StartActivity<TActivity>(Result? result = null, bool finishCurrentActivity = false, object data = null)
        {
            StartActivity(typeof(TActivity), result, finishCurrentActivity, data);
        }

        protected void StartActivity(Type activityType, Result? result = null, bool finishCurrentActivity = false, object data = null)
        {
            StartActivity(new Intent(Context, activityType), result, finishCurrentActivity, data);
        }

        /// <summary>
        /// Starts the screen the intent names with <paramref name="data"/> for it; the result, when
        /// given, is set on the current activity, which is then finished if asked.
        /// </summary>
        protected void StartActivity(Intent intent, Result? result = null, bool finishCurrentActivity = false, object data = null)
        {
            var current = CurrentActivity;
            _activityTracker.Data = data;
            if (current != null)
            {
                current.StartActivity(intent);
            }
            else
            {
                intent.AddFlags(ActivityFlags.NewTask);
                Context.StartActivity(intent);
            }

            if (current == null)
                return;
            if (result.HasValue)
                current.SetResult(result.Value);
            if (finishCurrentActivity)
                current.Finish();
        }

        protected void StartActivityWithResult(Type activityType, bool finishCurrentActivity, object data, int requestCode, IActivity fromActivity = null)
        {
            StartActivityWithResult(new Intent(Context, activityType), finishCurrentActivity, data, requestCode, fromActivity);
        }

        /// <summary>
        /// Starts the screen for a result that comes back to <paramref name="fromActivity"/>, or to
        /// the current activity when none is given.
        /// </summary>
        protected void StartActivityWithResult(Intent intent, bool finishCurrentActivity, object data, int requestCode, IActivity fromActivity = null)
        {
            var current = CurrentActivity;
            var starter = fromActivity ?? current;
            _activityTracker.Data = data;
            starter.StartActivityForResult(intent, requestCode);
            if (finishCurrentActivity)
                current.Finish();
        }

        protected void FinishActivity()
        {
            CurrentActivity.Finish();
        }
    }
}
