namespace Telvimex.AccuChekConnect.Presentation
{
    /// <summary>
    /// An item of a pick list: whether it is picked, and whether the user may change that.
    /// </summary>
    public abstract class SelectableViewModel : ViewModelBase
    {
        private bool _selected;
        private bool _isEnabled = true;

        public bool Selected
        {
            get { return _selected; }
            set { RaiseAndSetIfChanged(ref _selected, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { RaiseAndSetIfChanged(ref _isEnabled, value); }
        }
    }
}
