namespace Telvimex.AccuChekConnect.Presentation
{
    /// <summary>
    /// A pick-list item that carries a value of any type and the text shown for it.
    /// </summary>
    public class GenericSelectableViewModel<T> : SelectableViewModel
    {
        public GenericSelectableViewModel(T item, string text)
        {
            Item = item;
            Text = text;
        }

        public T Item { get; }

        public string Text { get; }
    }
}
