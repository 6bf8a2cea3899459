// Stand-in for androidx.viewpager.widget.ViewPager and PagerAdapter: a pager shows one page of its adapter
// at a time (the others hidden); changing the current item raises the page callbacks.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal event Action Changed;

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            throw new NotSupportedException("Required method instantiateItem was not overridden");
        }

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual void StartUpdate(ViewGroup container)
        {
        }

        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual string GetPageTitle(int position)
        {
            return null;
        }

        public virtual void NotifyDataSetChanged()
        {
            Changed?.Invoke();
        }
    }

    public class ViewPager : ViewGroup
    {
        public interface IOnPageChangeListener
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
            void OnPageScrollStateChanged(int state);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object>();
        PagerAdapter adapter;
        int currentItem;

        public ViewPager(Context context)
            : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= Populate;
                    foreach (var page in pages)
                    {
                        adapter.DestroyItem(this, page.Key, page.Value);
                    }
                    pages.Clear();
                }
                adapter = value;
                currentItem = 0;
                if (adapter != null)
                {
                    // The pager gets a generated id if it has none; the AndroidX pager does not,
                    // and its fragment pager adapter throws for a pager without an id.
                    if (Id == 0)
                    {
                        Id = GenerateViewId();
                    }
                    adapter.Changed += Populate;
                    Populate();
                }
            }
        }

        /// <summary>Setting a new page shows it and raises OnPageSelected and PageSelected.</summary>
        public int CurrentItem
        {
            get { return currentItem; }
            set
            {
                // Out-of-range values are ignored here, where the AndroidX pager clamps them to
                // the first or last page.
                if (adapter == null || value < 0 || value >= adapter.Count || value == currentItem)
                {
                    return;
                }
                currentItem = value;
                Populate();
                // Only OnPageSelected is raised; this stub never calls OnPageScrolled or
                // OnPageScrollStateChanged.
                foreach (var listener in listeners.ToArray())
                {
                    listener.OnPageSelected(value);
                }
                PageSelected?.Invoke(this, new PageSelectedEventArgs(value));
            }
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public void SetOnPageChangeListener(IOnPageChangeListener listener)
        {
            listeners.Clear();
            if (listener != null)
            {
                listeners.Add(listener);
            }
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener)
        {
            listeners.Add(listener);
        }

        public void RemoveOnPageChangeListener(IOnPageChangeListener listener)
        {
            listeners.Remove(listener);
        }

        /// <summary>
        /// Stored but not read here, since only the current page is made; the AndroidX pager keeps
        /// this many pages on each side of it.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;

        /// <summary>Makes the current page (once) and shows only its views.</summary>
        void Populate()
        {
            if (adapter == null || adapter.Count == 0)
            {
                return;
            }
            currentItem = Math.Min(currentItem, adapter.Count - 1);
            adapter.StartUpdate(this);
            if (!pages.ContainsKey(currentItem))
            {
                pages[currentItem] = adapter.InstantiateItem(this, currentItem);
            }
            adapter.SetPrimaryItem(this, currentItem, pages[currentItem]);
            adapter.FinishUpdate(this);
            for (int i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                child.Visibility = adapter.IsViewFromObject(child, pages[currentItem]) ? ViewStates.Visible : ViewStates.Gone;
            }
        }
    }
}
