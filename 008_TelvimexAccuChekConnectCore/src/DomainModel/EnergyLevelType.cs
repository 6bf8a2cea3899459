namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The energy level the user felt, from one to five; None (also named NotSet) when not given.
    /// </summary>
    public enum EnergyLevelType
    {
        None,
        NotSet = None,
        One,
        Two,
        Three,
        Four,
        Five,
        undefined = None,
    }
}
