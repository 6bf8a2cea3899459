namespace Telvimex.AccuChekConnect.BolusCalculator
{
    /// <summary>
    /// The first of the two platform engines; a distinct type so the container can hand each
    /// advisor its own engine.
    /// </summary>
    public interface IPlatformBolusCalculator1 : IPlatformBolusCalculator
    {
    }

    /// <summary>
    /// The second platform engine, run beside the first and compared with it.
    /// </summary>
    public interface IPlatformBolusCalculator2 : IPlatformBolusCalculator
    {
    }
}
