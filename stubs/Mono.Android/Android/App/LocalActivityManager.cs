// Stand-in for android.app.LocalActivityManager: runs child activities embedded in a parent (the tabs of a
// TabHost): each is created once by tag, follows the lifecycle that the parent dispatches to it, and is not
// on the back stack.
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class LocalActivityManager : Java.Lang.Object
    {
        readonly Activity parent;
        readonly Dictionary<string, Activity> activities = new Dictionary<string, Activity>();
        readonly List<string> order = new List<string>();
        string current;

        public LocalActivityManager(Activity parent, bool singleMode)
        {
            this.parent = parent;
        }

        public void DispatchCreate(Bundle state)
        {
        }

        /// <summary>
        /// Starts (or brings back) the child activity of a tag: created with the intent on first use, resumed
        /// while current; the one that was current is paused. Returns its window, whose decor view holds its content.
        /// </summary>
        public Window StartActivity(string id, Intent intent)
        {
            if (current != null && current != id && activities.TryGetValue(current, out var previous))
            {
                ActivityStack.Pause(previous);
            }
            current = id;
            if (!activities.TryGetValue(id, out var activity))
            {
                activity = ActivityStack.CreateEmbedded(parent, intent);
                activities[id] = activity;
                order.Add(id);
            }
            else if (parent.IsResumed)
            {
                ActivityStack.Resume(activity);
            }
            return activity.Window;
        }

        public Activity GetActivity(string id)
        {
            return id != null && activities.TryGetValue(id, out var activity) ? activity : null;
        }

        public Activity CurrentActivity
        {
            get { return GetActivity(current); }
        }

        public string CurrentId
        {
            get { return current; }
        }

        public void DispatchResume()
        {
            var activity = CurrentActivity;
            if (activity != null)
            {
                ActivityStack.Resume(activity);
            }
        }

        public void DispatchPause(bool finishing)
        {
            var activity = CurrentActivity;
            if (activity != null)
            {
                ActivityStack.Pause(activity);
            }
        }

        public void DispatchStop()
        {
            foreach (var id in order)
            {
                ActivityStack.Stop(activities[id]);
            }
        }

        public void DispatchDestroy(bool finishing)
        {
            foreach (var id in order)
            {
                ActivityStack.Destroy(activities[id]);
            }
            activities.Clear();
            order.Clear();
            current = null;
        }
    }
}
