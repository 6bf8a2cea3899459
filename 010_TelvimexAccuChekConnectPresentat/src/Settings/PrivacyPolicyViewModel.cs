/*
 * Holds the menu for the privacy policy screen, built once at construction with push to web, pull
 * from meter and instructions entries.
 */
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class PrivacyPolicyViewModel : ScreenViewModel
    {
        private readonly MenuViewModel _menu;

        public PrivacyPolicyViewModel(IMenuViewModelFactory menuViewModelFactory) 
        {
            _menu = menuViewModelFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);
        }

        public MenuViewModel Menu
        {
            get { return _menu; }
        }
    }
}
