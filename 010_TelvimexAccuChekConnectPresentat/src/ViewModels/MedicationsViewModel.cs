/*
 * Keeps a list of selectable medication rows and mirrors the selection into the current logbook
 * entry. The constructor seeds the list from preset and recently used medications. Assigning
 * LogBookEntry resets the selection to that entry's medications, and later Changed events on the
 * items write the selected texts back. The _isUpdatingSelection flag blocks that write-back while
 * an entry is being loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;

namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    public class MedicationsViewModel : ViewModelBase 
    {
        private readonly ItemTrackingObservableCollection<MedicationViewModel> _items = new ItemTrackingObservableCollection<MedicationViewModel>();

        private bool _isUpdatingSelection;
        private LogBookEntry _logBookEntry;

        public IReadOnlyItemTrackingCollection<MedicationViewModel> Items
        {
            get { return _items; }
        } 

        public LogBookEntry LogBookEntry
        {
            get { return _logBookEntry; }
            // Only a different reference reloads the selection; assigning the same entry again
            // leaves the rows as they are.
            set
            {
                if (value != _logBookEntry)
                {
                    _logBookEntry = value;
                    UpdateSelectedItems();
                }
            }
        }

        
        public MedicationsViewModel(IEntryFieldRepository entryFieldRepository)
        {
            // to make sure that presets are part of recent medications
            var recentMedications = new List<Medication>(Medication.Presets);
            // Up to 20 repository medications, minus those whose Text matches a preset exactly
            // (case-sensitive ==), so presets are not listed twice.
            var restOfFrequentlyUsedMedications = entryFieldRepository.GetUniqueMedications(20)
                .Except(Medication.Presets, Equal.Create<Medication>((x, y) => (x.Text == y.Text)));

            recentMedications.AddRange(restOfFrequentlyUsedMedications);

            // Presets and recent items are merged, sorted newest first by creation time and cut to
            // 20, so older presets can drop off. Example: 3 presets plus 20 other items give 23
            // candidates, and the 3 oldest go.
            _items.AddRange(
                recentMedications
                    .OrderByDescending(med => med.Created.TimeInMillisSinceJan1970)
                    .Take(20)
                    .Select(m => new MedicationViewModel()
                                     {
                                         Text = m.Text,
                                         Selected = false
                                     })
                );
            // Subscribed only after the initial fill, so seeding the list writes nothing back to a
            // logbook entry.
            _items.Changed += (sender, e) => HandleItemSelected();
            
        }

        /// <summary>
        /// Blank input is ignored. Matching is case-insensitive on the trimmed text: adding "
        /// insulin " when "Insulin" is listed selects that row; otherwise a new row is added
        /// already selected.
        /// </summary>
        public void AddMedication(string medicationText)
        {
            if (string.IsNullOrWhiteSpace(medicationText))
            {
                return;
            }

            var cleanedMedicationText = medicationText.Trim();
            var existingMedication = _items.FirstOrDefault(
                i => i.Text.ToUpperInvariant() == cleanedMedicationText.ToUpperInvariant());

            if (existingMedication == null)
            {
                _items.Add(new MedicationViewModel()
                {
                    Text = cleanedMedicationText,
                    Selected = true,
                });
            }
            else
            {
                existingMedication.Selected = true;
            }

        }

        /// <summary>
        /// Clears every row, then selects each of the entry's medications through AddMedication,
        /// which also adds rows for any not yet listed.
        /// </summary>
        private void UpdateSelectedItems()
        {
            _isUpdatingSelection = true;

            foreach (var item in _items)
            {
                item.Selected = false;
            }

            foreach (var medication in LogBookEntry.Medications)
            {
                AddMedication(medication.Text);
            }

            _isUpdatingSelection = false;
        }

        /// <summary>
        /// Passes the texts of all selected rows, in list order, to the entry's SetMedications.
        /// </summary>
        private void HandleItemSelected()
        {
            if (_isUpdatingSelection)
            {
                return;
            }

            LogBookEntry.SetMedications(_items.Where(n => n.Selected).Select(n => n.Text));
        }
    }
}
