/*
 * Bindable selectable item holding a display text and an integer effect, both stored through the
 * inherited RaiseAndSetIfChanged; the exercise-type and health-event items build on it.
 */
namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    public class AffectedViewModel : SelectableViewModel
    {
        private int _effect;
        public int Effect
        {
            get { return _effect; }
            set { RaiseAndSetIfChanged(ref _effect, value); }
        }

        private string _text;
        public string Text
        {
            get { return _text; }
            set { RaiseAndSetIfChanged(ref _text, value); }
        }
    }

}
