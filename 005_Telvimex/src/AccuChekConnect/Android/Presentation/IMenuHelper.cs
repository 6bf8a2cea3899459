using Android.Views;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// Fills an activity's options menu from its menu view model and handles the selected item.
    /// </summary>
    public interface IMenuHelper
    {
        MenuViewModel MenuIrrelevant();

        MenuViewModel DefaultMenu();

        MenuViewModel DefaultMenuWithoutSettings();

        bool OnOptionsItemSelected(IMenuItem item);

        void SetMenuItems(IMenu menu, MenuViewModel menuViewModel);
    }
}
