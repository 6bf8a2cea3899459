/*
 * Supplies no extra HTTP message handlers, because yield break ends the sequence at once.
 */
using System.Collections.Generic;
using System.Net.Http;
using Telvimex.AccuChekConnect.Core.Web.Logging;

namespace Telvimex.AccuChekConnect.Core.Web.Client
{
    public class WebClientExtensions : IWebClientExtensions
    {
        public IEnumerable<DelegatingHandler> MessageHandlers
        {
            get { yield break; }
        }
    }
}
