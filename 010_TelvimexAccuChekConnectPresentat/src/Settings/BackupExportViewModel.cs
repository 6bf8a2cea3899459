/*
 * Backs the backup export screen with localized labels and a menu. Its Export method pulls all
 * backup data through the exporter, writes it to a writer supplied by the caller, and records an
 * analytics event. Failures during either the export or the write are logged and shown to the user
 * as one error dialog instead of propagating.
 */
using System;
using System.IO;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence.Backup;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class BackupExportViewModel : ViewModelBase
    {
        private readonly BackupFileWriter _fileWriter;
        private readonly BackupDataExporter _exporter;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IEventTracker _eventTracker;

        public BackupExportViewModel(BackupFileWriter fileWriter, BackupDataExporter exporter,
            IDialogBuilder dialogBuilder, IMenuViewModelFactory menuViewModelFactory, IEventTracker eventTracker)
        {
            _fileWriter = fileWriter;
            _exporter = exporter;
            _dialogBuilder = dialogBuilder;
            _eventTracker = eventTracker;
            MenuViewModel = menuViewModelFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);
        }

        public MenuViewModel MenuViewModel { get; private set; }

        public String TitleText
        {
            get { return AppResources.SettingsDataSharing; }
        }

        public String InstructionsText
        {
            get { return AppResources.SettingsDataSharingBackupDescription; }
        }

        public String BackupButtonText
        {
            get { return AppResources.SettingsDataSharingBackupButton; }
        }

        /// <summary>
        /// Exposed for the view; this class does not use the filename or the subject itself.
        /// </summary>
        public String BackupFilename
        {
            get { return AppResources.SettingsBackupRestoreFilename; }
        }

        public String BackupEmailSubject
        {
            get { return AppResources.SettingsDataSharingBackupSubject; }
        }

        /// <summary>
        /// The caller chooses where the backup goes by supplying textWriter.
        /// </summary>
        public void Export(TextWriter textWriter)
        {
            try
            {
                Logger.Log<BackupExportViewModel>("Loading Data from database");
                BackupData backupData = _exporter.Export();

                Logger.Log<BackupExportViewModel>("Writing File to disk");
                _fileWriter.WriteTo(backupData, textWriter);
                // Runs only after WriteTo returns, so a failed write is never counted as a created
                // backup.
                TrackBackupFileCreated();
            }
            catch (Exception e)
            {
                Logger.Log<BackupExportViewModel>("Failed to write backup file", e);
                // The same storage error text is shown whatever the exception was, including
                // failures while loading from the database.
                _dialogBuilder.ShowErrors(new[]
                {
                    ErrorResources.ErrorCannotWriteToSdCard
                });
            }
        }

        private void TrackBackupFileCreated()
        {
            _eventTracker.TrackEvent("settings", "backup", "new", 1);
        }

    }
}
