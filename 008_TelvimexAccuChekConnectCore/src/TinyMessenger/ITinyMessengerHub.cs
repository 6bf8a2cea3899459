namespace TinyMessenger
{
    using System;

    /// <summary>
    /// TinyMessenger Hub
    /// </summary>
    public interface ITinyMessengerHub
    {
        /// <summary>
        /// Subscribe to a message type
        /// </summary>
        /// <typeparam name="TMessage">Type of message</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered</param>
        /// <returns>TinyMessageSubscription used for unsubscribing</returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) 
            where TMessage : class, ITinyMessage;
 
        /// <summary>
        /// Subscribe to a message type
        /// </summary>
        /// <typeparam name="TMessage">Type of message</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered</param>
        /// <param name="proxy">Message proxy</param>
        /// <returns>TinyMessageSubscription used for unsubscribing</returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy)
            where TMessage : class, ITinyMessage;
 
        /// <summary>
        /// Subscribe to a message type
        /// </summary>
        /// <typeparam name="TMessage">Type of message</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered</param>
        /// <param name="useStrongReferences">Use strong references to the delivery action's target object, if exists</param>
        /// <returns>TinyMessageSubscription used for unsubscribing</returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences) 
            where TMessage : class, ITinyMessage;
 
        /// <summary>
        /// Subscribe to a message type
        /// </summary>
        /// <typeparam name="TMessage">Type of message</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered</param>
        /// <param name="useStrongReferences">Use strong references to the delivery action's target object, if exists</param>
        /// <param name="proxy">Message proxy</param>
        /// <returns>TinyMessageSubscription used for unsubscribing</returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(
            Action<TMessage> deliveryAction, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;
 
        /// <summary>
        /// Subscribe to a message type with a optional filter
        /// </summary>
        /// <typeparam name="TMessage">Type of message</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered</param>
        /// <param name="messageFilter">Filter function</param>
        /// <returns>TinyMessageSubscription used for unsubscribing</returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(
            Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter) where TMessage : class, ITinyMessage;
 
        /// <summary>
        /// Subscribe to a message type with a optional filter
        /// </summary>
        /// <typeparam name="TMessage">Type of message</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered</param>
        /// <param name="messageFilter">Filter function</param>
        /// <param name="proxy">Message proxy</param>
        /// <returns>TinyMessageSubscription used for unsubscribing</returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(
            Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;
 
        /// <summary>
        /// Subscribe to a message type with a optional filter
        /// </summary>
        /// <typeparam name="TMessage">Type of message</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered</param>
        /// <param name="messageFilter">Filter function</param>
        /// <param name="useStrongReferences">Use strong references to the delivery action's target object, if exists</param>
        /// <returns>TinyMessageSubscription used for unsubscribing</returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(
            Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences) where TMessage : class, ITinyMessage;
 
        /// <summary>
        /// Subscribe to a message type with a optional filter
        /// </summary>
        /// <typeparam name="TMessage">Type of message</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered</param>
        /// <param name="messageFilter">Filter function</param>
        /// <param name="useStrongReferences">Use strong references to the delivery action's target object, if exists</param>
        /// <param name="proxy">Message proxy</param>
        /// <returns>TinyMessageSubscription used for unsubscribing</returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(
            Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;
 
        /// <summary>
        /// Unsubscribe from a particular message type. 
        /// </summary>
        /// <typeparam name="TMessage">Type of message</typeparam>
        /// <param name="subscriptionToken">Subscription token received from Subscribe</param>
        void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage;
 
        /// <summary>
        /// Publish a message to any subscribed recipients synchronously
        /// </summary>
        /// <typeparam name="TMessage">Type of message</typeparam>
        /// <param name="message">Message to publish</param>
        void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage;
 
        /// <summary>
        /// Publish a message to any subscribed recipients asynchronously
        /// </summary>
        /// <typeparam name="TMessage">Type of message</typeparam>
        /// <param name="message">Message to publish</param>
        void PublishAsync<TMessage>(TMessage message) where TMessage : class, ITinyMessage;
 
        /// <summary>
        /// Publish a message to any subscribed recipients asynchronously
        /// </summary>
        /// <typeparam name="TMessage">Type of message</typeparam>
        /// <param name="message">Message to publish</param>
        /// <param name="callback">Method to be called when all subscribers have received the message</param>
        void PublishAsync<TMessage>(TMessage message, AsyncCallback callback) where TMessage : class, ITinyMessage;
    }
}
