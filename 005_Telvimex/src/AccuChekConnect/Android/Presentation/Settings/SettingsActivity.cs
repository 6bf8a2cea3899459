/*
 * Shows the settings menu as a plain list of titles, each paired with a SettingsViewModel command.
 * The pairs are kept in one ordered list, which supplies both the adapter's titles and the command
 * for a tapped position. Every screen the menu opens is reached only through those commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// The settings menu: each item opens its settings screen through the view model's command.
    /// </summary>
    [Activity]
    public class SettingsActivity : ActivityBase
    {
        [InjectView(Resource.Id.settings_list)]
        readonly ListView _settingsList;

        SettingsViewModel _viewModel;

        /// <summary>
        /// The menu's rows in display order; the list position is also the key to the command, so
        /// its order must match the adapter's.
        /// </summary>
        List<KeyValuePair<string, ICommand>> _items;

        public SettingsViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<SettingsViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.Settings;

        protected override MenuViewModel GetMenuItems() => ViewModel.MenuViewModel;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_settings);

            // Order here is the order on screen. Adding, removing or moving an entry only needs a
            // change to this list, since the titles and commands come from the same pair.
            _items = new List<KeyValuePair<string, ICommand>>
            {
                Item(AppResources.SettingsBgTitle, ViewModel.ShowBloodGlucoseCommand),
                Item(AppResources.InsulinDetailsBolusMeasurement, ViewModel.ShowUnitsCommand),
                Item(AppResources.SettingsInsulin, ViewModel.ShowInsulinCommand),
                Item(AppResources.SettingsMealTimes, ViewModel.ShowMealTimesCommand),
                Item(AppResources.SettingsRemindersTitle, ViewModel.ShowRemindersCommand),
                Item(AppResources.Advisor, ViewModel.ShowBolusAdvisorCommand),
                Item(AppResources.SettingsPair, ViewModel.ShowPairMeterCommand),
                Item(AppResources.SettingsPersonalReportInfo, ViewModel.ShowPersonalInfoCommand),
                Item(AppResources.SettingsWebAccount, ViewModel.ShowOnlineAccountsCommand),
                Item(AppResources.SettingsDataSharingAnalytics, ViewModel.ShowAnalyticsCommand),
                Item(AppResources.SettingsInstructionsTitle, ViewModel.ShowInstructionsCommand),
                Item(AppResources.SettingsLicenseAgreementTitle, ViewModel.ShowLicenseAgreementCommand),
            };

            // Titles are taken from _items in the same order, so adapter position n shows
            // _items[n].Key.
            _settingsList.Adapter = new ArrayAdapter<string>(this, global::Android.Resource.Layout.SimpleListItem1, _items.Select(item => item.Key).ToList());
            // A tap at position n runs _items[n]'s command with no parameter, relying on the
            // adapter and _items keeping the same order.
            _settingsList.ItemClick += (_, args) => _items[args.Position].Value.Execute(null);
        }

        /// <summary>
        /// Pairs a menu title with the command it runs, so that the list above reads as one row per
        /// line.
        /// </summary>
        static KeyValuePair<string, ICommand> Item(string title, ICommand command)
        {
            return new KeyValuePair<string, ICommand>(title, command);
        }
    }
}
