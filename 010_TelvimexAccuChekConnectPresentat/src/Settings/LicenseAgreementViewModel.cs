/*
 * Holds the menu for the license agreement screen, built once at construction with push to web,
 * pull from meter and instructions entries.
 */
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class LicenseAgreementViewModel : ScreenViewModel
    {
        private readonly MenuViewModel _menu;

        public LicenseAgreementViewModel(IMenuViewModelFactory menuViewModelFactory)
        {
            _menu = menuViewModelFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);
        }

        public MenuViewModel Menu
        {
            get { return _menu; }
        }
    }
}
