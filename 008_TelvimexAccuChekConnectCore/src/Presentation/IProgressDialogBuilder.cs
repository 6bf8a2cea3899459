/*
 * Shows a titled progress dialog and returns a disposable handle for it.
 */
namespace Telvimex.AccuChekConnect.Core.Presentation
{
    using System;

    public interface IProgressDialogBuilder
    {
        IDisposable Show(string title, string message);
    }
}
