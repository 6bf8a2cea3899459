/*
 * Runs the restore of a backup file: the user confirms, the backup stream is parsed, its checksum
 * is checked against a second stream, and the data is stored. Each outcome of that sequence ends
 * by navigating home, either directly when the user cancels or from the OK callback of the alert
 * that reports the result. The parsed data is kept in _backupData between the parse and store
 * steps, so the read must come before the checksum check. VerifyNotRetired and CheckEULA are
 * separate startup checks that redirect through the splash screen navigator.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Persistence.Backup;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.Logging;
using System.Linq;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class ImportViewModel : ViewModelBase
    {
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IUserSettings _userSettings;
        private readonly ISplashScreenNavigator _splashScreenNavigator;
        private readonly IEulaNavigator _eulaNavigator;
        private readonly BackupDataImporter _backupImporter;
        private readonly IParseBackupFiles _backupParser;
        private readonly IRetirementManager _retirementManager;
        /// <summary>
        /// Set by ReadBackupFile and read by the checksum and store steps of the same Import call.
        /// </summary>
        private BackupData _backupData;
        private bool _isImported;

        public ImportViewModel(IDialogBuilder dialogBuilder, IUserSettings userSettings, ISplashScreenNavigator splashScreenNavigator, IEulaNavigator settingsNavigator, IParseBackupFiles backupParser, IRetirementManager retirementManager, BackupDataImporter backupDataImporter, StartupState startupState)
        {
            _dialogBuilder = dialogBuilder;
            _userSettings = userSettings;
            _splashScreenNavigator = splashScreenNavigator;
            _eulaNavigator = settingsNavigator;
            _backupParser = backupParser;
            _backupImporter = backupDataImporter;
            _retirementManager = retirementManager;
            StartupState = startupState;
        }

        public bool IsImported
        {
            get { return _isImported; }
            set { _isImported = value; }
        }

        public StartupState StartupState { get; private set; }

        /// <summary>
        /// Returns false after showing the retirement screen when the retirement manager reports
        /// HasRetired; otherwise returns true.
        /// </summary>
        public bool VerifyNotRetired()
        {
            if (_retirementManager.HasRetired)
            {
                _splashScreenNavigator.ShowRetirement();
                return false;
            }
            return true;
        }

        public void CheckEULA()
        {
            if (!_userSettings.HasAcceptedEula)
            {
                _splashScreenNavigator.ShowEula();
            }
        }

        /// <summary>
        /// Both readers are passed as factories; the checksum reader is only created after the
        /// backup has parsed without error.
        /// </summary>
        public async Task Import(Func<StreamReader> backupStreamGenerator, Func<StreamReader> checksumStreamGenerator)
        {
            if (await RequestPermissionToImport())
            {
                try
                {
                    // HasAddedAnEntry is set inside this read, before the checksum is verified,
                    // whenever the file holds any logbook entries.
                    ReadBackupFile(backupStreamGenerator);
                }
                catch (IllegalVersionException e)
                {
                    // The three version and product exceptions show their own message text. Any
                    // other parse failure is logged and reported with the checksum failure text.
                    _dialogBuilder.ShowAlert(AppResources.ImportNotImported, e.Message, AppResources.OkButton, () => GoHome());
                    return;
                }
                catch (IllegalProductNameException e)
                {
                    _dialogBuilder.ShowAlert(AppResources.ImportNotImported, e.Message, AppResources.OkButton, () => GoHome());
                    return;
                }
                catch (IllegalProductVersionException e)
                {
                    _dialogBuilder.ShowAlert(AppResources.ImportNotImported, e.Message, AppResources.OkButton, () => GoHome());
                    return;
                }
                catch (Exception e)
                {
                    Logger.Log<ImportViewModel>("Failed to read backup File", e);
                    _dialogBuilder.ShowAlert(AppResources.ImportFailure, ErrorResources.ErrorImporterChecksumFailed,
                                             AppResources.OkButton, () => GoHome());
                    return;
                }

                try
                {
                    var checksumStream = checksumStreamGenerator();
                    // Storing happens only when parsing produced data and the parser accepts the
                    // checksum for it. Otherwise the checksum failure alert is shown and nothing
                    // is imported.
                    if (_backupData != null && VerifyChecksum(checksumStream))
                    {
                        StoreBackupData();
                        if (_backupData.RecommendationActions.Any())
                        {
                            // When the backup carries recommendation actions, a bolus advice
                            // notice is shown first. Its OK opens the success alert, whose OK goes
                            // home.
                            _dialogBuilder.ShowAlert(string.Empty, AppResources.BolusAdviceImport, AppResources.OkButton, () => _dialogBuilder.ShowAlert(string.Empty, AppResources.ImportSuccess,
                                                 AppResources.OkButton, GoHome));
                        }
                        else
                        {
                            _dialogBuilder.ShowAlert(string.Empty, AppResources.ImportSuccess,
                                                 AppResources.OkButton, GoHome);
                        }
                    }
                    else
                    {
                        _dialogBuilder.ShowAlert(AppResources.ImportNotImported, ErrorResources.ErrorImporterChecksumFailed,
                                     AppResources.OkButton, () => GoHome());
                    }
                }
                catch (Exception e)
                {
                    // An exception from creating the checksum reader, verifying the checksum or
                    // storing the data lands here and is reported with the same checksum failure
                    // text.
                    Logger.Log<ImportViewModel>("Failed to store backup data", e);
                    _dialogBuilder.ShowAlert(AppResources.ImportNotImported, ErrorResources.ErrorImporterChecksumFailed,
                                             AppResources.OkButton, () => GoHome());
                }
            }
            else
            {
                GoHome();
            }
        }

        private async Task<bool> RequestPermissionToImport()
        {
            var result = await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.SettingsDataSharing, AppResources.ImportConfirmQuestion, AppResources.OkButton, AppResources.CancelButton);
            // Any result other than Ok, including cancel, counts as a refusal.
            return (result == ConfirmCancelDialogResult.Ok);
        }

        private void ReadBackupFile(Func<StreamReader> backupStreamGenerator)
        {
            _backupData = _backupParser.ReadStream(backupStreamGenerator);
            if (_backupData.LogbookEntries.Count > 0)
            {
                _userSettings.HasAddedAnEntry = true;
            }
            Logger.Log(string.Format("Import read in {0} entries", _backupData.LogbookEntries.Count));
        }

        private bool VerifyChecksum(StreamReader backupStream)
        {
            return _backupParser.VerifyChecksum(backupStream, _backupData);
        }

        private void StoreBackupData()
        {
            _backupImporter.Import(_backupData);
        }

        private void GoHome()
        {
            // Used as the final step of every import outcome.
            _eulaNavigator.GoHomeAfterImport();
        }
    }
}
