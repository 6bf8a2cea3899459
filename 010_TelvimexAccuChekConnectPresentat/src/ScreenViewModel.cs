namespace Telvimex.AccuChekConnect.Presentation
{
    using System.Collections.Generic;
    using Menu;

    /// <summary>
    /// Base of the view models behind a whole screen, with the menus most screens show.
    /// </summary>
    public abstract class ScreenViewModel : ViewModelBase
    {
        /// <summary>
        /// The menu of a screen that offers the settings.
        /// </summary>
        protected static IEnumerable<MenuItem> DefaultMenuItems
        {
            get { return new[] { MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Settings, MenuItem.Instructions }; }
        }

        /// <summary>
        /// The menu of a screen from which the settings must not be reached.
        /// </summary>
        protected static IEnumerable<MenuItem> DefaultMenuItemsWithoutSettings
        {
            get { return new[] { MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions }; }
        }
    }
}
