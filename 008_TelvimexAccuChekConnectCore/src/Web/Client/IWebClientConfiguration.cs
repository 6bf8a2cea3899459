/*
 * Supplies web client settings: three base URIs, a server-certificate validation flag, a request
 * timeout and a retry limit.
 */
using System;

namespace Telvimex.AccuChekConnect.Core.Web.Client
{
    public interface IWebClientConfiguration
    {
        Uri BaseAddress { get; }
        Uri BaseBrowserAddress { get; }
        Uri BaseApiAddress { get; }

        bool ValidateServerCertificate { get; }

        TimeSpan RequestTimeout { get; }

        int MaxNumberOfRetries { get; }
    }
}
