/*
 * Builds one add-entry section, for health events, medications or notes, that holds a select
 * button and an edit-list button over a collection of selectable view models. Each public
 * Initialize* method inflates its own layout through the private Initialize and then calls
 * SetUpSelection. The select button opens a multi-choice dialog that writes check states straight
 * into the models. The edit-list button opens a naming dialog that adds an entry through the view
 * model. Initialize adds a new inflated layout each time it runs and reassigns the button fields,
 * so calling more than one Initialize* method on an instance adds a second section.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using Telvimex.AccuChekConnect.Android.JavaHelpers.Listeners;
using G = Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews
{
    public class EntrySelectionWidget : BindableLinearLayout
    {
        /// <summary>
        /// The button and activity fields stay null until Initialize runs, so SetUpSelection and
        /// every click handler depend on that step having run first.
        /// </summary>
        private Button _addButton;
        private Button _selectButton;
        private Activity _activity;

        protected EntrySelectionWidget(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
        : base(javaReference, transfer)
        {
        }

        public EntrySelectionWidget(Context context)
            : base(context)
        {
        }


        public EntrySelectionWidget(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public void InitializeHealthEvent(Activity activity,
            HealthEventsViewModel viewModel, string selectionPopupTitle, string addPopupTitle, string addPopupEmptyErrorMessage, bool isAdviceEnabled, bool showEffectAmount)
        {
            Initialize(activity, Resource.Layout.add_entry_selection_container, Resource.Id.add_entry_selection_contents);
            FindViewById<TextView>(Resource.Id.add_entry_section_description).Text = G.AppResources.EntryHealthStates;
            // When showEffectAmount is true, the dialog lists each item's AdvisorText instead of
            // its Text.
            SetUpSelection(viewModel.Items, selectionPopupTitle, n => showEffectAmount ? n.AdvisorText : n.Text);
            
            if (isAdviceEnabled)
            {
                // The advisor dialog returns both an effect and a name, which are wrapped in a new
                // HealthEventViewModel. The trailing no-op callback and the true flag are passed
                // through unchanged.
                _addButton.Click += (a, __) => AddEntryActivity.NewEventForAdvisorDialog(_activity, addPopupTitle, addPopupEmptyErrorMessage, (effect, name) =>
                {
                viewModel.AddHealthEvent(new HealthEventViewModel
                {
                    Effect = effect,
                    Text = name,
                });
                }, () => { }, true);
            }
            else
            {
                _addButton.Click += (a, __) => AddEntryActivity.NewEventDialog(_activity, addPopupTitle, addPopupEmptyErrorMessage, viewModel.AddHealthEvent, () => { });
            }

            // Only the health-event section ties the add button to CanEdit, so the button is
            // enabled only while the view model allows editing.
            Bindings.OneWayBind(viewModel, vm => vm.CanEdit, canEdit => _addButton.Enabled = canEdit);

        }

        public void InitializeMedication(AddEntryActivity activity,
            AddEntryViewModel viewModel, IReadOnlyItemTrackingCollection<MedicationViewModel> entries,
            string selectionPopupTitle, string addPopupTitle, string addPopupEmptyErrorMessage)
        {
            Initialize(activity, Resource.Layout.add_entry_selection_container2, Resource.Id.add_entry_selection_contents2);
            FindViewById<TextView>(Resource.Id.add_entry_section_description2).Text = G.AppResources.EntryMedications;
            SetUpSelection(entries, selectionPopupTitle, n => n.Text);
            _addButton.Click += (_, __) => AddEntryActivity.NewEventDialog(_activity, addPopupTitle, addPopupEmptyErrorMessage, name => viewModel.AddMedicationCommand.Execute(name), () => { });
        }

        public void InitializeNote(AddEntryActivity activity,
            AddEntryViewModel viewModel, IReadOnlyItemTrackingCollection<NoteViewModel> entries,
            string selectionPopupTitle, string addPopupTitle, string addPopupEmptyErrorMessage)
        {
            Initialize(activity, Resource.Layout.add_entry_selection_container3, Resource.Id.add_entry_selection_contents3);
            FindViewById<TextView>(Resource.Id.add_entry_section_description3).Text = G.AppResources.EntryNotes;
            SetUpSelection(entries, selectionPopupTitle, n => n.Text);
            _addButton.Click += (_, __) => AddEntryActivity.NewEventDialog(_activity, addPopupTitle, addPopupEmptyErrorMessage, name => viewModel.AddNoteCommand.Execute(name), () => { });
        }

        private void Initialize(Activity activity, int layoutId, int containerId)
        {
            var view = View.Inflate(activity, layoutId, null);
            // -1 and -2 are Android's MATCH_PARENT and WRAP_CONTENT, so the section fills the
            // parent's width and is only as tall as its content.
            view.LayoutParameters = new LinearLayout.LayoutParams(-1, -2);
            AddView(view);
            // The row holding both buttons is inflated into the section's container. The button
            // lookups below search the whole widget tree and only find them after this step.
            FindViewById<LinearLayout>(containerId).AddView(LayoutInflater.From(activity).Inflate(Resource.Layout.add_entry_selection_item, null));
            _activity = activity;
            _selectButton = FindViewById<Button>(Resource.Id.add_entry_selection_item_1_button);
            _addButton = FindViewById<Button>(Resource.Id.add_entry_selection_item_2_button);
            _addButton.Text = G.AppResources.BtnEditList;
            // The caption starts as the plain select text, and SetUpSelection then replaces it
            // with the real selected count.
            UpdateSelectButtonText(0);
        }

        private void UpdateSelectButtonText(int numSelected)
        {
            // For example, three selected items give "3 " followed by the EntrySelected text,
            // while zero shows EntrySelect.
            _selectButton.Text = numSelected > 0 ? $"{numSelected} {G.AppResources.EntrySelected}" : G.AppResources.EntrySelect;
        }

        private void SetUpSelection<T>(IReadOnlyItemTrackingCollection<T> entries, string popupTitle, Func<T, string> textSelector) where T : SelectableViewModel
        {
            // The handler is never removed, so the caption keeps updating for as long as the
            // collection raises Changed.
            entries.Changed += (sender, e) => UpdateSelectButtonText(entries.Count(item => item.Selected));
            UpdateSelectButtonText(entries.Count(n => n.Selected));

            _selectButton.Click += (_, __) =>
            {
                // With no entries, a short toast is shown instead of an empty dialog.
                if (!entries.Any())
                {
                    Toast.MakeText(_activity, G.AppResources.EntryNoFieldsFoundMessage, ToastLength.Short).Show();
                    return;
                }

                // entriesList maps dialog positions to models as they were when the dialog opened.
                // originalList records each model's selection so that cancelling can restore it.
                var entriesList = entries.ToList();
                var originalList = entries.Select(e => e.Selected).ToList();

                var dialog = new AlertDialog.Builder(_activity)
                .SetTitle(popupTitle)
                .SetMultiChoiceItems(
                    entries.Select(textSelector).ToArray(),
                    entries.Select(e => e.Selected).ToArray(),
                    (sender, args) =>
                    {
                        // Each check change is written to its model at once, so Done keeps the
                        // changes and only cancel undoes them through originalList.
                        entriesList[args.Which].Selected = args.IsChecked;
                    })
                .SetCancelable(true)
                .SetOnCancelListener(DialogCancelListener.New(() =>
                {
                    //Revert selection state if the dialog is canceled.
                    entries
                        .Zip(originalList, (model, b) => new { model, wasSelected = b })
                        .ToList().ForEach(x => x.model.Selected = x.wasSelected);
                }))
                .SetPositiveButton(G.AppResources.EntryDialogDone, (x, y) => { }).Create();

                // Rows exist only after the dialog is shown, which is why disabling runs in the
                // show listener rather than before Show.
                dialog.SetOnShowListener(
                        DialogShowListener.New((dialogInterface) =>
                        {
                            var listView = dialog.ListView;
                            for (var i = 0; i < entriesList.Count; i++)
                            {
                                // Entries whose IsEnabled is false keep their displayed check
                                // state, but their row is disabled and its click listener is
                                // cleared.
                                if (!entriesList[i].IsEnabled)
                                {
                                    var listViewItem = listView.GetChildAt(i);
                                    // GetChildAt only returns rows that are currently laid out, so
                                    // an entry with no row yields null and is skipped.
                                    if (listViewItem == null)
                                    {
                                        continue;
                                    }
                                    listViewItem.Enabled = false;
                                    listViewItem.SetOnClickListener(null);
                                }
                            }
                        }));
                
                dialog.Show();
            };
        }
    }
}
