namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The structured test an entry or test belongs to: none, the three-day profile, or testing in
    /// pairs.
    /// </summary>
    public enum StructuredTestType
    {
        None,
        ThreeDay,
        Pair,
        Unconfirmed,
        TipTest = Pair,
        TestingInPairs = Pair,
    }
}
