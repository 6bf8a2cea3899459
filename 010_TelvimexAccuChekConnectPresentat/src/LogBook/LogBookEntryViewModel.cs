/*
 * Wraps one log book entry for display and owns it: replacing Data disposes the old entry, and
 * Dispose disposes the current one. It tracks whether the entry's time zone is local and keeps a
 * blood glucose range that is recalculated when the entry's bg value or any of the user's three bg
 * targets change. Its commands hand the entry to the details navigator, and TryDeleteEntry asks
 * the user to confirm before deleting the entry and publishing a deletion message.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.PclSupport;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public class LogBookEntryViewModel : ViewModelBase
    {
        private readonly ILogBookEntryDetailsNavigator _navigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly ILogBookEntryRepository _entryRepository;
        private readonly ITinyMessengerHub _messenger;
        private readonly IBgRangeCalculator _bgRangeCalculator;
        private readonly IUserSettings _userSettings;

        private IDisposable _timeZoneBinding;
        private IDisposable _bgBinding;
        private LogBookEntry _data;
        private BgRange _bgRange;
        private bool _isCurrentTimeZone;
        private readonly ItemTrackingObservableCollection<LogBookEntryField> _fieldOrder; 

        public LogBookEntry Data
        {
            get { return _data; }
            set
            {
                // Captured before the assignment because RaiseAndSetIfChanged overwrites the
                // field; the old entry is disposed only when the value actually changed, so
                // assigning the same entry again keeps it alive.
                LogBookEntry previousEntry = _data;
                if (RaiseAndSetIfChanged(ref _data, value))
                {
                    previousEntry.SafeDispose();
                }

                // Runs whether or not the value changed, so the bindings are always rebuilt
                // against the current entry.
                UpdateDataBindings();
            }
        }
        public ICommand EditEntryCommand { get; private set; }
        public ICommand ShowPicturesCommand { get; private set; }
        public ICommand ShowPopUpCommand { get; private set; }
        /// <summary>
        /// Read straight from the user settings on each access; this view model raises no change
        /// notification for it.
        /// </summary>
        public bool AdvisorEnabled { get { return _userSettings.AdvisorEnabled; } }
        public BgRange BgRange
        {
            get { return _bgRange; }
            private set { RaiseAndSetIfChanged(ref _bgRange, value); }
        }
        public bool IsCurrentTimeZone
        {
            get { return _isCurrentTimeZone; }
            private set { RaiseAndSetIfChanged(ref _isCurrentTimeZone, value); }
        }
        public IReadOnlyItemTrackingCollection<LogBookEntryField> FieldOrder
        {
            get { return _fieldOrder; }
        }

        public LogBookEntryAccessCalculator AccessRights { get; }

        public LogBookEntryViewModel(LogBookEntry newLogBookEntry,
                                     LogBookEntryAccessCalculator accessRightsCalculator,
                                     ILogBookEntryDetailsNavigator navigator,
                                     ILogBookEntryRepository entryRepository,
                                     IDialogBuilder dialogBuilder,
                                     ITinyMessengerHub messenger,
                                     IBgRangeCalculator bgRangeCalculator,
                                     IUserSettings userSettings)
        {
            AccessRights = accessRightsCalculator;

            // The calculator is stored before Data is assigned below because the bg binding
            // created by the Data setter calls CalculateBgRange, which needs it.
            _bgRangeCalculator = bgRangeCalculator;
            _navigator = navigator;
            _entryRepository = entryRepository;
            _dialogBuilder = dialogBuilder;
            _messenger = messenger;
            _userSettings = userSettings;

            Data = newLogBookEntry;

            EditEntryCommand = new DelegateCommand(() => _navigator.EditEntry(Data));
            ShowPicturesCommand = new DelegateCommand(() => _navigator.ShowPictures(Data.Pictures.ToList()));
            ShowPopUpCommand = new DelegateCommand(() => _navigator.ShowPopUp(Data));

            // The field order is taken from the user settings when the view model is built.
            _fieldOrder = new ItemTrackingObservableCollection<LogBookEntryField>(userSettings.LogBookEntryFieldOrder);

            // Any of the three bg targets changing recalculates the range for the current entry.
            Bindings.OneWayBind(_userSettings, us => us.BgTargetHigh, us => us.BgTargetLow, us => us.BgTargetHypo, CalculateBgRange);
        }

        /// <summary>
        /// Throws before any dialog if the entry is tied to a bolus recommendation. Only a Cancel
        /// result returns false; any other dialog result counts as confirmation, deletes the entry
        /// through the repository, publishes a deletion message with this view model as sender and
        /// returns true.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TryDeleteEntry()
        {
            if (Data.HasRecommendation)
            {
                throw new InvalidOperationException("Cannot delete a log book entry associated with a bolus recommendation.");
            }

            var dialogResult = await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.LogbookConfirmDeleteTitle,
                                                                              AppResources.LogbookConfirmDeleteMessage,
                                                                              AppResources.Yes,
                                                                              AppResources.No);
            if (dialogResult == ConfirmCancelDialogResult.Cancel)
            {
                return false;
            }

            _entryRepository.Delete(Data);
            // The message carries the deleted entry object itself, which this view model still
            // holds after the repository call.
            _messenger.Publish(new LogBookEntryDeletedMessage(Data, this));

            return true;
        }
        
        public override void Dispose()
        {
            Data.SafeDispose();
            base.Dispose();
        }

        private void UpdateDataBindings()
        {
            // The old bindings are disposed first so a replaced entry no longer updates the time
            // zone flag or the bg range.
            _timeZoneBinding.SafeDispose();
            _bgBinding.SafeDispose();

            _timeZoneBinding = Bindings.OneWayBind(Data, entry => entry.TimeZone, (TimeZoneId timeZone) =>
            {
                IsCurrentTimeZone = timeZone.IsLocal;
            });

            // Binds to the BgValue object the current entry holds at this moment.
            _bgBinding = Bindings.OneWayBind(Data.BgValue, bgValue => bgValue.DomainValue, CalculateBgRange);
        }

        private void CalculateBgRange()
        {
            BgRange = _bgRangeCalculator.CalculateRange(Data);
        }
    }
}
