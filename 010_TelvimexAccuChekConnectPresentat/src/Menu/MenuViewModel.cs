/*
 * Turns a selected index into the chosen entry's own action, then raises ItemSelected with that
 * entry's MenuItem tag so listeners react after the action has run.
 */
namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using Core;
    using Logging;
    using static System.FormattableString;

    public class MenuViewModel : ViewModelBase
    {
        private readonly List<MenuItemViewModel> _items;

        public IList<MenuItemViewModel> Items
        {
            get { return _items; }
        }

        public ICommand ItemSelectedCommand { get; private set; }

        public event EventHandler<MenuItemSelectedEventArgs> ItemSelected;

        public MenuViewModel(IEnumerable<MenuItemViewModel> menuItems)
        {
            // ToList runs any deferred query once, so each entry is created here and the list
            // keeps a stable order.
            _items = menuItems.ToList();
            ItemSelectedCommand = new DelegateCommand<int>(SelectItem);
        }

        private void SelectItem(int index)
        {
            var menuItem = _items[index];
            menuItem.SelectedCommand.Execute(null);
            RaiseItemSelected(menuItem.MenuItemType);
        }

        private void RaiseItemSelected(MenuItem menuItemSelected)
        {
            // Copying the delegate first stops an unsubscribe between the null check and the call
            // from causing a null dereference.
            var handler = ItemSelected;
            handler?.Invoke(this, new MenuItemSelectedEventArgs(menuItemSelected));
        }
    }
}
