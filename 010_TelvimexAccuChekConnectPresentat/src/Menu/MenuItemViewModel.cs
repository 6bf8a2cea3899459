/*
 * Base for one selectable menu entry: it keeps a fixed label and MenuItem tag, and wraps the
 * subclass's ItemSelected action in a command that the menu runs when the entry is chosen.
 */
namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using System.Windows.Input;
    using Core;

    public abstract class MenuItemViewModel : ViewModelBase
    {
        private readonly string _label;
        private readonly ICommand _selectedCommand;
        private readonly MenuItem _menuItemType;

        public string Label
        {
            get { return _label; }
        }

        public MenuItem MenuItemType
        {
            get { return _menuItemType; }
        }

        public ICommand SelectedCommand
        {
            get { return _selectedCommand; }
        }

        protected MenuItemViewModel(string label, MenuItem menuItemType)
        {
            _label = label;
            _menuItemType = menuItemType;
            // Built once here, so every execution of SelectedCommand reaches the derived override.
            _selectedCommand = new DelegateCommand(ItemSelected);
        }

        protected abstract void ItemSelected();
    }
}
