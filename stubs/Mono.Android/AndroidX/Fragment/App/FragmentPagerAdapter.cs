// Stand-in for androidx.fragment.app.FragmentPagerAdapter: a pager adapter whose pages are fragments, added
// to the pager (as their container) through the fragment manager when first shown.
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace AndroidX.Fragment.App
{
    public abstract class FragmentPagerAdapter : PagerAdapter
    {
        readonly FragmentManager manager;

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            manager = fm;
        }

        public abstract Fragment GetItem(int position);

        public virtual long GetItemId(int position)
        {
            return position;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var tag = "android:switcher:" + container.Id + ":" + GetItemId(position);
            var fragment = manager.FindFragmentByTag(tag);
            if (fragment == null)
            {
                fragment = GetItem(position);
                fragment.Container = container;
                manager.BeginTransaction().Add(container.Id, fragment, tag).Commit();
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // Removes the fragment; the AndroidX adapter only detaches it, and when the page
            // returns it finds it by tag and attaches it again.
            manager.BeginTransaction().Remove((Fragment)@object).Commit();
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return ((Fragment)@object).View == view;
        }
    }
}
