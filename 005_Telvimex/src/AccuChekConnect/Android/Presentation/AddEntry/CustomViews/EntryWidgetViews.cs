using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews
{
    /// <summary>
    /// Builds the plain views of the add-entry sections that have no layout file of their own: a
    /// section title, a number field and a button.
    /// </summary>
    internal static class EntryWidgetViews
    {
        public static TextView AddTitle(LinearLayout section, string title)
        {
            var text = new TextView(section.Context) { Text = title };
            section.AddView(text);
            return text;
        }

        public static EditText AddNumberField(LinearLayout section, string hint)
        {
            var field = new EditText(section.Context) { Hint = hint };
            field.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
            section.AddView(field, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            return field;
        }

        public static Button AddButton(LinearLayout section, string text)
        {
            var button = new Button(section.Context) { Text = text };
            section.AddView(button);
            return button;
        }

        /// <summary>
        /// Sets the text only when it differs, so a binding that writes back on text changes does
        /// not loop.
        /// </summary>
        public static void SetTextIfChanged(TextView view, string text)
        {
            if ((view.Text ?? string.Empty) != (text ?? string.Empty))
            {
                view.Text = text;
            }
        }
    }
}
