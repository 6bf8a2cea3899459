/*
 * Selectable note item holding one display text, stored through the inherited
 * RaiseAndSetIfChanged.
 */
namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    public class NoteViewModel : SelectableViewModel
    {
        private string _text;

        public string Text
        {
            get { return _text; }
            set { RaiseAndSetIfChanged(ref _text, value); }
        }
    }
}
