/*
 * A help screen whose view model only builds its menu, using the default items without the
 * settings entry.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
	public class TestingInPairsHelpViewModel : ScreenViewModel
	{
		private readonly MenuViewModel _menuViewModel;

		public MenuViewModel MenuViewModel
		{
			get { return _menuViewModel; }
		}

		public TestingInPairsHelpViewModel(IMenuViewModelFactory menuViewModelFactory)
		{
			_menuViewModel = menuViewModelFactory.Create(DefaultMenuItemsWithoutSettings);
		}
	}
}
