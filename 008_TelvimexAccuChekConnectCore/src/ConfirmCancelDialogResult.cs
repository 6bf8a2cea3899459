namespace Telvimex.AccuChekConnect.Core
{
    /// <summary>
    /// The button the user chose in a confirm-or-cancel dialog. Confirm and Ok are other names for
    /// Confirmed that callers use.
    /// </summary>
    public enum ConfirmCancelDialogResult
    {
        Cancel,
        Confirmed,
        Confirm = Confirmed,
        Ok = Confirmed
    }
}
