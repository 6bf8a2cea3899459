/*
 * Holds the upload agent currently in use and swaps it whenever an UpdateAuthBackendMessage
 * arrives. Both real agents are resolved from the container once and then reused; a choice of no
 * backend installs a new NullWebUploadAgent instead. Dispose ends the subscription, after which
 * backend changes are no longer seen.
 */
using System;
using Autofac;
using Telvimex.AccuChekConnect.Core.Persistence;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public class WebUploadAgentManager : IDisposable
    {
        private IWebUploadAgent _currentAgent;
        private readonly IWebUploadAgent _brideZaAgent;
        private readonly IWebUploadAgent _smartPixWebUploadAgent;

        private readonly WebAuthBackendManager _webAuthBackendManager;
        private readonly TinyMessageSubscriptionToken _webRecordAddedSubscription;
#pragma warning disable 1591 // No doc for the property.
        public IWebUploadAgent CurrentUploadAgent => _currentAgent;
#pragma warning restore 1591 // No doc for the property.

        public WebUploadAgentManager(ILifetimeScope container, WebAuthBackendManager webAuthBackendManager,
            ITinyMessengerHub messenger)
        {
            _brideZaAgent = container.Resolve<BrideZaWebUploadAgent>();
            _smartPixWebUploadAgent = container.Resolve<SmartPixWebUploadAgent>();

            _webAuthBackendManager = webAuthBackendManager;
            // Subscribing before asking for the current backend lets the message published on the
            // next line reach UpdateWebUploadAgent, which sets the initial agent.
            _webRecordAddedSubscription = messenger.Subscribe<UpdateAuthBackendMessage>(UpdateWebUploadAgent);
            _webAuthBackendManager.UpdateWebUploadAgent(_webAuthBackendManager.GetCurrentUploadAgent());
        }

        public void UpdateWebUploadAgent(UpdateAuthBackendMessage message)
        {
            var action = message.NewBackend;

            switch (action)
            {
                case WebAuthBackend.NoWebUploadAgent:
                    // A new instance is created each time this message arrives.
                    _currentAgent = new NullWebUploadAgent();
                    break;
                case WebAuthBackend.BrideZaWebUploadAgent:
                    _currentAgent = _brideZaAgent;
                    break;
                case WebAuthBackend.SmartPixOnlineWebUploadAgent:
                    _currentAgent = _smartPixWebUploadAgent;
                    break;
                // An unknown backend value leaves the current agent unchanged.
                default:
                    break;
            }
        }

        public void Dispose()
        {
            _webRecordAddedSubscription.Dispose();
        }

        /// <summary>
        /// Agent used when there is no association: nothing is sent, QueueIsEmpty reports false,
        /// and every other call returns false.
        /// </summary>
        private class NullWebUploadAgent : IWebUploadAgent
        {
            /// <summary>
            /// Stored but never invoked by this agent.
            /// </summary>
            public Action<bool> DoneCallback { get; set; }

            public void ManageWebRecordQueue()
            {
            }

            public bool QueueIsEmpty()
            {
                return false;
            }

            public bool SendAllDataToWeb(Action<bool> doneCallbackAction)
            {
                return false;
            }

            public bool TryRefreshCredentials()
            {
                return false;
            }
        }
    }
}
