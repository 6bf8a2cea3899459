using Telvimex.BLELib.Profile.Core.Services.RPCService.Request;

namespace Telvimex.BLELib.Profile.Core.Models.Settings
{
    /// <summary>
    /// Get time date format response data.
    /// </summary>
    public class GetTimeDateFormatResponseData : IData
    {
        /// <summary>
        /// Gets the format.
        /// </summary>
        /// <value>The format.</value>
        public TimeDateFormat Format
        {
            // Get-only auto-property, so the format can be set only in the constructor.
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetTimeDateFormatResponseData"/> class.
        /// </summary>
        /// <param name="format">Format.</param>
        public GetTimeDateFormatResponseData(TimeDateFormat format)
        {
            Format = format;
        }
    }
}
