/*
 * Exposes the web client's addresses and limits. The URLs and the certificate flag are read from
 * user settings on every get, so a changed setting takes effect on the next read, and a malformed
 * URL throws only at that point.
 */
using System;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Core.Web.Client
{
    public class WebClientConfiguration : IWebClientConfiguration
    {
        private readonly IUserSettings _userSettings;

        public Uri BaseAddress
        {
            get { return new Uri(_userSettings.WebUrl); }
        }

        public Uri BaseBrowserAddress
        {
            get { return new Uri(_userSettings.WebBrowserUrl); }
        }

        public Uri BaseApiAddress
        {
            get { return new Uri(BaseAddress, "/devicedataservice/v1/"); }
        }

        public bool ValidateServerCertificate
        {
            get { return _userSettings.ValidateSSL; }
        }

        public TimeSpan RequestTimeout
        {
            get { return TimeSpan.FromSeconds(30); }
        }

        public int MaxNumberOfRetries
        {
            get { return 5; }
        }

        public WebClientConfiguration(IUserSettings userSettings)
        {
            _userSettings = userSettings;
        }
    }
}
