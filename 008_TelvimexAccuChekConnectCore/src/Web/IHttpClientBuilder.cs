/*
 * Builds an IHttpClient from a handler, content types and a Func that supplies the base address
 * instead of a fixed Uri.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IHttpClientBuilder
    {
        IHttpClient Build(HttpMessageHandler handler, Func<Uri> baseAddressGetter, IEnumerable<string> contentTypes);
    }
}
