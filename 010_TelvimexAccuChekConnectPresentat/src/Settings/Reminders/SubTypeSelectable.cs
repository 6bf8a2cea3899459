/*
 * Selectable list entry carrying the display name of one reminder subtype.
 */
namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    public class SubTypeSelectable : SelectableViewModel
    {
        public string Name { get; set; }
    }
}
