/*
 * Shows a dialog-style screen for editing the high and low blood glucose targets. The fields are
 * pre-filled from the settings view model, and the values are written back only after both texts
 * pass the view model's check. OnCreate sets the layout and the localized labels, fills the fields
 * through SetUpText, and wires the Set button to ValidateAndSave. The view model is created lazily
 * on first access and shared by every method here.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Autofac;
using Telvimex.AccuChekConnect.Android.Application;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.AddEntry;
using BindingConverters = Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters;
using Telvimex.AccuChekConnect.Presentation.Settings;
using Menu = Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// Exported = false keeps other apps from starting this activity. SingleTask lets only one
    /// instance of the dialog exist in its task.
    /// </summary>
    [Activity(LaunchMode = LaunchMode.SingleTask, Theme = "@android:style/Theme.Holo.Light.Dialog", Exported = false)]
    public class BgTargetRangeDialogActivity : ActivityBase
    {
        [InjectView(Resource.Id.activity_bg_target_dialog_target_header)]
        readonly TextView _targetHeader;

        [InjectView(Resource.Id.activity_bg_target_dialog_target_high_label)]
        readonly TextView _targetHighLabel;

        [InjectView(Resource.Id.activity_bg_target_dialog_target_low_label)]
        readonly TextView _targetLowLabel;

        [InjectView(Resource.Id.activity_bg_target_dialog_target_high_editText)]
        readonly DecimalEditText _targetHighEditText;

        [InjectView(Resource.Id.activity_bg_target_dialog_target_low_editText)]
        readonly DecimalEditText _targetLowEditText;

        [InjectView(Resource.Id.activity_bg_target_dialog_target_high_unit_text)]
        readonly TextView _targetHighUnitText;

        [InjectView(Resource.Id.activity_bg_target_dialog_target_low_unit_text)]
        readonly TextView _targetLowUnitText;

        [InjectView(Resource.Id.activity_bg_target_range_dialog_button_set)]
        readonly Button _setButton;

        protected override bool HasActionBarBackButton => false;

        protected override string LabelTitle => "";

        BloodGlucoseSettingsViewModel _viewModel;

        /// <summary>
        /// Creates the view model on first read and caches it in _viewModel, so SetUpText,
        /// ValidateAndSave and GetViewModel all work on the same instance.
        /// </summary>
        public BloodGlucoseSettingsViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<BloodGlucoseSettingsViewModel>());

        protected override System.ComponentModel.INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Android requires window features to be requested before content is added, so this
            // call must stay ahead of SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.activity_bg_target_range_dialog);

            _setButton.Text = AppResources.Set;
            _targetHeader.Text = AppResources.SettingsTargetBgLabel;
            _targetHighLabel.Text = AppResources.High;
            _targetLowLabel.Text = AppResources.Low;

            // Resolves the display converter from the container scope once per OnCreate and uses
            // it only to pre-fill the fields.
            SetUpText(ContainerScope.Resolve<BgToStringConverter>());

            // The string-to-Bg converter is resolved again on every click, not held from creation.
            _setButton.Click += (_, __) => ValidateAndSave(ContainerScope.Resolve<BindingConverters.Bg.StringToBgConverter>());
        }

        protected override Menu.MenuViewModel GetMenuItems() => MenuHelper.DefaultMenuWithoutSettings();

        void SetUpText(BgToStringConverter converter)
        {
            // Both unit labels and both keyboard filters take the same unit from GetBgUnit, so the
            // two fields always accept and show one unit.
            _targetHighUnitText.Text = BloodGlucoseUnitToStringConverter.Convert(ViewModel.GetBgUnit());
            _targetLowUnitText.Text = BloodGlucoseUnitToStringConverter.Convert(ViewModel.GetBgUnit());

            _targetHighEditText.Text = converter.Convert(ViewModel.BgTargetHigh);
            _targetLowEditText.Text = converter.Convert(ViewModel.BgTargetLow);

            _targetHighEditText.ConfigureKeyboardFiltersForBg(ViewModel.GetBgUnit());
            _targetLowEditText.ConfigureKeyboardFiltersForBg(ViewModel.GetBgUnit());
        }

        void ValidateAndSave(BindingConverters.Bg.StringToBgConverter converter)
        {
            // Reads the raw text at click time, so the latest edits are what gets validated.
            var targetHighText = _targetHighEditText.Text;
            var targetLowText = _targetLowEditText.Text;

            // When validation fails, nothing is assigned and the dialog stays open. Any error
            // feedback is left to ValidateBothFields.
            if (ViewModel.ValidateBothFields(targetHighText, targetLowText))
            {
                // Text is converted only after validation passes. High is assigned before low.
                ViewModel.BgTargetHigh = converter.Convert(targetHighText);
                ViewModel.BgTargetLow = converter.Convert(targetLowText);
                // Closes the dialog. BloodGlucoseActivity rebuilds its subtitles in OnResume, so
                // the new range shows up there on return.
                Finish();
            }
        }
    }
}
