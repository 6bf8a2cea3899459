using System;

namespace Telvimex.AccuChekConnect.Core.Presentation
{
    /// <summary>
    /// Manages displaying and hiding progress dialogs.
    /// </summary>
    public class ProgressDialogManager
    {
        private readonly IProgressDialogBuilder _progressDialogBuilder;
        private IDisposable _currentDialog;
        private readonly object _progressDialogLock = new object();
            
        /// <summary>
        /// Constructs a new manager that will manage displaying progress dialogs.
        /// </summary>
        /// <param name="progressDialogBuilder">The builder used to display progress dialogs.</param>
        public ProgressDialogManager(IProgressDialogBuilder progressDialogBuilder)
        {
            _progressDialogBuilder = progressDialogBuilder;
        }

        /// <summary>
        /// Displays a new progress dialog, dismissing the previously displayed one.
        /// Disposing the returned object dismisses the new dialog.
        /// </summary>
        public IDisposable DisplayProgressDialog(string title, string message)
        {
            IDisposable newDialog;
            lock (_progressDialogLock)
            {
                //Make sure the previously displayed progress dialog is always dismissed.
                DismissDialog(_currentDialog);
                newDialog = _progressDialogBuilder.Show(title, message);
                _currentDialog = newDialog;
                // The disposable dismisses only its own dialog, so disposing it after a newer
                // dialog has replaced it does nothing.
                return Disposable.Create(() => DismissDialog(newDialog));
            }
        }

        private void DismissDialog(IDisposable dialog)
        {
            lock (_progressDialogLock)
            {
                // A dialog that has already been replaced or dismissed is skipped, so it is never
                // disposed twice.
                if (dialog == null || _currentDialog != dialog) return;
                dialog.Dispose();
                _currentDialog = null;
            }
        }
    }
}
