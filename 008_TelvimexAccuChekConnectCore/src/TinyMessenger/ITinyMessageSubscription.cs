namespace TinyMessenger
{
    /// <summary>
    /// Message subscription
    /// </summary>
    public interface ITinyMessageSubscription
    {
        /// <summary>
        /// Token for this subscription
        /// </summary>
        TinyMessageSubscriptionToken SubscriptionToken { get; }
       
        /// <summary>
        /// Determines whether the subscription is still alive and should have messages delivered to it.
        /// This is useful for handling weak reference subscriptions
        /// </summary>
        /// <param name="message">Message used to determine if the subscription should accept it</param>
        /// <returns>True if the subscription should attempt to deliver, false otherwise</returns>
        bool ShouldAttemptDelivery(ITinyMessage message);
 
        /// <summary>
        /// Deliver the message
        /// </summary>
        /// <param name="message">Message to be delivered</param>
        void Deliver(ITinyMessage message);
    }
}
