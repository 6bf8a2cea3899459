/*
 * An exception that carries a separate analytics string alongside the ordinary message; both are
 * set once at construction.
 */
namespace Telvimex.AccuChekConnect.Core.Upgrade
{
    using System;

    public class InfoForAnalyticException : Exception
    {
        public InfoForAnalyticException(string analyticInfo, string message) : base(message)
        {
            this.AnalyticInfo = analyticInfo;
        }

        public string AnalyticInfo { get; private set; }
    }
}
