/*
 * Keeps a TabHost and a ViewPager on the same page by serving fragments to the pager and mirroring
 * selection changes between the two widgets. Each AddTab appends a fragment and a tab at the same
 * index, so a tab position and a pager position name one fragment. The tab itself gets an empty
 * placeholder view because the pager displays the content.
 */
using System.Collections.Generic;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Android.Widget;
using Android.Content;
using Android.Views;

namespace Telvimex.ObleVo.Android.Presentation.Reports
{
	public class GenericTabsAdapter : FragmentPagerAdapter, TabHost.IOnTabChangeListener, ViewPager.IOnPageChangeListener
	{
        /// <summary>
        /// Indexed in AddTab order; Count and GetItem read it directly, so a position past the end
        /// throws.
        /// </summary>
        private readonly List<Fragment> _fragmentList = new List<Fragment>();
        private readonly FragmentActivity _activity;
        private readonly TabHost _tabHost;
        private readonly ViewPager _pager;

        public GenericTabsAdapter(FragmentActivity activity, TabHost tabHost, ViewPager pager) : base(activity.SupportFragmentManager)
		{
			_activity = activity;
			_tabHost = tabHost;
			_pager = pager;
			// Registering as listener on both widgets lets OnTabChanged and OnPageSelected copy a
			// selection on either side to the other.
			tabHost.SetOnTabChangedListener(this);
			pager.SetOnPageChangeListener(this);
        }

        public override int Count
        {
            get { return _fragmentList.Count; }
        }

        public void AddTab(Fragment tabContent, View tabHeaderView, string name)
		{
            _fragmentList.Add(tabContent);
            _tabHost.AddTab(_tabHost.NewTabSpec(name).SetIndicator(tabHeaderView).SetContent(new BlankTabFactory(_activity)));
            // Tells the pager that Count changed so the new page can be shown.
            NotifyDataSetChanged();
        }

        public virtual void OnTabChanged(string tabId)
        {
            // Uses the tab host's current index rather than tabId, which works because tabs and
            // fragments are added in the same order.
            _pager.CurrentItem = _tabHost.CurrentTab;
        }

        public override Fragment GetItem(int position)
        {
            return _fragmentList[position];
        }

        public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public virtual void OnPageSelected(int position)
        {
            _tabHost.CurrentTab = position;
        }

        public virtual void OnPageScrollStateChanged(int state)
        {
        }

        internal class BlankTabFactory : Java.Lang.Object, TabHost.ITabContentFactory
        {
            private readonly Context _context;

            public BlankTabFactory(Context context)
            {
                this._context = context;
            }

            public virtual View CreateTabContent(string tag)
            {
                // A zero-size blank view gives the TabHost the content it requires while the
                // ViewPager shows the real page.
                View tab_content = new View(_context);
                tab_content.SetMinimumWidth(0);
                tab_content.SetMinimumHeight(0);
                return tab_content;
            }
        }
    }
}
