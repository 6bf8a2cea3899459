namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The outcome of sending one queued <see cref="WebRecord"/>, as the previous app logged it;
    /// the upgrade marks each logged uuid as sent.
    /// </summary>
    public class WebRecordSendLog
    {
        public string Uuid { get; set; }

        public WebRecord.EntryType Type { get; set; }

        public bool Success { get; set; }
    }
}
