/*
 * Supplies the three day help screen with a menu built from the base class's default items without
 * settings. It holds no other state.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class ThreeDayHelpViewModel : ScreenViewModel
    {
        public MenuViewModel MenuViewModel { get { return _menuViewModel; } }

        private readonly MenuViewModel _menuViewModel;

        public ThreeDayHelpViewModel(IMenuViewModelFactory menuViewModelFactory)
        {
            _menuViewModel = menuViewModelFactory.Create(DefaultMenuItemsWithoutSettings);
        }
    }
}
