using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.ViewModels;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews
{
    /// <summary>
    /// Insulin section of the add-entry form: the insulin type picked from the user's insulins and
    /// the amount in units.
    /// </summary>
    public class InsulinWidget : BindableLinearLayout
    {
        private TextSpinner _typeSpinner;
        private EditText _amountField;

        protected InsulinWidget(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public InsulinWidget(Context context)
            : base(context)
        {
            SetUpView(context);
        }

        public InsulinWidget(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            SetUpView(context);
        }

        void SetUpView(Context context)
        {
            Orientation = Orientation.Vertical;
            EntryWidgetViews.AddTitle(this, AppResources.EntryInsulin);
            _typeSpinner = new TextSpinner(context, null);
            AddView(_typeSpinner);
            _amountField = EntryWidgetViews.AddNumberField(this, AppResources.EntryInsulinUnits);
        }

        public void Initialize(Activity activity, AddEntryViewModel viewModel)
        {
            var insulin = viewModel.Insulin;
            Bindings.OneWayBind(insulin, vm => vm.InsulinTypes, () =>
                _typeSpinner.Initialize(activity, insulin.InsulinTypes.Select(t => new PickerItem<InsulinTypeViewModel>(t, t.Name)).ToList(),
                    type => insulin.Type = type, insulin.Type));
            Bindings.OneWayBind(insulin, vm => vm.Amount, amount =>
            {
                if (ParseAmount() != amount)
                {
                    EntryWidgetViews.SetTextIfChanged(_amountField, amount?.ToString());
                }
            });
            Bindings.OneWayBind(insulin, vm => vm.CanEdit, canEdit =>
            {
                _typeSpinner.Enabled = canEdit;
                _amountField.Enabled = canEdit;
            });

            _amountField.TextChanged += (sender, args) => insulin.Amount = ParseAmount();
        }

        decimal? ParseAmount()
        {
            decimal amount;
            return decimal.TryParse(_amountField.Text, out amount) ? amount : (decimal?)null;
        }
    }
}
