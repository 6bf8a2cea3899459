// Stand-in for android.widget.TabHost and TabWidget: tabs with indicator views (tapping one selects it) and
// content made when the tab is first shown — a view, a factory's view, or an activity started through the
// local activity manager; changing the tab raises TabChanged.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TabWidget : LinearLayout
    {
        public TabWidget(Context context)
            : base(context)
        {
        }

        public TabWidget(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class TabHost : FrameLayout
    {
        public interface IOnTabChangeListener
        {
            void OnTabChanged(string tabId);
        }

        public interface ITabContentFactory
        {
            View CreateTabContent(string tag);
        }

        public class TabChangeEventArgs : EventArgs
        {
            public TabChangeEventArgs(string tabId)
            {
                TabId = tabId;
            }

            public string TabId { get; }
        }

        public sealed class TabSpec : Java.Lang.Object
        {
            internal TabSpec(string tag)
            {
                Tag = tag;
            }

            public string Tag { get; }

            internal View IndicatorView;
            internal string IndicatorLabel;
            internal Intent ContentIntent;
            internal ITabContentFactory ContentFactory;
            internal int ContentViewId;
            internal View Content;

            public TabSpec SetIndicator(View view)
            {
                IndicatorView = view;
                return this;
            }

            public TabSpec SetIndicator(string label)
            {
                IndicatorLabel = label;
                return this;
            }

            public TabSpec SetContent(Intent intent)
            {
                ContentIntent = intent;
                return this;
            }

            public TabSpec SetContent(ITabContentFactory contentFactory)
            {
                ContentFactory = contentFactory;
                return this;
            }

            public TabSpec SetContent(int viewId)
            {
                ContentViewId = viewId;
                return this;
            }
        }

        readonly List<TabSpec> tabs = new List<TabSpec>();
        LocalActivityManager activityManager;
        IOnTabChangeListener listener;
        ViewGroup tabWidget;
        ViewGroup tabContent;
        int currentTab = -1;

        public TabHost(Context context)
            : base(context)
        {
        }

        public TabHost(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <summary>Finds the tab widget (android:id/tabs) and content frame (android:id/tabcontent), made when the layout has none.</summary>
        public void Setup()
        {
            tabWidget = FindViewById(Android.Resource.Id.Tabs) as ViewGroup;
            tabContent = FindViewById(Android.Resource.Id.TabContent) as ViewGroup;
            // Android's own Setup throws when the layout has no view with the tabs id or the
            // tabcontent id; this stub adds a new TabWidget or FrameLayout instead, so a layout
            // missing them still works here.
            if (tabWidget == null)
            {
                tabWidget = new TabWidget(Context) { Id = Android.Resource.Id.Tabs };
                AddView(tabWidget);
            }
            if (tabContent == null)
            {
                tabContent = new FrameLayout(Context) { Id = Android.Resource.Id.TabContent };
                AddView(tabContent);
            }
        }

        public void Setup(LocalActivityManager activityGroup)
        {
            Setup();
            activityManager = activityGroup;
        }

        public TabWidget TabWidget
        {
            get { return tabWidget as TabWidget; }
        }

        public FrameLayout TabContentView
        {
            get { return tabContent as FrameLayout; }
        }

        public TabSpec NewTabSpec(string tag)
        {
            return new TabSpec(tag);
        }

        /// <summary>Adds the tab's indicator; the first tab becomes current.</summary>
        public void AddTab(TabSpec tabSpec)
        {
            if (tabWidget == null)
            {
                throw new InvalidOperationException("Did you forget to call 'public void setup()'?");
            }
            if (tabSpec.ContentIntent != null && activityManager == null)
            {
                throw new InvalidOperationException("Did you forget to call 'public void setup(LocalActivityManager activityGroup)'?");
            }
            // Android's AddTab throws when no indicator or no content was set on the spec; here a
            // spec without an indicator gets a TextView whose text may be null, and a spec without
            // content is accepted and shows nothing.
            var indicator = tabSpec.IndicatorView ?? new TextView(Context) { Text = tabSpec.IndicatorLabel };
            int index = tabs.Count;
            indicator.Clickable = true;
            indicator.Click += (sender, e) => CurrentTab = index;
            tabSpec.IndicatorView = indicator;
            tabs.Add(tabSpec);
            tabWidget.AddView(indicator);
            if (currentTab == -1)
            {
                CurrentTab = 0;
            }
        }

        public int TabCount
        {
            get { return tabs.Count; }
        }

        public int CurrentTab
        {
            get { return currentTab; }
            set
            {
                if (value < 0 || value >= tabs.Count || value == currentTab)
                {
                    return;
                }
                if (currentTab >= 0)
                {
                    tabs[currentTab].IndicatorView.Selected = false;
                    if (tabs[currentTab].Content != null)
                    {
                        tabs[currentTab].Content.Visibility = ViewStates.Gone;
                    }
                }
                currentTab = value;
                var tab = tabs[value];
                tab.IndicatorView.Selected = true;
                ShowContent(tab);
                listener?.OnTabChanged(tab.Tag);
                TabChanged?.Invoke(this, new TabChangeEventArgs(tab.Tag));
            }
        }

        void ShowContent(TabSpec tab)
        {
            if (tab.ContentIntent != null)
            {
                var window = activityManager.StartActivity(tab.Tag, tab.ContentIntent);
                var decor = window.DecorView;
                if (tab.Content != decor)
                {
                    if (tab.Content != null)
                    {
                        tabContent.RemoveView(tab.Content);
                    }
                    (decor.Parent as ViewGroup)?.RemoveView(decor);
                    decor.Parent = null;
                    tab.Content = decor;
                    tabContent.AddView(decor);
                }
            }
            else if (tab.Content == null)
            {
                if (tab.ContentFactory != null)
                {
                    tab.Content = tab.ContentFactory.CreateTabContent(tab.Tag);
                    tabContent.AddView(tab.Content);
                }
                else if (tab.ContentViewId != 0)
                {
                    // Android looks this id up and hides the view as soon as SetContent(int) is
                    // called, and throws if the tab content has no such view; here the lookup
                    // waits until the tab is first shown, and a missing id just leaves the content
                    // null.
                    tab.Content = tabContent.FindViewById(tab.ContentViewId);
                }
            }
            if (tab.Content != null)
            {
                tab.Content.Visibility = ViewStates.Visible;
            }
        }

        public string CurrentTabTag
        {
            get { return currentTab < 0 ? null : tabs[currentTab].Tag; }
        }

        public View CurrentTabView
        {
            get { return currentTab < 0 ? null : tabs[currentTab].IndicatorView; }
        }

        public View CurrentView
        {
            get { return currentTab < 0 ? null : tabs[currentTab].Content; }
        }

        public void SetCurrentTabByTag(string tag)
        {
            CurrentTab = tabs.FindIndex(t => t.Tag == tag);
        }

        public void SetOnTabChangedListener(IOnTabChangeListener l)
        {
            listener = l;
        }

        public event EventHandler<TabChangeEventArgs> TabChanged;

        public void ClearAllTabs()
        {
            tabWidget?.RemoveAllViews();
            tabContent?.RemoveAllViews();
            tabs.Clear();
            currentTab = -1;
        }
    }
}
