/*
 * Shows and edits the blood-pressure pair of the log-book entry being edited, as two number
 * fields. Initialize follows the entry view model's Data. Each new entry gets a BloodPressure if
 * it has none, and a binding on its systolic and diastolic values rewrites the fields through
 * ShowIfChanged. Typing in a field converts its text and writes it into the current entry, which
 * in turn fires that binding.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.BloodPressure;
using Telvimex.AccuChekConnect.Presentation.ViewModels;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews
{
    /// <summary>
    /// Blood-pressure section of the add-entry form: the systolic and the diastolic value in the
    /// user's unit.
    /// </summary>
    public class BloodPressureWidget : BindableLinearLayout
    {
        private EditText _systolicField;
        private EditText _diastolicField;

        protected BloodPressureWidget(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public BloodPressureWidget(Context context)
            : base(context)
        {
            SetUpView();
        }

        public BloodPressureWidget(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            SetUpView();
        }

        void SetUpView()
        {
            Orientation = Orientation.Vertical;
            EntryWidgetViews.AddTitle(this, AppResources.EntryBp);
            _systolicField = EntryWidgetViews.AddNumberField(this, null);
            _diastolicField = EntryWidgetViews.AddNumberField(this, null);
        }

        public void Initialize(AddEntryViewModel viewModel, BloodPressureConverter toDisplay, StringToBloodPressureConverter fromDisplay)
        {
            LogBookEntry entry = null;
            IDisposable valueBinding = null;
            Bindings.OneWayBind(viewModel.LogBookEntryViewModel, vm => vm.Data, (LogBookEntry data) =>
            {
                // The previous entry's binding is dropped, so values of an entry that is no longer
                // shown do not reach the fields.
                valueBinding?.Dispose();
                entry = data;
                if (entry.BloodPressure == null)
                {
                    // Created here so the text handlers below have an object to write into.
                    entry.BloodPressure = new BloodPressure();
                }

                var bloodPressure = entry.BloodPressure;
                valueBinding = Bindings.OneWayBind(bloodPressure, bp => bp.Systolic, bp => bp.Diastolic, () =>
                {
                    ShowIfChanged(_systolicField, bloodPressure.Systolic, toDisplay, fromDisplay);
                    ShowIfChanged(_diastolicField, bloodPressure.Diastolic, toDisplay, fromDisplay);
                });
            });

            // The handlers read the captured entry variable, which changes with each Data value,
            // so they are attached only once and write to whichever entry is current.
            _systolicField.TextChanged += (sender, args) => entry.BloodPressure.Systolic = fromDisplay.ConvertToBp(_systolicField.Text);
            _diastolicField.TextChanged += (sender, args) => entry.BloodPressure.Diastolic = fromDisplay.ConvertToBp(_diastolicField.Text);
        }

        /// <summary>
        /// A field whose text already means the value (as typed) is left alone.
        /// </summary>
        static void ShowIfChanged(EditText field, Bp value, BloodPressureConverter toDisplay, StringToBloodPressureConverter fromDisplay)
        {
            var shown = fromDisplay.ConvertToBp(field.Text);
            // The field is rewritten when exactly one of the shown and the new value is null, or
            // when both exist with different decimal values; when both are null it is left alone.
            // For example, with 120 typed and the value set to 120 from that text, nothing is
            // rewritten and the typing is undisturbed. A change of the value to 130 from elsewhere
            // rewrites the field.
            if (shown == null ? value != null : value == null || toDisplay.ConvertToDecimal(shown) != toDisplay.ConvertToDecimal(value))
            {
                EntryWidgetViews.SetTextIfChanged(field, value == null ? null : toDisplay.ConvertToDisplay(value));
            }
        }
    }
}
