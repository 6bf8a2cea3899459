/*
 * Builds logbook entry view models from seven services injected once and passed unchanged to each
 * view model with its entry. New entries are blank entries created from user settings and follow
 * the same path as existing ones.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;

using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public class LogBookEntryViewModelFactory : ILogBookEntryViewModelFactory
    {
        private readonly LogBookEntryAccessCalculator _accessRightsCalculator;
        private readonly IUserSettings _userSettings;
        private readonly ILogBookEntryDetailsNavigator _detailsNavigator;
        private readonly ILogBookEntryRepository _entryRepository;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly ITinyMessengerHub _messenger;
        private readonly IBgRangeCalculator _bgRangeCalculator;

        /// <summary>
        /// Stores each dependency as given, with no checks.
        /// </summary>
        public LogBookEntryViewModelFactory(
            LogBookEntryAccessCalculator accessRightsCalculator,
            IUserSettings userSettings,
            ILogBookEntryDetailsNavigator detailsNavigator,
            ILogBookEntryRepository logBookEntryRepository,
            IDialogBuilder dialogBuilder,
            ITinyMessengerHub messenger,
            IBgRangeCalculator bgRangeCalculator)
        {
            _accessRightsCalculator = accessRightsCalculator;
            _userSettings = userSettings;
            _detailsNavigator = detailsNavigator;
            _entryRepository = logBookEntryRepository;
            _dialogBuilder = dialogBuilder;
            _messenger = messenger;
            _bgRangeCalculator = bgRangeCalculator;
        }

        /// <summary>
        /// A new entry is an empty LogBookEntry that takes its units from the user settings. It
        /// goes through the existing-entry path so both are built identically.
        /// </summary>
        public LogBookEntryViewModel CreateForNewEntry()
        {
            return CreateForExistingEntry(new LogBookEntry(_userSettings));
        }

        /// <summary>
        /// The argument order must match the view model's constructor; each view model shares the
        /// factory's service instances.
        /// </summary>
        public LogBookEntryViewModel CreateForExistingEntry(LogBookEntry entry)
        {
            return new LogBookEntryViewModel(
                        entry,
                        _accessRightsCalculator,
                        _detailsNavigator,
                        _entryRepository,
                        _dialogBuilder,
                        _messenger,
                        _bgRangeCalculator,
                        _userSettings
                    );
        }
    }
}
