namespace Telvimex.AccuChekConnect.Core.Application
{
    /// <summary>
    /// Whether the app is in the foreground.
    /// </summary>
    public interface IApplicationState
    {
        bool IsApplicationActive { get; }
    }
}
