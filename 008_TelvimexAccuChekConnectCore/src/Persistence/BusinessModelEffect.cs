namespace Telvimex.AccuChekConnect.Core.Persistence
{
    /// <summary>
    /// The effect stored with a health state or exercise is a percentage; zero means no effect.
    /// </summary>
    public enum BusinessModelEffect
    {
        None = 0
    }
}
