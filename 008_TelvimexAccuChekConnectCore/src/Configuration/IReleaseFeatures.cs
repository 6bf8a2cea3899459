namespace Telvimex.AccuChekConnect.Core.Configuration
{
    /// <summary>
    /// Features switched on for a release build.
    /// </summary>
    public interface IReleaseFeatures
    {
        IDevFeatures DevFeatures { get; }
    }

    /// <summary>
    /// Development aids: a simulated meter reading and its high flag; null when not set.
    /// </summary>
    public interface IDevFeatures
    {
        int? MockMeterBg { get; }
        bool? MockMeterBgHighFlag { get; }
    }
}
