namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// Which test events get a reminder: none, only the post-event reading, or all readings.
    /// </summary>
    public enum StructuredTestReminderType
    {
        None,
        Post,
        All
    }
}
