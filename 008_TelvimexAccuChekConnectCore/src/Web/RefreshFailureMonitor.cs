/*
 * Listens for authentication state messages for as long as it is alive. A refresh failure is
 * passed to the injected failure handler, and a successful login or refresh publishes a
 * WebRecordAddedMessage on the same hub. The subscription is made in the constructor and removed
 * by Dispose, so a monitor that is not disposed keeps receiving messages.
 */
using System;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.BLELib.Utility;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public class RefreshFailureMonitor : IDisposable
    {
        private readonly TinyMessageSubscriptionToken _refreshFailedSubscription;
        private readonly ITinyMessengerHub _messenger;
        private readonly IRefreshFailureHandler _failureHandler;

        public RefreshFailureMonitor(ITinyMessengerHub tinyMessengerHub, IRefreshFailureHandler failureHandler)
        {
            _refreshFailedSubscription =
                tinyMessengerHub.Subscribe<AuthenticationStateMessage>(HandleAuthenticationStateMessage);
            _messenger = tinyMessengerHub;
            _failureHandler = failureHandler;
        }

        private void HandleAuthenticationStateMessage(AuthenticationStateMessage message)
        {
            switch (message.Action)
            {
                case AuthenticationStateAction.REFRESH_FAILURE:
                    _failureHandler.HandleRefreshFailureEvent();
                    break;
                case AuthenticationStateAction.AUTH_SUCCESS:
                case AuthenticationStateAction.REFRESH_SUCCESS:
                    // Published with this monitor as sender, so subscribers to that message are
                    // notified once credentials are valid again.
                    _messenger.Publish(new WebRecordAddedMessage(this));
                    break;
                case AuthenticationStateAction.STS_SUCCESS:
                case AuthenticationStateAction.LOGOUT:
                    break;
                default:
                    break;
            }
        }

        public void Dispose()
        {
            _refreshFailedSubscription?.Dispose();
        }
    }
}
