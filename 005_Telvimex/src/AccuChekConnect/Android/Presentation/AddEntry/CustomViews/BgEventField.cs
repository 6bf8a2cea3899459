using System;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Widget;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews
{
    /// <summary>
    /// The meal-time event of the blood-glucose result (before or after a meal, fasting …), picked
    /// from the events the entry allows.
    /// </summary>
    public class BgEventField : BindableLinearLayout
    {
        private TextSpinner _eventSpinner;

        protected BgEventField(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public BgEventField(Context context)
            : base(context)
        {
            SetUpView(context);
        }

        public BgEventField(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            SetUpView(context);
        }

        void SetUpView(Context context)
        {
            _eventSpinner = new TextSpinner(context, null);
            AddView(_eventSpinner);
        }

        public void Initialize(Activity activity, BgEventViewModel viewModel)
        {
            // The allowed events change with the entry and its structured test; the list is then
            // rebuilt around the current event.
            Bindings.OneWayBind(viewModel, vm => vm.AllowedBgEventValues, values =>
                _eventSpinner.Initialize(activity, values, value => viewModel.SelectedValue = value, viewModel.SelectedValue));
            Bindings.OneWayBind(viewModel, vm => vm.SelectedValue, value =>
            {
                var index = viewModel.AllowedBgEventValues.FindIndex(item => item.Value.Equals(value));
                if (index >= 0 && index != _eventSpinner.SelectedItemPosition)
                {
                    _eventSpinner.SetSelection(index);
                }
            });
            Bindings.OneWayBind(viewModel, vm => vm.CanEdit, canEdit => _eventSpinner.Enabled = canEdit);
        }
    }
}
