namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Error response
    /// </summary>
    public class ErrorResponse : IData
    {
        /// <summary>
        /// Raw error code from the meter, with no mapping applied here.
        /// </summary>
        public int ErrorCode { get; set; }
    }
}
