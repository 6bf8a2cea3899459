/*
 * Graph indicator kinds: Dot is zero, and Hi and Lo follow it.
 */
namespace Telvimex.AccuChekConnect.Presentation.Graphing
{
    public enum IndicatorType
    {
        Dot = 0,
        Hi,
        Lo
    }
}
