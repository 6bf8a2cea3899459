using System;
using System.ComponentModel;
using System.IO;
using Android.App;
using Android.OS;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// Restores the backup file the app was opened with (the start state's import data); the view
    /// model asks first and goes home whatever the outcome.
    /// </summary>
    [Activity]
    public class ImportActivity : ActivityBase
    {
        private ImportViewModel _viewModel;

        public ImportViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<ImportViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        protected override bool HasActionBarBackButton => false;

        protected override string LabelTitle => AppResources.SettingsDataSharing;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_import);

            if (!ViewModel.VerifyNotRetired() || ViewModel.IsImported)
            {
                return;
            }
            ViewModel.IsImported = true;
            ImportAsync();
        }

        private async void ImportAsync()
        {
            var importData = ViewModel.StartupState.ImportData.ToAndroid();
            // The checksum is calculated over the backup file itself, so both readers open the
            // same file.
            Func<StreamReader> openBackup = () => new StreamReader(ContentResolver.OpenInputStream(importData));
            await ViewModel.Import(openBackup, openBackup);
        }
    }
}
