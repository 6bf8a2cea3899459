using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Weight;
using Telvimex.AccuChekConnect.Presentation.ViewModels;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews
{
    /// <summary>
    /// Weight section of the add-entry form: the weight in the user's unit.
    /// </summary>
    public class WeightWidget : BindableLinearLayout
    {
        private EditText _weightField;

        protected WeightWidget(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public WeightWidget(Context context)
            : base(context)
        {
            SetUpView();
        }

        public WeightWidget(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            SetUpView();
        }

        void SetUpView()
        {
            Orientation = Orientation.Vertical;
            EntryWidgetViews.AddTitle(this, AppResources.EntryWeight);
            _weightField = EntryWidgetViews.AddNumberField(this, null);
        }

        public void Initialize(AddEntryViewModel viewModel, WeightToStringConverter toDisplay, StringToWeightConverter fromDisplay)
        {
            LogBookEntry entry = null;
            IDisposable valueBinding = null;
            Bindings.OneWayBind(viewModel.LogBookEntryViewModel, vm => vm.Data, (LogBookEntry data) =>
            {
                valueBinding?.Dispose();
                entry = data;
                valueBinding = Bindings.OneWayBind(entry, e => e.Weight, weight =>
                {
                    // A field whose text already means the weight (as typed) is left alone.
                    if (!Equals(fromDisplay.ConvertToWeight(_weightField.Text), weight))
                    {
                        EntryWidgetViews.SetTextIfChanged(_weightField, weight == null ? null : toDisplay.ConvertToString(weight));
                    }
                });
            });

            _weightField.TextChanged += (sender, args) => entry.Weight = fromDisplay.ConvertToWeight(_weightField.Text);
        }
    }
}
