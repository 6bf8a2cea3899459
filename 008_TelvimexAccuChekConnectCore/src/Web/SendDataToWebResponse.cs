/*
 * A plain data carrier pairing a type name and a broadcast payload string with one of four web
 * response outcomes.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public class SendDataToWebResponse
    {
        public enum WebResponse
        {
            Success,
            Failure,
            TryAgain,
            AuthExpired
        }

        public string TypeName { get; set; }

        public string BroadcastData { get; set; }

        public WebResponse Response { get; set; }
    }
}
