namespace Telvimex.AccuChekConnect.Presentation
{
    /// <summary>
    /// Container to hold picker item display text value and underlying value.
    /// </summary>
    /// <typeparam name="TValue">The type of the value for the picker item.</typeparam>
    public class PickerItem<TValue>
    {
        /// <summary>
        /// Initialises the container
        /// </summary>
        /// <param name="value">The underlying value</param>
        /// <param name="display">The display text for this picker item.</param>
        public PickerItem(TValue value, string display)
        {
            // Both are set once here; the private setters keep the item fixed after it is built.
            Value = value;
            Display = display;
        }

        /// <summary>
        /// The underlying value of this picker item.
        /// </summary>
        public TValue Value { get; private set; }

        /// <summary>
        /// The display text for this picker item.
        /// </summary>
        public string Display { get; private set; }
    }
}
