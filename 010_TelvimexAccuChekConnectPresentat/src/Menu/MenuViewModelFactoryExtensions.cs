namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    /// <summary>
    /// Lets screens list their menu items directly in the call.
    /// </summary>
    public static class MenuViewModelFactoryExtensions
    {
        public static MenuViewModel Create(this IMenuViewModelFactory factory, params MenuItem[] menuItems)
        {
            return factory.Create(menuItems);
        }
    }
}
