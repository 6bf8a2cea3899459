// Stand-in for android.content.DialogInterface and its listeners (Xamarin's IDialogInterface…, Dialog…EventArgs):
// what a dialog hands to the code when a button or item is clicked, or it is shown, cancelled or dismissed.
using System;

namespace Android.Content
{
    public interface IDialogInterface
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnMultiChoiceClickListener
    {
        void OnClick(IDialogInterface dialog, int which, bool isChecked);
    }

    public interface IDialogInterfaceOnCancelListener
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnShowListener
    {
        void OnShow(IDialogInterface dialog);
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public class DialogMultiChoiceClickEventArgs : EventArgs
    {
        public DialogMultiChoiceClickEventArgs(int which, bool isChecked)
        {
            Which = which;
            IsChecked = isChecked;
        }

        public int Which { get; }

        public bool IsChecked { get; }
    }
}
