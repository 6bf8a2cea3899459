/*
 * Adapts .NET delegates to three Android dialog listener interfaces: click, cancel and show. Each
 * class keeps one delegate, set only through its static New factory, and forwards every callback
 * to it. Deriving from Java.Lang.Object is what lets Android hold each listener as a Java object.
 */
using System;
using Android.Content;

namespace Telvimex.AccuChekConnect.Android.JavaHelpers.Listeners
{
    /// <summary>
    /// <code>DialogInterface.OnClickListener</code> that calls the given action with the dialog
    /// and the index of the button or item clicked.
    /// </summary>
    public class DialogClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
    {
        /// <summary>
        /// Invoked without a null check, so the action given to New must not be null.
        /// </summary>
        private readonly Action<IDialogInterface, int> _onClick;

        public static DialogClickListener New(Action<IDialogInterface, int> onClick)
        {
            return new DialogClickListener(onClick);
        }

        /// <summary>
        /// For handlers that need neither the dialog nor the index; both are dropped.
        /// </summary>
        public static DialogClickListener New(Action onClick)
        {
            return new DialogClickListener((dialog, which) => onClick());
        }

        private DialogClickListener(Action<IDialogInterface, int> onClick)
        {
            _onClick = onClick;
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            _onClick(dialog, which);
        }
    }

    /// <summary>
    /// <code>DialogInterface.OnCancelListener</code> that calls the given action.
    /// </summary>
    public class DialogCancelListener : Java.Lang.Object, IDialogInterfaceOnCancelListener
    {
        private readonly Action _onCancel;

        public static DialogCancelListener New(Action onCancel)
        {
            return new DialogCancelListener(onCancel);
        }

        private DialogCancelListener(Action onCancel)
        {
            _onCancel = onCancel;
        }

        public void OnCancel(IDialogInterface dialog)
        {
            // The dialog argument is not passed on to the action.
            _onCancel();
        }
    }

    /// <summary>
    /// <code>DialogInterface.OnShowListener</code> that calls the given action with the dialog shown.
    /// </summary>
    public class DialogShowListener : Java.Lang.Object, IDialogInterfaceOnShowListener
    {
        private readonly Action<IDialogInterface> _onShow;

        public static DialogShowListener New(Action<IDialogInterface> onShow)
        {
            return new DialogShowListener(onShow);
        }

        private DialogShowListener(Action<IDialogInterface> onShow)
        {
            _onShow = onShow;
        }

        public void OnShow(IDialogInterface dialog)
        {
            // Receives the dialog, so the action can reach its buttons or views once they exist.
            _onShow(dialog);
        }
    }
}
