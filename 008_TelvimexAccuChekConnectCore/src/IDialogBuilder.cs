using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Core
{
    /// <summary>
    /// Shows dialogs, toasts and busy indicators on the platform's UI.
    /// </summary>
    public interface IDialogBuilder
    {
        void ShowAlert(string title, string message, string buttonText);
        void ShowAlert(string title, string message, string buttonText, Action onButton);

        /// <summary>
        /// Which button the user chose.
        /// </summary>
        Task<ConfirmCancelDialogResult> ShowConfirmOrCancelDialog(string title, string message, string confirmText, string cancelText);

        void ShowOptionsAlert(string title, string message, string firstOptionText, Action onFirstOption,
            string secondOptionText, Action onSecondOption);

        void ShowErrors(IEnumerable<string> errors);
        void ShowToast(string message);

        /// <summary>
        /// Shows a busy indicator until the returned object is disposed.
        /// </summary>
        IDisposable ShowBusyDialog(string title, string message);

        void ShowStartupIntegrityError(Action onUpdate, Action onExit);
        void ShowAdvisorHypoWarningLimit(string carbText);

        /// <summary>
        /// Asks for a combined exercise and health-event effect; the callback gets the amount typed
        /// and whether it is an increase.
        /// </summary>
        void ShowBolusAdviceCombinedEffectInput(IEnumerable<string> effectTexts, Action<string, bool> onEntered);
    }
}
