namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    /// <summary>
    /// Error ids given to TelvimexWebException by the web server calls.
    /// </summary>
    public static class TelvimexWebError
    {
        /// <summary>
        /// A request is missing what it needs (credentials, device, data or patient); the id that
        /// SendPictureTask gives for the same null-parameter case.
        /// </summary>
        public const int InvalidRequestInformation = 3;
    }
}
