/*
 * Shows one log book entry picked from the bg trend graph and offers a command that opens the log
 * book at that entry. SetData must run first: it builds both the entry view-model and the command,
 * so LogBookEntry and ShowLogbookCommand are null until then.
 */
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.LogBook;

namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    public class BgTrendPointViewModel : ScreenViewModel, IAcceptData<int>
    {
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly ILogBookEntryViewModelFactory _logBookEntryViewModelFactory;
        private readonly IReportsNavigator _reportsNavigator;
        private LogBookEntryViewModel _logBookEntry;

        public ICommand ShowLogbookCommand { get; private set; }

        public BgTrendPointViewModel(
            ILogBookEntryRepository logBookEntryRepository,
            ILogBookEntryViewModelFactory logBookEntryViewModelFactory,
            IReportsNavigator reportsNavigator)
        {
            _logBookEntryRepository = logBookEntryRepository;
            _logBookEntryViewModelFactory = logBookEntryViewModelFactory;
            _reportsNavigator = reportsNavigator;
        }

        public LogBookEntryViewModel LogBookEntry
        {
            get { return _logBookEntry; }
        }

        public void SetData(int id)
        {
            // Looks the entry up by id in the repository, then wraps it through the factory's
            // existing-entry path.
            _logBookEntry = _logBookEntryViewModelFactory.CreateForExistingEntry(_logBookEntryRepository.GetEntry(id));

            // The lambda captures id, so the command opens the log book at the entry passed to
            // this SetData call.
            ShowLogbookCommand = new DelegateCommand(() =>
            {
                _reportsNavigator.ShowLogBook(id);
            });
        }

        public override void Dispose()
        {
            // The entry view-model owned here is disposed before the base screen.
            _logBookEntry.SafeDispose();
            base.Dispose();
        }
    }
}
