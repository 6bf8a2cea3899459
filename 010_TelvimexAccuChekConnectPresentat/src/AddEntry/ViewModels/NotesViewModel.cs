/*
 * Keeps a list of selectable note texts for one logbook entry and mirrors the selection into the
 * entry's notes. It starts from unique notes read from the entry field repository, all unselected.
 * Setting LogBookEntry clears every selection and re-selects or adds the entry's notes. After
 * that, each change reported by the collection writes the selected texts back through SetNotes.
 * Text matching ignores case under the current culture.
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
    public class NotesViewModel : ViewModelBase
    {
        private bool _isUpdatingSelection;
        private readonly ItemTrackingObservableCollection<NoteViewModel> _items =
            new ItemTrackingObservableCollection<NoteViewModel>();

        private LogBookEntry _logBookEntry;

        public IReadOnlyItemTrackingCollection<NoteViewModel> Items
        {
            get { return _items; }
        }

        public LogBookEntry LogBookEntry
        {
            get { return _logBookEntry; }
            // Unlike the health events list, this setter is public and raises no property change.
            // Assigning the same entry again leaves the items untouched.
            set
            {
                if (value != _logBookEntry)
                {
                    _logBookEntry = value;
                    UpdateSelectedItems();
                }
            }
        }

        public NotesViewModel(IEntryFieldRepository entryFieldRepository)
        {
            foreach (var note in entryFieldRepository.GetUniqueNotes(10))
            {
                _items.Add(new NoteViewModel
                {
                    Text = note.Text,
                    Selected = false
                });
            }

            // Subscribed after the initial fill, so those adds cannot reach HandleItemSelected
            // before any entry is set.
            _items.Changed += (sender, e) => HandleItemSelected();
        }

        public void AddNote(string note)
        {
            if (_items.Any(i => string.Equals(i.Text, note, StringComparison.CurrentCultureIgnoreCase)))
            {
                _items.First(i => string.Equals(i.Text, note, StringComparison.CurrentCultureIgnoreCase)).Selected = true;
            }
            else
            {
                _items.Add(new NoteViewModel
                {
                    Text = note,
                    Selected = true
                });
            }
        }

        private void UpdateSelectedItems()
        {
            // If the handler ran here, clearing the selections could write an empty note list to
            // the entry before the loop below reads its Notes.
            _isUpdatingSelection = true;

            foreach (var item in _items)
            {
                item.Selected = false;
            }

            foreach (var note in LogBookEntry.Notes)
            {
                AddNote(note.Text);
            }

            _isUpdatingSelection = false;
        }

        private void HandleItemSelected()
        {
            if (_isUpdatingSelection)
            {
                return;
            }

            LogBookEntry.SetNotes(
                from n in _items
                where n.Selected
                select n.Text);
        }
    }
}
