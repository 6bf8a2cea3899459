namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The event a testing-in-pairs test is about.
    /// </summary>
    public enum StructuredTestEventType
    {
        NONE,
        MEAL,
        NOT_MEAL,
        EXERCISE,
        INSULIN,
        HIGH_BG,
        LOW_BG
    }
}
