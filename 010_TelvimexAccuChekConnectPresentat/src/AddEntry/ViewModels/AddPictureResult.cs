/*
 * Outcome codes for adding a picture: Success, Error and Retry.
 */
namespace Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels
{
    public enum AddPictureResult
    {
        Success,
        Error,
        Retry
    }
}
