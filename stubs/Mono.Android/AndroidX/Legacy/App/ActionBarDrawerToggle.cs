// Stand-in for androidx.legacy.app.ActionBarDrawerToggle: ties an activity's action bar home button to a
// drawer: tapping home opens or closes the start drawer.
using Android.App;
using Android.Content.Res;
using Android.Views;
using Drawer = AndroidX.DrawerLayout.Widget.DrawerLayout;

namespace AndroidX.Legacy.App
{
    public class ActionBarDrawerToggle : Java.Lang.Object, Drawer.IDrawerListener
    {
        readonly Activity activity;
        readonly Drawer drawerLayout;

        public ActionBarDrawerToggle(Activity activity, Drawer drawerLayout, int drawerImageRes, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            this.activity = activity;
            this.drawerLayout = drawerLayout;
            DrawerImageResource = drawerImageRes;
        }

        public int DrawerImageResource { get; }

        public bool DrawerIndicatorEnabled { get; set; } = true;

        /// <summary>
        /// Empty here; the AndroidX toggle syncs its indicator with the drawer's state.
        /// </summary>
        public void SyncState()
        {
        }

        public void OnConfigurationChanged(Configuration newConfig)
        {
        }

        /// <summary>The home button toggles the drawer; other items are not handled.</summary>
        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item != null && item.ItemId == Android.Resource.Id.Home && DrawerIndicatorEnabled)
            {
                drawerLayout.ToggleStartDrawer();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Invalidating the options menu is this stub's own; the AndroidX toggle instead updates
        /// its indicator and description.
        /// </summary>
        public virtual void OnDrawerOpened(View drawerView)
        {
            activity.InvalidateOptionsMenu();
        }

        public virtual void OnDrawerClosed(View drawerView)
        {
            activity.InvalidateOptionsMenu();
        }

        public virtual void OnDrawerSlide(View drawerView, float slideOffset)
        {
        }

        public virtual void OnDrawerStateChanged(int newState)
        {
        }
    }
}
