/*
 * Exports the app's backup through the view model into a file in the app's external files
 * directory, then offers that file to any app that handles a send action. The title, texts and
 * menu all come from the view model, which is created on first use and cached. The export runs
 * synchronously in the click handler.
 */
using System.ComponentModel;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// Writes a backup of the app's data to a file and opens the e-mail app with the file attached.
    /// </summary>
    [Activity]
    public class BackupExportActivity : ActivityBase
    {
        [InjectView(Resource.Id.backupExport_instructions)]
        readonly TextView _instructionsText;

        [InjectView(Resource.Id.backupExport_button)]
        readonly Button _backupButton;

        BackupExportViewModel _viewModel;

        public BackupExportViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<BackupExportViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => ViewModel.TitleText;

        protected override MenuViewModel GetMenuItems() => ViewModel.MenuViewModel;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_backup_export);

            _instructionsText.Text = ViewModel.InstructionsText;
            _backupButton.Text = ViewModel.BackupButtonText;
            _backupButton.Click += (_, __) => ExportAndSend();
        }

        void ExportAndSend()
        {
            // The file name comes from the view model; opening a StreamWriter on an existing path
            // overwrites the earlier backup.
            var backupFile = new Java.IO.File(GetExternalFilesDir(null), ViewModel.BackupFilename);
            // The writer is disposed before the length check, so everything buffered is flushed to
            // disk first; checking inside the using block could see an empty or partial file.
            using (var writer = new StreamWriter(backupFile.AbsolutePath))
            {
                ViewModel.Export(writer);
            }

            // A failed export shows its error through the view model and leaves nothing to send.
            if (backupFile.Length() == 0)
            {
                return;
            }

            var email = new Intent(Intent.ActionSend);
            // The receiving app is offered the file as text/xml, with the view model's subject and
            // the file as the attached stream.
            email.SetType("text/xml");
            email.PutExtra(Intent.ExtraSubject, ViewModel.BackupEmailSubject);
            email.PutExtra(Intent.ExtraStream, global::Android.Net.Uri.FromFile(backupFile));
            StartActivity(email);
        }
    }
}
