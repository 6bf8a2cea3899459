namespace TinyMessenger
{
    /// <summary>
    /// Message interface
    /// </summary>
    public interface ITinyMessage
    {
        /// <summary>
        /// Sender of the message
        /// </summary>
        object Sender { get; }
    }
}
