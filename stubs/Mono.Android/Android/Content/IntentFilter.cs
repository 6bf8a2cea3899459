// Stand-in for android.content.IntentFilter: the actions and categories a receiver listens for.
using System.Collections.Generic;

namespace Android.Content
{
    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();
        readonly List<string> categories = new List<string>();

        public IntentFilter()
        {
        }

        public IntentFilter(string action)
        {
            AddAction(action);
        }

        public int Priority { get; set; }

        public void AddAction(string action)
        {
            if (!actions.Contains(action))
            {
                actions.Add(action);
            }
        }

        public void AddCategory(string category)
        {
            if (!categories.Contains(category))
            {
                categories.Add(category);
            }
        }

        public bool HasCategory(string category)
        {
            return categories.Contains(category);
        }

        public string GetAction(int index)
        {
            return actions[index];
        }

        public IEnumerable<string> Actions
        {
            get { return actions; }
        }

        /// <summary>
        /// As on Android: the intent's action must be one of the filter's, and each of the intent's
        /// categories must be one of the filter's.
        /// </summary>
        public bool Matches(Intent intent)
        {
            if (intent.Action == null || !actions.Contains(intent.Action))
            {
                return false;
            }
            var wanted = intent.Categories;
            if (wanted != null)
            {
                foreach (var category in wanted)
                {
                    if (!categories.Contains(category))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
