/*
 * Exposes extra DelegatingHandler instances that can be chained into an HTTP message pipeline.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace Telvimex.AccuChekConnect.Core.Web.Client
{
    public interface IWebClientExtensions
    {
        IEnumerable<DelegatingHandler> MessageHandlers { get; }
    }
}
