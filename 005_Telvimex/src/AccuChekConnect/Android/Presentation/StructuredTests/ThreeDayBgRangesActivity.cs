/*
 * Shows a dialog-style form where the user sets high and low blood glucose limits for before and
 * after meals in a three-day test. OnCreate loads the layout, fills the fixed labels and unit
 * texts, sets up keyboard filters for the current glucose unit, and binds four text fields to
 * string properties on the view model. Pressing Set asks the view model to validate and save. The
 * dialog closes only when that succeeds.
 */
using System.ComponentModel;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Localization.App;
using AndroidApp = Android.App;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests
{
    /// <summary>
    /// SingleTask keeps at most one instance of this form in its task. The Holo dialog theme makes
    /// it appear as a floating dialog, and Exported = false keeps other apps from starting it.
    /// </summary>
    [AndroidApp.Activity(LaunchMode = LaunchMode.SingleTask, Theme = "@android:style/Theme.Holo.Light.Dialog", Exported = false)]
    public class ThreeDayBgRangesActivity : ActivityBase
    {
        public ThreeDayBgRangesViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<ThreeDayBgRangesViewModel>());

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // RequestWindowFeature has to come before SetContentView, because Android rejects
            // window feature requests once content has been set. This removes the dialog's window
            // title, and _titleLabel shows the heading instead.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.ThreeDayBgRangesLayout);
            SetUpStaticControls();
            SetUpBindings();
        }

        protected override MenuViewModel GetMenuItems()
        {
            // This dialog has no menu entries of its own.
            return MenuHelper.MenuIrrelevant();
        }

        protected override bool HasActionBarBackButton => true;

        /// <summary>
        /// Returns null because the heading is shown by _titleLabel inside the layout.
        /// </summary>
        protected override string LabelTitle => null;

        void SetUpStaticControls()
        {
            // The unit text is computed once and reused for all four unit labels, so every field
            // shows the same unit as ViewModel.BgUnit.
            var unitLabel = BloodGlucoseUnitToStringConverter.Convert(ViewModel.BgUnit);

            _titleLabel.Text = AppResources.SettingsTargetThreeDayRangeLabel;

            _postMealLabel.Text = AppResources.LogBookItem_BgEvent_AfterMeal;
            _postHighLabel.Text = AppResources.High;
            _postHighUnitLabel.Text = unitLabel;
            // Each of the four inputs gets keyboard filters for the same unit, which keeps the
            // allowed input the same across high/low and before/after fields.
            _postHighEditText.ConfigureKeyboardFiltersForBg(ViewModel.BgUnit);

            _postLowLabel.Text = AppResources.Low;
            _postLowUnitLabel.Text = unitLabel;
            _postLowEditText.ConfigureKeyboardFiltersForBg(ViewModel.BgUnit);

            _preMealLabel.Text = AppResources.LogBookItem_BgEvent_BeforeMeal;
            _preHighLabel.Text = AppResources.High;
            _preHighUnitLabel.Text = unitLabel;
            _preHighEditText.ConfigureKeyboardFiltersForBg(ViewModel.BgUnit);

            _preLowLabel.Text = AppResources.Low;
            _preLowUnitLabel.Text = unitLabel;
            _preLowEditText.ConfigureKeyboardFiltersForBg(ViewModel.BgUnit);

            _setButton.Text = AppResources.Set;
        }

        void SetUpBindings()
        {
            // The view model holds the values as strings, so parsing and range checks happen in
            // ValidateAndSaveRanges and not in the edit texts.
            Bindings.BindText(ViewModel, vm => vm.PostHighBgString, _postHighEditText);
            Bindings.BindText(ViewModel, vm => vm.PostLowBgString, _postLowEditText);
            Bindings.BindText(ViewModel, vm => vm.PreHighBgString, _preHighEditText);
            Bindings.BindText(ViewModel, vm => vm.PreLowBgString, _preLowEditText);

            _setButton.Click += (object sender, System.EventArgs args) =>
            {
                // When validation fails, the dialog stays open so the user can correct the values.
                // It navigates back only when saving succeeds.
                if (ViewModel.ValidateAndSaveRanges())
                {
                    ViewModel.GoBackCommand.Execute(null);
                }
            };
        }

        [InjectView(Resource.Id.tv_threedayTitleLabel)]
        TextView _titleLabel;

        [InjectView(Resource.Id.postMealLabel)]
        TextView _postMealLabel;

        [InjectView(Resource.Id.postHighLabel)]
        TextView _postHighLabel;

        [InjectView(Resource.Id.postHighUnit)]
        TextView _postHighUnitLabel;

        [InjectView(Resource.Id.postLowLabel)]
        TextView _postLowLabel;

        [InjectView(Resource.Id.postLowUnit)]
        TextView _postLowUnitLabel;

        [InjectView(Resource.Id.preMealLabel)]
        TextView _preMealLabel;

        [InjectView(Resource.Id.preHighLabel)]
        TextView _preHighLabel;

        [InjectView(Resource.Id.preHighUnit)]
        TextView _preHighUnitLabel;

        [InjectView(Resource.Id.preLowLabel)]
        TextView _preLowLabel;

        [InjectView(Resource.Id.preLowUnit)]
        TextView _preLowUnitLabel;

        [InjectView(Resource.Id.postHighEditText)]
        DecimalEditText _postHighEditText;

        [InjectView(Resource.Id.postLowEditText)]
        DecimalEditText _postLowEditText;

        [InjectView(Resource.Id.preHighEditText)]
        DecimalEditText _preHighEditText;

        [InjectView(Resource.Id.preLowEditText)]
        DecimalEditText _preLowEditText;

        [InjectView(Resource.Id.btn_threedaySet)]
        Button _setButton;

        ThreeDayBgRangesViewModel _viewModel;
    }
}
