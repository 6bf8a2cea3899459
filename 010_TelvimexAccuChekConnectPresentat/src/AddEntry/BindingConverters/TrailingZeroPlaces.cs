/*
 * Two-value choice of trailing zero places for binding converters: None or Tenths.
 */
namespace Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters
{
    public enum TrailingZeroPlaces
    {
        None,
        Tenths
    }
}
