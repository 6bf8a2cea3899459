/*
 * Lets the user pick what a reminder is for, with an optional sub-type. OnCreate builds one radio
 * row per option: a blood-glucose event row first, then a row for each field in
 * ViewModel.FieldOrder that the switch handles. Bindings on Type and SubType check the matching
 * row and show its sub-type. Rows with sub-types open a single-choice dialog that edits the
 * SubTypeSelectable flags in place; other rows run their command at once. Save, the Back button
 * and the system back key go through the view model's commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.ObleVo.Android.JavaHelpers.Listeners;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.ObleVo.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings.Reminders;

namespace Telvimex.ObleVo.Android.Presentation.Settings.Reminders;

[Activity(ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
public class ReminderTypeActivity : ActivityBase
{
    [InjectView(Resource.Id.Save_Button)]
    private Button _saveButton;

    [InjectView(Resource.Id.backButton)]
    private Button _backButton;

    [InjectView(Resource.Id.reminderPickTypeLabel)]
    private TextView _reminderPickTypeLabel;

    [InjectView(Resource.Id.reminderOptions)]
    private LinearLayout _reminderOptions;

    private ReminderTypeViewModel _viewModel;

    public ReminderTypeViewModel ViewModel
    {
        get
        {
            return _viewModel ?? (_viewModel = CreateViewModel<ReminderTypeViewModel>());
        }
    }

    protected override System.ComponentModel.INotifyPropertyChanged GetViewModel()
    {
        return ViewModel;
    }

    protected override MenuViewModel GetMenuItems()
    {
        return ViewModel.MenuViewModel;
    }

    protected override bool HasActionBarBackButton
    {
        get
        {
            return true;
        }
    }

    protected override string LabelTitle
    {
        get
        {
            return AppResources.SettingsReminderPickType;
        }
    }

    /// <summary>
    /// The rows are made once; the reminder handed in arrives on resume and then marks its row.
    /// </summary>
    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        SetContentView(Resource.Layout.reminder_type_page);

        _reminderPickTypeLabel.Text = AppResources.SettingsReminderPickType;
        _saveButton.Text = AppResources.SaveButton;
        _backButton.Text = AppResources.BackButton;
        _saveButton.Click += (_, __) => ViewModel.SaveCommand.Execute(null);
        _backButton.Click += (_, __) => ViewModel.CancelCommand.Execute(null);

        // ToList runs the lazy iterator once, so the rows added to the layout are the same objects
        // the bindings capture. Enumerating CreateOptions again would inflate new rows that are
        // not attached.
        var rows = CreateOptions(ViewModel.FieldOrder).ToList();
        rows.ForEach(row => _reminderOptions.AddView(row.View));
        // A change to either Type or SubType refreshes every row through UpdateUI; the string
        // passed in is ignored.
        Bindings.OneWayBind(ViewModel, vm => vm.Type, (string _) => UpdateUI(rows));
        Bindings.OneWayBind(ViewModel, vm => vm.SubType, (string _) => UpdateUI(rows));
    }

    private IEnumerable<TypeView> CreateOptions(IEnumerable<LogBookEntryField> order)
    {
        // The blood-glucose event row always comes first, whatever FieldOrder holds.
        yield return CreateOption(AppResources.SettingsReminderTypeBgevent, () => GetRowWithSubType(ViewModel.BgEvents.ToList(), ViewModel.EventSelectedCommand));

        // A field with no case in the switch gets no row. A field listed twice gets two rows with
        // the same title.
        foreach (var type in order)
        {
            switch (type)
            {
                case LogBookEntryField.BloodPressure:
                    yield return CreateOption(AppResources.SettingsReminderTypeBloodpressure, () => GetRowWithoutSubType(ViewModel.BloodPressureSelectedCommand));
                    break;

                case LogBookEntryField.EnergyLevel:
                    yield return CreateOption(AppResources.SettingsReminderTypeEnergy, () => GetRowWithoutSubType(ViewModel.EnergySelectedCommand));
                    break;

                case LogBookEntryField.Exercise:
                    yield return CreateOption(AppResources.SettingsReminderTypeExercise, () => GetRowWithSubType(ViewModel.Exercises.ToList(), ViewModel.ExerciseSelectedCommand));
                    break;

                case LogBookEntryField.Insulin:
                    yield return CreateOption(AppResources.SettingsReminderTypeInsulin, () => GetRowWithSubType(ViewModel.Insulins.ToList(), ViewModel.InsulinSelectedCommand));
                    break;

                case LogBookEntryField.MealInfo:
                    yield return CreateOption(AppResources.SettingsReminderTypeMeal, () => GetRowWithSubType(ViewModel.MealTypes.ToList(), ViewModel.MealSelectedCommand));
                    break;

                case LogBookEntryField.Medication:
                    yield return CreateOption(AppResources.SettingsReminderTypeMedicine, () => GetRowWithSubType(ViewModel.Medications.ToList(), ViewModel.MedicationSelectedCommand));
                    break;

                case LogBookEntryField.Notes:
                    yield return CreateOption(AppResources.SettingsReminderTypeNotes, () => GetRowWithSubType(ViewModel.Notes.ToList(), ViewModel.NotesSelectedCommand));
                    break;

                case LogBookEntryField.Weight:
                    yield return CreateOption(AppResources.SettingsReminderTypeWeight, () => GetRowWithoutSubType(ViewModel.WeightSelectedCommand));
                    break;
            }
        }
    }

    private void UpdateUI(List<TypeView> rows)
    {
        // While no type is chosen, every row stays as it was created.
        if (ViewModel.Type == null)
        {
            return;
        }

        // Rows are keyed by their displayed title, so ViewModel.Type must equal one of the
        // localized titles. ToDictionary throws on duplicate titles, and the indexer throws
        // KeyNotFoundException when Type matches no title.
        var namesToOptions = rows.ToDictionary(c => c.Title, c => c);
        // Unchecking every row first leaves only the matching row checked.
        rows.ForEach(r => r.IsChecked = false);

        namesToOptions[ViewModel.Type].IsChecked = true;
        namesToOptions[ViewModel.Type].Subtitle = ViewModel.SubType;
    }

    public override void OnBackPressed()
    {
        // Base handling runs first, then CancelCommand, the same command the on-screen back button
        // runs.
        base.OnBackPressed();
        ViewModel.CancelCommand.Execute(null);
    }

    private TypeView CreateOption(string title, Func<TypeOption> getOption)
    {
        // The row is inflated without a parent; OnCreate attaches it later through AddView.
        var child = LayoutInflater.Inflate(Resource.Layout.DefaultListItemRadio, null);
        // The option factory runs right away, so the first sub-type of each sub-type row is marked
        // selected while the rows are built.
        var option = getOption();
        return new TypeView(child, option.RowSelected)
        {
            Title = title,
            Subtitle = option.Subtitle
        };
    }

    private TypeOption GetRowWithSubType(List<SubTypeSelectable> subTypes, ICommand toExecute)
    {
        Action rowSelected;
        string subtitle;

        // For example, Insulins [A, B] gives subtitle "A", sets A.Selected to true, and makes a
        // tap open the picker. An empty list gives an em dash and a row that runs the command
        // directly.
        if (subTypes.Any())
        {
            rowSelected = () => ShowOptionsFor(subTypes, toExecute);
            subtitle = subTypes.First().Name;
            subTypes.First().Selected = true;
        }
        else
        {
            subtitle = WeeklyReminder.EmDash;
            rowSelected = () => toExecute.Execute(null);
        }

        return new TypeOption
        {
            Subtitle = subtitle,
            RowSelected = rowSelected
        };
    }

    private TypeOption GetRowWithoutSubType(ICommand toExecute)
    {
        return new TypeOption
        {
            Subtitle = WeeklyReminder.EmDash,
            RowSelected = () => toExecute.Execute(null)
        };
    }

    private void ShowOptionsFor(List<SubTypeSelectable> subTypes, ICommand toExecute)
    {
        // Snapshot of each Selected flag, restored if the dialog is cancelled.
        var originalSelections = subTypes.Select(s => s.Selected).ToList();

        // The list starts on the first selected entry, or on none when FindIndex returns -1. The
        // positive button runs the command with whatever selection the list clicks have left.
        new AlertDialog.Builder(new ContextThemeWrapper(this, 16974402))
            .SetTitle(AppResources.SettingsRemidnersPickSubtype)
            .SetPositiveButton(AppResources.Set, DialogClickListener.New(() => toExecute.Execute(null)))
            .SetSingleChoiceItems(
                subTypes.Select(s => s.Name).ToArray(),
                subTypes.FindIndex(s => s.Selected),
                DialogClickListener.New((IDialogInterface _, int i) =>
                {
                    // Clearing every flag before setting index i keeps exactly one sub-type
                    // selected.
                    foreach (var subType in subTypes)
                    {
                        subType.Selected = false;
                    }

                    subTypes[i].Selected = true;
                }))
            .SetOnCancelListener(DialogCancelListener.New(() =>
            {
                // Zip pairs each sub-type with its saved flag by position, restoring the selection
                // from before the dialog opened.
                foreach (var pair in subTypes.Zip(originalSelections, (subType, wasSelected) => new { subType, wasSelected }))
                {
                    pair.subType.Selected = pair.wasSelected;
                }
            }))
            .Create()
            .Show();
    }

    /// <summary>
    /// Wraps one inflated row and exposes its title, subtitle and radio state as properties that
    /// read and write the views directly.
    /// </summary>
    private class TypeView
    {
        private readonly TextView _typeView;

        private readonly TextView _subtypeView;

        private readonly RadioButton _radioButton;

        public View View { get; private set; }

        public string Title
        {
            get
            {
                return _typeView.Text;
            }

            set
            {
                _typeView.Text = value;
            }
        }

        public string Subtitle
        {
            get
            {
                return _subtypeView.Text;
            }

            set
            {
                _subtypeView.Text = value;
            }
        }

        public bool IsChecked
        {
            get
            {
                return _radioButton.Checked;
            }

            set
            {
                _radioButton.Checked = value;
            }
        }

        public TypeView(View child, Action onSelected)
        {
            View = child;
            _typeView = (TextView)child.FindViewById(Resource.Id.TypeView);
            _subtypeView = (TextView)child.FindViewById(Resource.Id.SubtypeView);
            _radioButton = (RadioButton)child.FindViewById(Resource.Id.RadioButton);

            // The same action is wired to the row and to its radio button, so a tap on either
            // selects the option.
            child.Click += (_, __) => onSelected();
            _radioButton.Click += (_, __) => onSelected();
        }
    }

    /// <summary>
    /// What a row factory returns: the row's initial subtitle and the action a tap triggers.
    /// </summary>
    private class TypeOption
    {
        public string Subtitle { get; set; }

        public Action RowSelected { get; set; }
    }
}
