/*
 * Shows a settings screen with one checkbox for analytics sharing. OnCreate loads the layout,
 * fills the title and help text, sets the checkbox from the view model's IsAnalyticsEnabled, and
 * sends each click to ToggleAnalyticsCommand. The view model is created on first access and also
 * supplies the screen's menu.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.ObleVo.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings;
using System.ComponentModel;

namespace Telvimex.ObleVo.Android.Presentation.Settings
{
    [Activity]
    public class AnalyticsSettingsActivity : ActivityBase
    {
        [InjectView(Resource.Id.titleTextView)]
        private TextView _titleTextView;

        [InjectView(Resource.Id.helpTextView)]
        private TextView _helpTextView;

        [InjectView(Resource.Id.toggleAnalyticsCheckBox)]
        private CheckBox _toggleAnalyticsCheckBox;

        private AnalyticsSettingsViewModel _viewModel;

        protected override bool HasActionBarBackButton { get { return true; } }
        protected override string LabelTitle { get { return AppResources.SettingsDataSharingAnalytics; } }
        /// <summary>
        /// Created on the first read and cached in _viewModel, so every later access, including
        /// GetViewModel and GetMenuItems, gets the same instance.
        /// </summary>
        public AnalyticsSettingsViewModel ViewModel { get { return _viewModel ?? (_viewModel = CreateViewModel<AnalyticsSettingsViewModel>()); } }

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.AnalyticsSettingsActivity);

            _titleTextView.Text = AppResources.SettingsDataSharingAllowAnalytics;
            _helpTextView.Text = AppResources.SettingsDataSharingAllowAnalyticsMessage;

            // The checkbox is set from the view model only here, once per creation; later changes
            // to IsAnalyticsEnabled are not copied back to it in this code.
            _toggleAnalyticsCheckBox.Checked = ViewModel.IsAnalyticsEnabled;

            // Click, unlike a checked-change handler, is raised by user taps and not by setting
            // Checked above, so loading the initial state does not run the toggle command.
            _toggleAnalyticsCheckBox.Click += (_, __) =>
            {
                ViewModel.ToggleAnalyticsCommand.Execute(null);
            };
        }

        protected override MenuViewModel GetMenuItems() => ViewModel.MenuViewModel;
    }
}
