namespace Telvimex.AccuChekConnect.Core
{
    /// <summary>
    /// Defaults that depend on the country the app runs in.
    /// </summary>
    public interface IApplicationConfiguration
    {
        UnitConfiguration DefaultUnits { get; }
        bool DefaultAnalyticsStatus { get; }
        bool GetAnalyticsDefaultStatus();
    }
}
