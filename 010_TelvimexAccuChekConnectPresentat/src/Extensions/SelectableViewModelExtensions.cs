namespace Telvimex.AccuChekConnect.Presentation.Extensions
{
    using System.Collections.Generic;

    /// <summary>
    /// Helpers for lists of pickable items.
    /// </summary>
    public static class SelectableViewModelExtensions
    {
        /// <summary>
        /// Unmarks every item of the list, so the caller can then mark just one.
        /// </summary>
        public static void ClearSelections<T>(this IEnumerable<T> items) where T : SelectableViewModel
        {
            foreach (var item in items)
            {
                item.Selected = false;
            }
        }
    }
}
