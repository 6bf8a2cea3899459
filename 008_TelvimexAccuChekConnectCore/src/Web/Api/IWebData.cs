namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    /// <summary>
    /// Marks the data that can be queued for and sent to the web server: logbook entries,
    /// structured tests and sync queue records.
    /// </summary>
    public interface IWebData
    {
    }
}
