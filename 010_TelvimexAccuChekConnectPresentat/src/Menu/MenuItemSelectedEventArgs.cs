/*
 * Immutable event data that carries which MenuItem was selected, fixed at construction and exposed
 * read-only.
 */
namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using System;

    public class MenuItemSelectedEventArgs : EventArgs
    {
        private readonly MenuItem _selectedMenuItem;

        public MenuItem SelectedMenuItem
        {
            get { return _selectedMenuItem; }
        }

        public MenuItemSelectedEventArgs(MenuItem menuItem)
        {
            _selectedMenuItem = menuItem;
        }
    }
}
