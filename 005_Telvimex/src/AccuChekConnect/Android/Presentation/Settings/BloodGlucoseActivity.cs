/*
 * Lists the blood glucose settings: the target range and the hypo limit appear as tappable rows
 * whose subtitles show the current values with their unit, and a button resets the defaults.
 * Tapping a row starts the matching dialog activity. The subtitles are rebuilt in OnResume, so
 * values saved in those dialogs appear on return. They are also rebuilt on every view model
 * PropertyChanged, for example after a reset. The converter is resolved once in OnCreate and
 * reused for every refresh.
 */
using System.ComponentModel;
using Android.App;
using Autofac;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Settings;
using Menu = Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    [Activity]
    public class BloodGlucoseActivity : ActivityBase
    {
        [InjectView(Resource.Id.bgSettings_target_range)]
        readonly LinearLayout _targetRangeItem;

        [InjectView(Resource.Id.bgSettings_target_hypo)]
        readonly LinearLayout _targetHypoItem;

        [InjectView(Resource.Id.bgSettings_target_range_subtitle)]
        readonly TextView _targetRangeSubtitle;

        [InjectView(Resource.Id.bgSettings_target_hypo_subtitle)]
        readonly TextView _targetHypoSubtitle;

        [InjectView(Resource.Id.activity_bgSettings_button_reset_defaults)]
        readonly Button _resetDefaultsButton;

        [InjectView(Resource.Id.bgSettings_target_range_label)]
        readonly TextView _bgTargetLabel;

        [InjectView(Resource.Id.bgSettings_target_hypo_label)]
        readonly TextView _hypoTargetLabel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.SettingsBgTitle;

        private BloodGlucoseSettingsViewModel _viewModel;

        /// <summary>
        /// Creates the view model on first access and caches it. The reset command and the
        /// subtitles use this one instance.
        /// </summary>
        public BloodGlucoseSettingsViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<BloodGlucoseSettingsViewModel>());
        BgToStringConverter _bGToStringConverter;

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_blood_glucose_settings);
            _bgTargetLabel.Text = AppResources.SettingsTargetBgLabel;
            _hypoTargetLabel.Text = AppResources.TrHypoLimit;
            _resetDefaultsButton.Text = AppResources.SettingsTargetReset;
            // The reset command is run with a null parameter.
            _resetDefaultsButton.Click += (_, __) => ViewModel.ResetDefaultsCommand.Execute(null);
            // Must be resolved before SetUpSubtitles first runs. That happens in OnResume after
            // OnCreate, or on a property change after the subscription below.
            _bGToStringConverter = ContainerScope.Resolve<BgToStringConverter>();
            SetUpDialogItems();
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The dialog activities started from this screen finish without returning a result, so
            // this refresh is what shows their changes on return.
            SetUpSubtitles();
        }
            

        protected override Menu.MenuViewModel GetMenuItems() => MenuHelper.DefaultMenuWithoutSettings();

        void SetUpSubtitles()
        {
            // Low comes before high. For example, if the converter gives "4.0" and "8.0" and the
            // unit text is "mmol/L", the subtitle reads "4.0-8.0 mmol/L".
            _targetRangeSubtitle.Text =  $"{_bGToStringConverter.Convert(ViewModel.BgTargetLow)}-{_bGToStringConverter.Convert(ViewModel.BgTargetHigh)} {BloodGlucoseUnitToStringConverter.Convert(ViewModel.GetBgUnit())}";
            _targetHypoSubtitle.Text = $"{_bGToStringConverter.Convert(ViewModel.BgTargetHypo)} {BloodGlucoseUnitToStringConverter.Convert(ViewModel.GetBgUnit())}";
        }

        void SetUpDialogItems() {
            // Activities are started by type with no extras; each dialog creates and reads its own
            // view model.
            _targetRangeItem.Click += (_, __) => StartActivity(typeof(BgTargetRangeDialogActivity));
            _targetHypoItem.Click += (_, __) => StartActivity(typeof(BgTargetHypoDialogActivity));
        }

        void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Rebuilds both subtitles for any property change, whatever e.PropertyName says.
            SetUpSubtitles();
        }
    }
}
