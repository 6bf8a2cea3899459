/*
 * Holds the menu for the instructions screen, built once with push to web and pull from meter,
 * leaving out the instructions item itself.
 */
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class InstructionsViewModel : ScreenViewModel
    {
        private readonly MenuViewModel _menu;

        public InstructionsViewModel(IMenuViewModelFactory menuViewModelFactory)
        {
            _menu = menuViewModelFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter);
        }

        public MenuViewModel Menu
        {
            get { return _menu; }
        }
    }
}
