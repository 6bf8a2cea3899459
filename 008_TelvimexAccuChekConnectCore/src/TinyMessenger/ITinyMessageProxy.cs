namespace TinyMessenger
{
    /// <summary>
    /// Proxy interface
    /// </summary>
    public interface ITinyMessageProxy
    {
        /// <summary>
        /// Perform delivery of the message
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="subscription">Subscription</param>
        void Deliver(ITinyMessage message, ITinyMessageSubscription subscription);
    }
}
