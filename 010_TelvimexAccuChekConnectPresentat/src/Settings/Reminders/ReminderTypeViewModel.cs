/*
 * Lets the user pick a reminder's type and, for most types, a subtype from lists built at
 * construction from resources, settings and repositories. The reminder arrives through SetData or
 * restored JSON state, and the Type and SubType properties write straight into it, so every
 * selection changes the reminder immediately. Selection commands set both values, and
 * UpdateSubType, registered against SubType, marks the matching list item through a per-type
 * updater. Cancel restores the type and subtype captured in SetData before navigating back with
 * the reminder, while Save navigates back with it as edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    public class ReminderTypeViewModel : ScreenViewModel, IAcceptData<IReminder>, ISerializeState
    {
        private readonly IApplicationNavigator _appNavigator;
        /// <summary>
        /// Maps each type's resource string to the action that marks the matching item in that
        /// type's list; Energy, Blood pressure and Weight have no list, so their actions do
        /// nothing. Keys must cover every type that Type can hold, because UpdateSubType indexes
        /// this dictionary directly.
        /// </summary>
        private readonly Dictionary<string, Action<string>> _subTypeUpdaters;
        private IReminder _reminder;
        /// <summary>
        /// Type and subtype captured in SetData, which CancelCommand writes back to undo selections
        /// made on this screen.
        /// </summary>
        private string _originalType;
        private string _originalSubType;

        public ICommand CancelCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }
        public ICommand EventSelectedCommand { get; private set; }
        public ICommand MealSelectedCommand { get; private set; }
        public ICommand EnergySelectedCommand { get; private set; }
        public ICommand ExerciseSelectedCommand { get; private set; }
        public ICommand InsulinSelectedCommand { get; private set; }
        public ICommand MedicationSelectedCommand { get; private set; }
        public ICommand BloodPressureSelectedCommand { get; private set; }
        public ICommand WeightSelectedCommand { get; private set; }
        public ICommand NotesSelectedCommand { get; private set; }

        public ReminderTypeViewModel(IMenuViewModelFactory menuViewModelFactory, IApplicationNavigator appNavigator, IHealthStateRepository healthStateRepository, IEntryFieldRepository entryFieldRepository, IUserSettings userSettings)
        {
            // A placeholder reminder lets the Type and SubType getters work before SetData
            // supplies the real one.
            _reminder = new NullReminder();
            _appNavigator = appNavigator;
            MenuViewModel = menuViewModelFactory.Create(new[] { MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions });

            _subTypeUpdaters = new Dictionary<string, Action<string>>
            {
                { AppResources.SettingsReminderTypeBgevent, subType => UpdateSelectable(subType, BgEvents) },
                { AppResources.SettingsReminderTypeMeal, subType => UpdateSelectable(subType, MealTypes) },
                { AppResources.SettingsReminderTypeEnergy, subType => { } },
                { AppResources.SettingsReminderTypeExercise, subType => UpdateSelectable(subType, Exercises) },
                { AppResources.SettingsReminderTypeInsulin, subType => UpdateSelectable(subType, Insulins) },
                { AppResources.SettingsReminderTypeMedicine, subType => UpdateSelectable(subType, Medications) },
                { AppResources.SettingsReminderTypeBloodpressure, subType => { } },
                { AppResources.SettingsReminderTypeWeight, subType => { } },
                { AppResources.SettingsReminderTypeNotes, subType => UpdateSelectable(subType, Notes) }
            };

            // The setters have already changed the reminder, so cancelling must restore the
            // captured values before handing it back.
            CancelCommand = new DelegateCommand(() =>
            {
                _reminder.SetType(_originalType);
                _reminder.SetSubType(_originalSubType);
                _appNavigator.GoBack(_reminder);
            }, null);
            SaveCommand = new DelegateCommand(() => _appNavigator.GoBack(_reminder), null);
            EventSelectedCommand = new DelegateCommand(() => TypeSelected(AppResources.SettingsReminderTypeBgevent, BgEvents), null);
            MealSelectedCommand = new DelegateCommand(() => TypeSelected(AppResources.SettingsReminderTypeMeal, MealTypes), null);
            EnergySelectedCommand = new DelegateCommand(() => NoSubTypeSelected(AppResources.SettingsReminderTypeEnergy), null);
            ExerciseSelectedCommand = new DelegateCommand(() => TypeSelected(AppResources.SettingsReminderTypeExercise, Exercises), null);
            InsulinSelectedCommand = new DelegateCommand(() => TypeSelected(AppResources.SettingsReminderTypeInsulin, Insulins), null);
            MedicationSelectedCommand = new DelegateCommand(() => TypeSelected(AppResources.SettingsReminderTypeMedicine, Medications), null);
            BloodPressureSelectedCommand = new DelegateCommand(() => NoSubTypeSelected(AppResources.SettingsReminderTypeBloodpressure), null);
            WeightSelectedCommand = new DelegateCommand(() => NoSubTypeSelected(AppResources.SettingsReminderTypeWeight), null);
            NotesSelectedCommand = new DelegateCommand(() => TypeSelected(AppResources.SettingsReminderTypeNotes, Notes), null);

            // ToList takes a snapshot of the configured field order.
            FieldOrder = userSettings.LogBookEntryFieldOrder.ToList();

            BgEvents = new List<SubTypeSelectable>
            {
                new SubTypeSelectable { Name = AppResources.Beforebreakfast },
                new SubTypeSelectable { Name = AppResources.Afterbreakfast },
                new SubTypeSelectable { Name = AppResources.Beforelunch },
                new SubTypeSelectable { Name = AppResources.Afterlunch },
                new SubTypeSelectable { Name = AppResources.Beforedinner },
                new SubTypeSelectable { Name = AppResources.Afterdinner },
                new SubTypeSelectable { Name = AppResources.SnackBefore },
                new SubTypeSelectable { Name = AppResources.SnackAfter },
                new SubTypeSelectable { Name = AppResources.Bedtime },
                new SubTypeSelectable { Name = AppResources.Fasting },
                new SubTypeSelectable { Name = AppResources.Other }
            };

            MealTypes = new List<SubTypeSelectable>
            {
                new SubTypeSelectable { Name = AppResources.MealInfoMealSize },
                new SubTypeSelectable { Name = AppResources.MealInfoCarbs },
                new SubTypeSelectable { Name = AppResources.MealInfoCalories }
            };

            Exercises = healthStateRepository.GetExerciseTypes(9)
                .Select(e => new SubTypeSelectable { Name = e.Title })
                .ToList();

            Func<int, string, string> getInsulinName = (slot, name) =>
                string.Format("{0} {1} {2}", AppResources.EntryInsulinPrefix, slot, name);

            // Slots 1 and 2 are always listed; slot 3 only when the advisor is off. Names are
            // numbered from 1 by position, so with slots named A and B the list reads prefix 1 A,
            // prefix 2 B.
            var insulinTypes = new List<InsulinType> { userSettings.InsulinSlot1, userSettings.InsulinSlot2 };
            if (!userSettings.AdvisorEnabled)
            {
                insulinTypes.Add(userSettings.InsulinSlot3);
            }
            Insulins = insulinTypes
                .Select((ins, i) => new SubTypeSelectable { Name = getInsulinName(i + 1, ins.Name) })
                .ToList();

            // Presets come first and Distinct keeps the first item per Text, so a stored
            // medication whose text equals a preset collapses into the preset entry.
            Medications = Medication.Presets
                .Concat(entryFieldRepository.GetUniqueMedications(20))
                .Distinct(Equal.Create<Medication>((x, y) => x.Text == y.Text))
                .Select(m => new SubTypeSelectable { Name = m.Text })
                .ToList();

            Notes = entryFieldRepository.GetUniqueNotes(10)
                .Select(n => new SubTypeSelectable { Name = n.Text })
                .ToList();

            // Each list starts with its first item selected; an empty list stays unselected, and
            // TypeSelected then falls back to the empty-field text.
            BgEvents.SelectFirst();
            MealTypes.SelectFirst();
            Exercises.SelectFirst();
            Insulins.SelectFirst();
            Medications.SelectFirst();
            Notes.SelectFirst();

            // Registers UpdateSubType against SubType so the lists' selection can be matched to
            // the reminder's current subtype.
            Bindings.OneWayBind<ReminderTypeViewModel, string>(this, viewModel => viewModel.SubType, UpdateSubType);
        }

        /// <summary>
        /// Replaces the edited reminder, then reassigns its own subtype and type through the
        /// properties so change notifications fire for the new values, and captures both for
        /// CancelCommand.
        /// </summary>
        void IAcceptData<IReminder>.SetData(IReminder other)
        {
            _reminder = other;
            SubType = _reminder.GetSubType();
            Type = _reminder.Type;
            _originalType = _reminder.Type;
            _originalSubType = _reminder.GetSubType();
        }

        string ISerializeState.GetSerializedState()
        {
            // TypeNameHandling.Objects writes the concrete type name into the JSON, which lets
            // DeserializeStateFrom rebuild an IReminder, an interface that could not otherwise be
            // instantiated.
            return JsonConvert.SerializeObject(_reminder, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects });
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            // The restored reminder goes through SetData, so its type and subtype also become the
            // values that Cancel restores.
            ObjectExt.Maybe(
                JsonConvert.DeserializeObject<IReminder>(serializedState, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects }),
                reminder => ((IAcceptData<IReminder>)this).SetData(reminder));
        }

        public IEnumerable<LogBookEntryField> FieldOrder { get; private set; }

        public MenuViewModel MenuViewModel { get; private set; }

        public IEnumerable<SubTypeSelectable> BgEvents { get; private set; }

        public IEnumerable<SubTypeSelectable> MealTypes { get; private set; }

        public IEnumerable<SubTypeSelectable> Exercises { get; private set; }

        public IEnumerable<SubTypeSelectable> Insulins { get; private set; }

        public IEnumerable<SubTypeSelectable> Medications { get; private set; }

        public IEnumerable<SubTypeSelectable> Notes { get; private set; }

        public string Type
        {
            get { return _reminder.Type; }
            set
            {
                _reminder.SetType(value);
                RaisePropertyChanged("Type");
            }
        }

        public string SubType
        {
            get { return _reminder.GetSubType(); }
            set
            {
                _reminder.SetSubType(value);
                RaisePropertyChanged("SubType");
            }
        }

        public void SendDataToPreviousPage()
        {
            // Passes the reminder, including any type and subtype chosen so far, to the
            // navigator's ResetCurrentData.
            _appNavigator.ResetCurrentData(_reminder);
        }

        /// <summary>
        /// If a non-empty list has nothing selected, its first item is used as the subtype.
        /// </summary>
        private void TypeSelected(string type, IEnumerable<SubTypeSelectable> subTypes)
        {
            // Type is assigned first because UpdateSubType, which reacts to SubType, looks up the
            // updater by Type. For example, choosing Meal with Carbs selected sets SubType to the
            // Carbs text, while an empty Notes list gives the empty-field text.
            Type = type;
            SubType = subTypes.Any()
                ? (subTypes.FirstOrDefault(e => e.Selected) ?? subTypes.First()).Name
                : AppResources.EmptyField;
        }

        private void NoSubTypeSelected(string type)
        {
            // Used for types with no subtype list, where the empty-field text is stored as the
            // subtype.
            Type = type;
            SubType = AppResources.EmptyField;
        }

        private void UpdateSubType()
        {
            // A null type has no updater. Any other value must be a key of _subTypeUpdaters, or
            // the indexer throws KeyNotFoundException.
            if (Type == null)
            {
                return;
            }
            _subTypeUpdaters[Type](SubType);
        }

        private void UpdateSelectable(string subType, IEnumerable<SubTypeSelectable> items)
        {
            // Clears every item first so at most one stays selected; a subtype not in the list
            // leaves none selected. Names must be unique, since ToDictionary throws on a duplicate
            // key, and a null subType makes ContainsKey throw.
            foreach (SubTypeSelectable item in items)
            {
                item.Selected = false;
            }
            Dictionary<string, SubTypeSelectable> byName = items.ToDictionary(e => e.Name, e => e);
            if (byName.ContainsKey(subType))
            {
                byName[subType].Selected = true;
            }
        }
    }
}
