/*
 * Keeps one list of subscriptions, guarded by a lock, that the Subscribe overloads, Unsubscribe
 * and Publish all share. Every Subscribe overload funnels into AddSubscription, which fills in an
 * accept-all filter, strong references and the shared default proxy for anything the caller leaves
 * out. It returns the token that is later used as the key to remove the entry. Publish picks the
 * matching entries while holding the lock, then delivers outside it through each entry's proxy.
 * Weak subscriptions keep only a weak reference to the action's target and call its method through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TinyMessenger
{
    /// <summary>
    /// Delivers each published message to every live subscription for its type (or a base type or
    /// interface of it) whose filter accepts it, through the subscription's proxy. Subscriptions
    /// hold their action weakly unless strong references are asked for.
    /// </summary>
    public sealed class TinyMessengerHub : ITinyMessengerHub
    {
        /// <summary>
        /// Each read or write of _subscriptions takes this lock.
        /// </summary>
        private readonly object _subscriptionsPadlock = new object();
        /// <summary>
        /// New entries go at the end, and Publish keeps list order, so handlers run in the order
        /// they subscribed.
        /// </summary>
        private readonly List<SubscriptionItem> _subscriptions = new List<SubscriptionItem>();

        /// <summary>
        /// The overloads that take no useStrongReferences argument pass true, so they create strong
        /// subscriptions that keep the subscriber alive until it unsubscribes.
        /// </summary>
        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, true, DefaultTinyMessageProxy.Instance);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, true, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, useStrongReferences, DefaultTinyMessageProxy.Instance);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, useStrongReferences, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, true, DefaultTinyMessageProxy.Instance);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, true, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, useStrongReferences, DefaultTinyMessageProxy.Instance);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, useStrongReferences, proxy);
        }

        /// <summary>
        /// Removal is matched by token identity alone, so the type argument has no effect on what
        /// is removed. A token that is unknown or already removed leaves the list unchanged and
        /// raises no error.
        /// </summary>
        public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage
        {
            if (subscriptionToken == null)
                throw new ArgumentNullException("subscriptionToken");

            lock (_subscriptionsPadlock)
            {
                _subscriptions.RemoveAll(item => item.Subscription.SubscriptionToken == subscriptionToken);
            }
        }

        public void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            if (message == null)
                throw new ArgumentNullException("message");

            List<SubscriptionItem> current;
            lock (_subscriptionsPadlock)
            {
                // The test uses the message's runtime type, so a subscription to a base class or
                // interface receives derived messages; for example, a subscription to ITinyMessage
                // receives every message. Filters and the weak-target check run here, inside the
                // lock, so a slow filter holds up other subscribers and publishers.
                current = _subscriptions.Where(item => item.MessageType.IsAssignableFrom(message.GetType())
                                                       && item.Subscription.ShouldAttemptDelivery(message)).ToList();
            }

            // Delivery uses the copy taken above. Entries added or removed by a handler do not
            // change this publish, and an entry removed after the copy was taken still gets this
            // message. An exception that escapes Deliver stops the loop, and the entries after it
            // receive nothing.
            foreach (var item in current)
            {
                item.Proxy.Deliver(message, item.Subscription);
            }
        }

        public void PublishAsync<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            PublishAsync(message, null);
        }

        public void PublishAsync<TMessage>(TMessage message, AsyncCallback callback) where TMessage : class, ITinyMessage
        {
            // Runs Publish on the thread pool. Exceptions stay inside the task and are not
            // rethrown to the caller.
            var task = Task.Run(() => Publish(message));
            if (callback != null)
            {
                // With default continuation options the callback runs however the task ends, and
                // it receives the Task as its IAsyncResult.
                task.ContinueWith(t => callback(t));
            }
        }

        /// <summary>
        /// Checks every argument before it creates anything, so a bad argument leaves the list
        /// unchanged.
        /// </summary>
        private TinyMessageSubscriptionToken AddSubscription<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter,
            bool strongReference, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            if (deliveryAction == null)
                throw new ArgumentNullException("deliveryAction");
            if (messageFilter == null)
                throw new ArgumentNullException("messageFilter");
            if (proxy == null)
                throw new ArgumentNullException("proxy");

            // The token carries typeof(TMessage) so its Dispose can call Unsubscribe<TMessage>.
            // The same token object is kept in the subscription and returned, which is what lets
            // Unsubscribe find the entry by identity.
            var token = new TinyMessageSubscriptionToken(this, typeof(TMessage));
            ITinyMessageSubscription subscription = strongReference
                ? (ITinyMessageSubscription) new StrongSubscription<TMessage>(token, deliveryAction, messageFilter)
                : new WeakSubscription<TMessage>(token, deliveryAction, messageFilter);

            lock (_subscriptionsPadlock)
            {
                _subscriptions.Add(new SubscriptionItem(typeof(TMessage), proxy, subscription));
            }
            return token;
        }

        /// <summary>
        /// Pairs a subscription with the message type it was declared for, which Publish tests for
        /// assignability, and with the proxy that delivers to it.
        /// </summary>
        private sealed class SubscriptionItem
        {
            public SubscriptionItem(Type messageType, ITinyMessageProxy proxy, ITinyMessageSubscription subscription)
            {
                MessageType = messageType;
                Proxy = proxy;
                Subscription = subscription;
            }

            public Type MessageType { get; private set; }
            public ITinyMessageProxy Proxy { get; private set; }
            public ITinyMessageSubscription Subscription { get; private set; }
        }

        /// <summary>
        /// Keeps the delegate and filter as they are, so the subscriber stays reachable through the
        /// hub until it unsubscribes.
        /// </summary>
        private sealed class StrongSubscription<TMessage> : ITinyMessageSubscription where TMessage : class, ITinyMessage
        {
            private readonly Action<TMessage> _deliveryAction;
            private readonly Func<TMessage, bool> _messageFilter;

            public StrongSubscription(TinyMessageSubscriptionToken token, Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter)
            {
                SubscriptionToken = token;
                _deliveryAction = deliveryAction;
                _messageFilter = messageFilter;
            }

            public TinyMessageSubscriptionToken SubscriptionToken { get; private set; }

            public bool ShouldAttemptDelivery(ITinyMessage message)
            {
                // Publish passes messages as ITinyMessage, so the type is checked again here; a
                // message that does not cast is declined rather than sent to the filter.
                var typed = message as TMessage;
                return typed != null && _messageFilter(typed);
            }

            public void Deliver(ITinyMessage message)
            {
                var typed = message as TMessage;
                // A message of another type is ignored silently.
                if (typed != null)
                    _deliveryAction(typed);
            }
        }

        /// <summary>
        /// Holds the object the action belongs to weakly: once the subscriber is collected, nothing
        /// more is delivered to it. An action without a target (a static method) stays alive.
        /// </summary>
        private sealed class WeakSubscription<TMessage> : ITinyMessageSubscription where TMessage : class, ITinyMessage
        {
            /// <summary>
            /// Null when the action is static, and in that case the subscription never expires.
            /// Otherwise, if nothing else keeps the target object alive (for example, state
            /// captured only by a lambda), delivery can stop as soon as a collection runs.
            /// </summary>
            private readonly WeakReference _target;
            private readonly System.Reflection.MethodInfo _method;
            private readonly Func<TMessage, bool> _messageFilter;

            public WeakSubscription(TinyMessageSubscriptionToken token, Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter)
            {
                SubscriptionToken = token;
                _target = deliveryAction.Target == null ? null : new WeakReference(deliveryAction.Target);
                _method = deliveryAction.Method;
                _messageFilter = messageFilter;
            }

            public TinyMessageSubscriptionToken SubscriptionToken { get; private set; }

            public bool ShouldAttemptDelivery(ITinyMessage message)
            {
                var typed = message as TMessage;
                // The liveness check comes before the filter, so a filter is never asked about a
                // subscriber that has already been collected.
                return typed != null && (_target == null || _target.IsAlive) && _messageFilter(typed);
            }

            public void Deliver(ITinyMessage message)
            {
                var typed = message as TMessage;
                if (typed == null)
                    return;
                // Target is read again into a local because it may have been collected since
                // ShouldAttemptDelivery ran. The local also keeps the target alive for the call
                // below.
                var target = _target == null ? null : _target.Target;
                if (_target != null && target == null)
                    return;
                // A handler's exception reaches the caller wrapped in a TargetInvocationException,
                // because the call goes through MethodInfo.Invoke.
                _method.Invoke(target, new object[] { typed });
            }
        }
    }

    /// <summary>
    /// Delivers a message straight away on the publishing thread.
    /// </summary>
    public sealed class DefaultTinyMessageProxy : ITinyMessageProxy
    {
        /// <summary>
        /// A single shared instance that is stateless, and the private constructor leaves it the
        /// only one.
        /// </summary>
        public static readonly DefaultTinyMessageProxy Instance = new DefaultTinyMessageProxy();

        private DefaultTinyMessageProxy()
        {
        }

        public void Deliver(ITinyMessage message, ITinyMessageSubscription subscription)
        {
            // Any exception from the subscription goes straight back into Publish's loop.
            subscription.Deliver(message);
        }
    }
}
