namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Marker for every object a parser extracts from a meter's bytes and a response carries.
    /// </summary>
    public interface IData
    {
    }
}
