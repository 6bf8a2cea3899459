namespace Telvimex.AccuChekConnect.Core.DomainModel.Time
{
    /// <summary>
    /// Holds the time keeper's latest view of now, for readers that must not wait on the keeper.
    /// </summary>
    public interface INowTimeProvider
    {
        NowTime NowTime { get; set; }
    }
}
