using System;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    /// <summary>
    /// An IClock implementation that returns the current local time.
    /// </summary>
    public class Clock : IClock
    {
        /// <summary>
        /// This is local time with DateTimeKind.Local, not UTC.
        /// </summary>
        public DateTime Now => DateTime.Now;
    }
}
