/*
 * Keeps a list of selectable health events for one logbook entry and mirrors the selection into
 * that entry. The list starts from events read from the health state repository, all unselected.
 * SetLogBookEntry then sets CanEdit and the entry, which resets every item and re-selects or adds
 * the entry's own events. After that, each change reported by the item collection rewrites the
 * entry's health events from the selected items, except during that reset. Both add commands share
 * one add path and are enabled only while CanEdit is true.
 */
using System;
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.ViewModels;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels
{
    public class HealthEventsViewModel : ViewModelBase
    {
        private readonly IDialogBuilder _dialogBuilder;
        private readonly ItemTrackingObservableCollection<HealthEventViewModel> _items =
            new ItemTrackingObservableCollection<HealthEventViewModel>();

        /// <summary>
        /// True only inside UpdateSelectedItems; HandleItemSelected checks it so the reset's own
        /// selection changes are not written back to the entry.
        /// </summary>
        private bool _isUpdatingSelection;
        private LogBookEntry _logBookEntry;
        private bool _canEdit;

        public IReadOnlyItemTrackingCollection<HealthEventViewModel> Items
        {
            get { return _items; }
        }

        public LogBookEntry LogBookEntry
        {
            get { return _logBookEntry; }
            private set
            {
                // Assigning the same entry again does nothing, so the items are not reset and no
                // change is raised.
                if (value != _logBookEntry)
                {
                    _logBookEntry = value;
                    UpdateSelectedItems();
                    RaisePropertyChanged("LogBookEntry");
                }
            }
        }

        public bool CanEdit
        {
            get { return _canEdit; }
            private set
            {
                // Both commands are re-queried on every set, even when the value did not change.
                RaiseAndSetIfChanged(ref _canEdit, value, "CanEdit");
                AddHealthEventCommand.RaiseCanExecuteChanged();
                AddHealthEventWithEffectCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand<string> AddHealthEventCommand { get; private set; }
        public DelegateCommand<HealthEventViewModel> AddHealthEventWithEffectCommand { get; private set; }

        public HealthEventsViewModel(
            IHealthStateRepository healthStateRepository,
            IDialogBuilder dialogBuilder)
        {
            _dialogBuilder = dialogBuilder;

            foreach (var healthEvent in healthStateRepository
                .GetHealthEvents(10))
            {
                _items.Add(new HealthEventViewModel
                {
                    Text = healthEvent.Title,
                    Selected = false,
                    Effect = healthEvent.Effect
                });
            }

            // Subscribed after the initial fill, so those adds cannot reach HandleItemSelected
            // before any entry is set.
            _items.Changed += (sender, e) => HandleItemSelected();

            AddHealthEventCommand = new DelegateCommand<string>(AddHealthEvent, _ => CanEdit);
            AddHealthEventWithEffectCommand = new DelegateCommand<HealthEventViewModel>(AddHealthEvent, _ => CanEdit);
        }

        public void AddHealthEvent(string eventTitle)
        {
            AddHealthEvent(new HealthEventViewModel
            {
                Text = eventTitle
            });
        }

        public void AddHealthEvent(HealthEventViewModel item)
        {
            // Matching ignores case under the current culture. Adding "fever" when "Fever" is
            // listed only selects the existing item, which keeps its own Effect and IsEnabled.
            if (_items.Any(i => string.Equals(i.Text, item.Text, StringComparison.CurrentCultureIgnoreCase)))
            {
                _items.First(i => string.Equals(i.Text, item.Text, StringComparison.CurrentCultureIgnoreCase)).Selected = true;
            }
            else
            {
                item.Selected = true;
                item.IsEnabled = CanEdit;
                _items.Add(item);
            }
        }

        public void SetLogBookEntry(LogBookEntry logBookEntry, DataEntryMode mode)
        {
            // CanEdit is set before the entry so that the reset in UpdateSelectedItems copies the
            // new value into each item's IsEnabled. For example, editing an entry that has a
            // recommendation gives false, while Add mode always gives true.
            CanEdit = mode == DataEntryMode.Add || !logBookEntry.HasRecommendation;
            LogBookEntry = logBookEntry;
        }

        private void UpdateSelectedItems()
        {
            _isUpdatingSelection = true;

            foreach (var item in _items)
            {
                item.Selected = false;
                item.IsEnabled = CanEdit;
            }

            foreach (var healthEvent in LogBookEntry.HealthEvents)
            {
                AddHealthEvent(new HealthEventViewModel
                {
                    Text = healthEvent.Title,
                    Effect = healthEvent.Effect
                });
            }

            _isUpdatingSelection = false;
        }

        private void HandleItemSelected()
        {
            if (_isUpdatingSelection)
            {
                return;
            }

            LogBookEntry.SetHealthEvents(
                from n in _items
                where n.Selected
                select ViewModelConverter.Convert(n));
        }

        public void ShowNoItemsAlert()
        {
            _dialogBuilder.ShowAlert(AppResources.EntryNoFieldsFoundMessageTitle,
                                     AppResources.EntryNoFieldsFoundMessageMessage,
                                     AppResources.OkButton);
        }
    }
}
