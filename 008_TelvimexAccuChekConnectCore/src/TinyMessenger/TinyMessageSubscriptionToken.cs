/*
 * Holds the hub weakly and the message type it was created for, so that Dispose can find the hub's
 * generic Unsubscribe by reflection, close it over that type and call it with this token; once the
 * hub has been collected, Dispose does nothing.
 */
using System;

namespace TinyMessenger
{
    /// <summary>
    /// Identifies one subscription on a hub. Disposing the token unsubscribes it.
    /// </summary>
    public sealed class TinyMessageSubscriptionToken : IDisposable
    {
        private readonly WeakReference _hub;
        private readonly Type _messageType;

        public TinyMessageSubscriptionToken(ITinyMessengerHub hub, Type messageType)
        {
            if (hub == null)
                throw new ArgumentNullException("hub");
            // A null messageType also fails this test, because Type.IsAssignableFrom(null) is
            // false, so it throws ArgumentOutOfRangeException rather than ArgumentNullException.
            if (!typeof(ITinyMessage).IsAssignableFrom(messageType))
                throw new ArgumentOutOfRangeException("messageType");

            _hub = new WeakReference(hub);
            _messageType = messageType;
        }

        public void Dispose()
        {
            var hub = _hub.Target as ITinyMessengerHub;
            // Disposing more than once is harmless: the hub removes nothing for a token it no
            // longer holds.
            if (hub == null)
                return;

            var unsubscribe = typeof(ITinyMessengerHub).GetMethod("Unsubscribe", new[] { typeof(TinyMessageSubscriptionToken) });
            unsubscribe.MakeGenericMethod(_messageType).Invoke(hub, new object[] { this });
        }
    }
}
