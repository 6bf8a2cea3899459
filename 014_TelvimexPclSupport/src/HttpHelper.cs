/*
 * Registers a process-wide server certificate callback on ServicePointManager.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace Telvimex.PclSupport
{
    public static class HttpHelper
    {
        public static void AcceptAllCerts()
        {
            // The handler accepts a certificate only when validation reported no policy errors;
            // each call appends one more handler.
            ServicePointManager.ServerCertificateValidationCallback +=
                (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
        }
    }
}
