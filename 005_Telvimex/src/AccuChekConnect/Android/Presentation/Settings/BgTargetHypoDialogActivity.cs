/*
 * Edits one value, the hypo limit, in an activity themed as a dialog and backed by a
 * BloodGlucoseSettingsViewModel. The current limit is shown in the user's unit through a converter
 * resolved from the container, and the field's keyboard filters are set for that same unit. On Set
 * the text is validated, converted back to a value and saved through the view model, and only then
 * does the activity finish.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Autofac;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Bg;
using Telvimex.AccuChekConnect.Presentation.Settings;
using Menu = Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// Runs as a dialog over the blood glucose settings screen, like the target range dialog, and
    /// edits the hypo limit.
    /// </summary>
    [Activity(LaunchMode = LaunchMode.SingleTask, Theme = "@android:style/Theme.Holo.Light.Dialog", Exported = false)]
    public class BgTargetHypoDialogActivity : ActivityBase
    {
        [InjectView(Resource.Id.activity_bg_target_dialog_target_header)]
        readonly TextView _hypoHeader;

        [InjectView(Resource.Id.activity_bg_target_dialog_target_low_editText)]
        readonly DecimalEditText _hypoEditText;

        [InjectView(Resource.Id.activity_bg_target_dialog_target_low_unit_text)]
        readonly TextView _hypoUnitText;

        [InjectView(Resource.Id.activity_bg_target_range_dialog_button_set)]
        readonly Button _setButton;

        protected override bool HasActionBarBackButton => false;

        protected override string LabelTitle => "";

        BloodGlucoseSettingsViewModel _viewModel;

        public BloodGlucoseSettingsViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<BloodGlucoseSettingsViewModel>());

        protected override System.ComponentModel.INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The title feature has to be requested before SetContentView, so this call must stay
            // ahead of it; the dialog then shows only its layout.
            RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.activity_bg_target_hypo_dialog);

            _setButton.Text = AppResources.Set;
            _hypoHeader.Text = AppResources.Hypo;
            _hypoUnitText.Text = BloodGlucoseUnitToStringConverter.Convert(ViewModel.GetBgUnit());
            // The text comes from a converter resolved from the container; the matching
            // string-to-value converter reads it back on Set.
            _hypoEditText.Text = ContainerScope.Resolve<BgToStringConverter>().Convert(ViewModel.BgTargetHypo);
            // Keyboard filters depend on the unit, so they are set from the same unit as the label
            // above.
            _hypoEditText.ConfigureKeyboardFiltersForBg(ViewModel.GetBgUnit());

            // The converter is resolved on each click, not once when the screen is created.
            _setButton.Click += (_, __) => ValidateAndSave(ContainerScope.Resolve<StringToBgConverter>());
        }

        protected override Menu.MenuViewModel GetMenuItems() => MenuHelper.DefaultMenuWithoutSettings();

        /// <summary>
        /// Nothing is written unless the new limit passes the check; then the dialog closes.
        /// </summary>
        void ValidateAndSave(StringToBgConverter converter)
        {
            var hypoText = _hypoEditText.Text;
            // An invalid value saves nothing and leaves the dialog open with the typed text, so
            // the user can correct it.
            if (ViewModel.ValidateSingleField(hypoText))
            {
                ViewModel.SaveHypoAndBroadcastUpdateMessage(converter.Convert(hypoText));
                Finish();
            }
        }
    }
}
