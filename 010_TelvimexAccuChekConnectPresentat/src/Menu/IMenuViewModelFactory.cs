/*
 * Builds a MenuViewModel from a sequence of MenuItem values.
 */
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    public interface IMenuViewModelFactory
    {
        MenuViewModel Create(IEnumerable<MenuItem> menuItems);
    }
}
