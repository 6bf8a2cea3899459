/*
 * Container screen whose only state is a menu, built once in the constructor from the default
 * items without settings and exposed read-only.
 */
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class TestContainerViewModel : ScreenViewModel
    {
        private readonly MenuViewModel _menuViewModel;

        public MenuViewModel MenuViewModel
        {
            get { return _menuViewModel; }
        }

        public TestContainerViewModel(IMenuViewModelFactory menuViewModelFactory)
        {
            _menuViewModel = menuViewModelFactory.Create(DefaultMenuItemsWithoutSettings);
        }
    }
}
