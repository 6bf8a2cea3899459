/*
 * Edits the insulin part of a logbook entry: a dose amount and an insulin type chosen from a list.
 * The list starts as None followed by Edit. AddTypes inserts the configured slot insulins between
 * them, and ResetTypes restores just the two. SetLogBookEntry loads the entry's dose and type and
 * sets CanEdit from the data-entry mode. Later changes to Amount or Type convert this view model
 * and replace the entry's Insulin. The default slot is read from and written to user settings.
 */
using System;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Converters;
using Telvimex.AccuChekConnect.Core.Extensions;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;

namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    using System.Collections.Generic;

    public class InsulinViewModel : ViewModelBase
    {
        private bool _isLoading;
        private readonly IUserSettings _userSettings;
        private decimal? _amount;
        /// <summary>
        /// Starts as a None instance so IsNone holds and Type can be read before any entry is
        /// loaded.
        /// </summary>
        private InsulinTypeViewModel _type = InsulinTypeViewModel.None;
        private readonly ItemTrackingObservableCollection<InsulinTypeViewModel> _insulinTypes = new ItemTrackingObservableCollection<InsulinTypeViewModel>();
        
        public decimal? Amount
        {
            get { return _amount; }
            set
            {
                RaiseAndSetIfChanged(ref _amount, value);
                UpdateEntry();
            }
        }
        public InsulinTypeViewModel Type
        {
            get { return _type; }
            set
            {
                RaiseAndSetIfChanged(ref _type, value);
                UpdateEntry();
            }
        }
        
        public IReadOnlyItemTrackingCollection<InsulinTypeViewModel> InsulinTypes
        {
            get { return _insulinTypes; }
        }
        
        private LogBookEntry _logBookEntry;
        public LogBookEntry LogBookEntry
        {
            get { return _logBookEntry; }
            private set
            {
                if (value != _logBookEntry)
                {
                    _logBookEntry = value;
                    LoadDataFromEntry();
                    RaisePropertyChanged();
                }
            }
        }

        private bool _canEdit;
        public bool CanEdit
        {
            get { return _canEdit; }
            private set { RaiseAndSetIfChanged(ref _canEdit, value); }
        }

        public bool IsNone
        {
            // Compared by Id and Name because None returns a new instance on each read, so a
            // reference test would never match.
            get { return Type.Id == InsulinTypeViewModel.None.Id && Type.Name == InsulinTypeViewModel.None.Name; }
        }

        /// <summary>
        /// Passes straight through to user settings; the value is stored on the settings object,
        /// not in this view model.
        /// </summary>
        public InsulinSlotType? DefaultInsulinSlot
        {
            get { return _userSettings.DefaultInsulinSlot; }
            set { _userSettings.DefaultInsulinSlot = value; }
        }

        public InsulinViewModel(IUserSettings userSettings)
        {
            _userSettings = userSettings;
            // Seeds the list with None and Edit so that AddTypes can insert at index 1.
            ResetTypes();
        }

        /// <summary>
        /// LogBookEntry must be set before this is called, since the entry's own insulin is checked
        /// against the configured slots.
        /// </summary>
        public void AddTypes(InsulinType slot1, InsulinType slot2, InsulinType slot3)
        {
            // Builds each display name from the localized prefix, the slot number from
            // InsulinSlotTypeConverter and the insulin name, separated by spaces.
            Func<int, string, string> formatSlotName =
                (slot, name) => String.Format("{0} {1} {2}", AppResources.EntryInsulinPrefix, slot, name);
            int slot1Index = InsulinSlotTypeConverter.ConvertSlotTypeToInt(InsulinSlotType.Bolus);
            int slot2Index = InsulinSlotTypeConverter.ConvertSlotTypeToInt(InsulinSlotType.Basal);
            var insulinTypes = new List<InsulinTypeViewModel>
                {
                    new InsulinTypeViewModel {
                        Id = slot1.Id, Name = formatSlotName(slot1Index, slot1.Name), Slot = InsulinSlotType.Bolus
                    },
                    new InsulinTypeViewModel {
                        Id = slot2.Id, Name = formatSlotName(slot2Index, slot2.Name), Slot = InsulinSlotType.Basal
                    },
                };

            // The third slot is offered only while the advisor is off; with it on, only the bolus
            // and basal slots appear.
            if(!_userSettings.AdvisorEnabled)
            {
                var slot3Index = InsulinSlotTypeConverter.ConvertSlotTypeToInt(InsulinSlotType.Other);
                insulinTypes.Add(new InsulinTypeViewModel
                {
                    Id = slot3.Id, Name = formatSlotName(slot3Index, slot3.Name), Slot = InsulinSlotType.Other
                });
            }

            // The entry's own insulin is added when no configured slot has its id, e.g. after the
            // slot setup changed, unless it is a slot-3 dose while the advisor is on or has no slot id.
            var isEntryInsulinTypeNotSlot = insulinTypes.None(slot => slot.Id == LogBookEntry.Insulin.Type.Id) && !LogBookEntry.Insulin.Type.IsNone;
            
            // True for a slot-3 dose while the advisor is on; such a dose is left out, matching
            // the third slot being hidden above.
            var isEntryInsulinTypeEqualsSlot3 = _userSettings.AdvisorEnabled && LogBookEntry.Insulin.SlotId == InsulinSlotType.Other;

            if (isEntryInsulinTypeNotSlot && !isEntryInsulinTypeEqualsSlot3 && LogBookEntry.Insulin.SlotId.HasValue)
            {
                // SlotId has a value here, so .Value is safe.
                var slotIndex = InsulinSlotTypeConverter.ConvertSlotTypeToInt(LogBookEntry.Insulin.SlotId);
                insulinTypes.Add(new InsulinTypeViewModel
                {
                    Id = LogBookEntry.Insulin.Type.Id,
                    Name = formatSlotName(slotIndex, LogBookEntry.Insulin.Type.Name),
                    Slot = LogBookEntry.Insulin.SlotId.Value
                });
            }

            // Inserting at index 1 keeps None first and Edit last, so [None, Edit] becomes [None,
            // bolus, basal, other, Edit] when the advisor is off.
            _insulinTypes.InsertRange(1, insulinTypes);
        }

        public void ResetTypes()
        {
            // Replace swaps in fresh None and Edit instances, because the getters build new
            // objects each time.
            _insulinTypes.Replace(new[] {InsulinTypeViewModel.None, InsulinTypeViewModel.Edit});
        }

        public void SetToDefault()
        {
            // With no default slot stored, the selection becomes None. Otherwise the one real
            // insulin in that slot is picked, falling back to None when no row matches.
            var insulinSlot = DefaultInsulinSlot;
            if (!insulinSlot.HasValue)
            {
                Type = InsulinTypeViewModel.None;
                return;
            }
            
            // The None and Edit rows are excluded by id. SingleOrDefault expects at most one real
            // row per slot and throws if more share it.
            var slot = InsulinTypes.SingleOrDefault(i => i.Id != InsulinTypeViewModel.None.Id  && i.Id != InsulinTypeViewModel.Edit.Id && i.Slot == DefaultInsulinSlot.Value);
            Type = slot ?? InsulinTypeViewModel.None;
        }
        
        public void SetLogBookEntry(LogBookEntry logBookEntry, DataEntryMode mode)
        {
            LogBookEntry = logBookEntry;
            // Add allows editing and recommendation details never do. Edit allows it only when
            // there is no recommendation and no LO flag on a meter reading. Other modes keep the
            // previous CanEdit.
            switch (mode)
            {
                case DataEntryMode.Add:
                    CanEdit = true;
                    break;
                case DataEntryMode.RecommendationAdditionalDetails:
                    CanEdit = false;
                    break;
                case DataEntryMode.Edit:
                    CanEdit = !logBookEntry.HasRecommendation && !HasLOMeterReading(logBookEntry);
                    break;
                default:
                    break;
            }
        }

        private static bool HasLOMeterReading(LogBookEntry entry)
        {
            // MeterReading is read only for meter entries, because && short-circuits when
            // FromMeter is false.
            return entry.FromMeter && entry.MeterReading.MeterFlagLO;
        }

        private void LoadDataFromEntry()
        {
            // Suppresses UpdateEntry while the setters run, so loading does not rewrite the entry
            // with a converted copy.
            _isLoading = true;
            Amount = LogBookEntry.Insulin.Dose;
            // An entry whose insulin type is none selects a None instance.
            if (LogBookEntry.Insulin.Type.IsNone)
            {
                Type = InsulinTypeViewModel.None;
            }
            else
            {
                // The type is rebuilt from the entry's id and name; Slot keeps its default value
                // when the entry has no slot id.
                var insulinType = new InsulinTypeViewModel
                    {
                        Id = LogBookEntry.Insulin.Type.Id,
                        Name = LogBookEntry.Insulin.Type.Name
                    };
                if (LogBookEntry.Insulin.SlotId.HasValue)
                {
                    insulinType.Slot = LogBookEntry.Insulin.SlotId.Value;
                }
                Type = insulinType;
            }
            _isLoading = false;
        }

        private void UpdateEntry()
        {
            // Returns early while loading. Otherwise LogBookEntry must be set, and its Insulin is
            // replaced by an InsulinDose built from the amount and the type's name, id and slot.
            if (_isLoading)
            {
                return;
            }
            LogBookEntry.Insulin = ViewModelConverter.Convert(this);
        }
    }
}
