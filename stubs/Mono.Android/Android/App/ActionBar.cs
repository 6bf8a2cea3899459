// Stand-in for android.app.ActionBar: an activity's bar keeps its title, logo, home-as-up setting,
// background and list navigation; the home button and list picks go to the activity and listener.
using System;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum ActionBarNavigationMode
    {
        Standard = 0,
        List = 1,
        Tabs = 2,
    }

    [Flags]
    public enum ActionBarDisplayOptions
    {
        UseLogo = 1,
        ShowHome = 2,
        HomeAsUp = 4,
        ShowTitle = 8,
        ShowCustom = 16,
    }

    public class ActionBar : Java.Lang.Object
    {
        public interface IOnNavigationListener
        {
            bool OnNavigationItemSelected(int itemPosition, long itemId);
        }

        readonly Activity activity;
        string title;
        bool titleSet;
        IOnNavigationListener navigationListener;

        internal ActionBar(Activity activity)
        {
            this.activity = activity;
        }

        /// <summary>The title shown: the one set on the bar, else the activity's.</summary>
        public string Title
        {
            get { return titleSet ? title : activity.Title; }
            set
            {
                title = value;
                titleSet = true;
            }
        }

        Toolbar view;

        /// <summary>The bar's own view (the framework's action_bar): a tool bar whose first child is the title.</summary>
        internal Toolbar View
        {
            get
            {
                if (view == null)
                {
                    view = new Toolbar(activity);
                    view.AddView(new TextView(activity));
                }
                ((TextView)view.GetChildAt(0)).Text = Title;
                return view;
            }
        }

        public string Subtitle { get; set; }

        public ActionBarDisplayOptions DisplayOptions { get; set; } = ActionBarDisplayOptions.ShowHome | ActionBarDisplayOptions.ShowTitle;

        public bool IsShowing { get; private set; } = true;

        public Drawable Background { get; private set; }

        public int Logo { get; private set; }

        public int Icon { get; private set; }

        public View CustomView { get; set; }

        public bool HomeButtonEnabled { get; private set; }

        public bool HomeAsUpEnabled
        {
            get { return (DisplayOptions & ActionBarDisplayOptions.HomeAsUp) != 0; }
        }

        void SetOption(ActionBarDisplayOptions option, bool enabled)
        {
            DisplayOptions = enabled ? DisplayOptions | option : DisplayOptions & ~option;
        }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            SetOption(ActionBarDisplayOptions.HomeAsUp, showHomeAsUp);
        }

        public void SetDisplayShowHomeEnabled(bool showHome)
        {
            SetOption(ActionBarDisplayOptions.ShowHome, showHome);
        }

        public void SetDisplayUseLogoEnabled(bool useLogo)
        {
            SetOption(ActionBarDisplayOptions.UseLogo, useLogo);
        }

        public void SetDisplayShowTitleEnabled(bool showTitle)
        {
            SetOption(ActionBarDisplayOptions.ShowTitle, showTitle);
        }

        public void SetDisplayShowCustomEnabled(bool showCustom)
        {
            SetOption(ActionBarDisplayOptions.ShowCustom, showCustom);
        }

        public void SetHomeButtonEnabled(bool enabled)
        {
            HomeButtonEnabled = enabled;
        }

        public void SetBackgroundDrawable(Drawable d)
        {
            Background = d;
        }

        public void SetLogo(int resId)
        {
            Logo = resId;
        }

        public void SetIcon(int resId)
        {
            Icon = resId;
        }

        public void Show()
        {
            IsShowing = true;
        }

        public void Hide()
        {
            IsShowing = false;
        }

        public ActionBarNavigationMode NavigationMode { get; set; }

        public ISpinnerAdapter NavigationAdapter { get; private set; }

        /// <summary>
        /// This stub returns the last position set whatever the navigation mode, whereas Android
        /// returns -1 when the bar is not in list or tabs mode.
        /// </summary>
        public int SelectedNavigationIndex { get; private set; } = -1;

        public void SetListNavigationCallbacks(ISpinnerAdapter adapter, IOnNavigationListener callback)
        {
            NavigationAdapter = adapter;
            navigationListener = callback;
            if (adapter != null && adapter.Count > 0)
            {
                SetSelectedNavigationItem(0);
            }
        }

        /// <summary>Selects a list navigation item and tells the navigation listener.</summary>
        public void SetSelectedNavigationItem(int position)
        {
            // This stub stores the position and calls the listener in any navigation mode, whereas
            // Android's ActionBar throws IllegalStateException unless the bar is in list or tabs
            // mode.
            SelectedNavigationIndex = position;
            navigationListener?.OnNavigationItemSelected(position, NavigationAdapter?.GetItemId(position) ?? position);
        }
    }
}
