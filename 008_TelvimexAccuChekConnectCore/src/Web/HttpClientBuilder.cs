/*
 * Creates IHttpClient instances as new HttpClientProxy objects. Each proxy gets the injected web
 * client configuration plus the caller's handler pipeline, base address delegate and accepted
 * content types.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Telvimex.AccuChekConnect.Core.Web.Client;
using Telvimex.Logging;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public sealed class HttpClientBuilder : IHttpClientBuilder
    {
        private readonly IWebClientConfiguration _clientConfiguration;

        public HttpClientBuilder(IWebClientConfiguration clientConfiguration)
        {
            _clientConfiguration = clientConfiguration;
        }

        public IHttpClient Build(HttpMessageHandler handler, Func<Uri> baseAddressGetter, IEnumerable<string> contentTypes)
        {
            return new HttpClientProxy(_clientConfiguration, handler, baseAddressGetter, contentTypes);
        }
    }
}
