using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Bg;
using Telvimex.AccuChekConnect.Presentation.ViewModels;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews
{
    /// <summary>
    /// The blood-glucose result of the add-entry form: a number field in the user's unit between a
    /// decrement and an increment button. Typed text sets the entry's value; a value changed by the
    /// buttons or a new entry is shown in the field.
    /// </summary>
    public class BgInputField : BindableLinearLayout
    {
        private EditText _valueField;
        private Button _decrementButton;
        private Button _incrementButton;
        private bool _typing;

        protected BgInputField(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public BgInputField(Context context)
            : base(context)
        {
            SetUpView();
        }

        public BgInputField(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            SetUpView();
        }

        void SetUpView()
        {
            Orientation = Orientation.Horizontal;
            _decrementButton = EntryWidgetViews.AddButton(this, "-");
            _valueField = EntryWidgetViews.AddNumberField(this, null);
            _incrementButton = EntryWidgetViews.AddButton(this, "+");
        }

        public void Initialize(AddEntryViewModel viewModel, IUserSettings settings, IMainDispatcher mainDispatcher)
        {
            var converter = new StringToBgConverter(settings);
            Bindings.BindCommand(viewModel.DecrementBgCommand, _decrementButton);
            Bindings.BindCommand(viewModel.IncrementBgCommand, _incrementButton);
            Bindings.OneWayBind(viewModel, vm => vm.CanEditBG, canEdit =>
            {
                _valueField.Enabled = canEdit;
                _decrementButton.Enabled = canEdit;
                _incrementButton.Enabled = canEdit;
            });

            BgValue bgValue = null;
            IDisposable valueBinding = null;
            Bindings.OneWayBind(viewModel.LogBookEntryViewModel, entry => entry.Data, (LogBookEntry entry) =>
            {
                valueBinding?.Dispose();
                bgValue = entry.BgValue;
                // The value can change off the UI thread (a meter reading), so the field is
                // updated through the main dispatcher.
                valueBinding = Bindings.OneWayBind(bgValue, v => v.DomainValue, () =>
                {
                    if (!_typing)
                    {
                        mainDispatcher.Invoke(() => EntryWidgetViews.SetTextIfChanged(_valueField, bgValue.DisplayValue()));
                    }
                });
            });

            _valueField.TextChanged += (sender, args) =>
            {
                if (bgValue == null || _valueField.Text == (bgValue.DisplayValue() ?? string.Empty))
                {
                    return;
                }

                // What is typed stays as typed; only the entry's value follows it.
                _typing = true;
                bgValue.DomainValue = converter.Convert(_valueField.Text);
                _typing = false;
            };
        }
    }
}
