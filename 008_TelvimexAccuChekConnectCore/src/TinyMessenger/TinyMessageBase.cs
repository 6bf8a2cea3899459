using System;

namespace TinyMessenger
{
    /// <summary>
    /// Base class for messages; keeps the sender weakly, so a message does not keep its sender
    /// alive.
    /// </summary>
    public abstract class TinyMessageBase : ITinyMessage
    {
        private readonly WeakReference _sender;

        protected TinyMessageBase(object sender)
        {
            if (sender == null)
                throw new ArgumentNullException("sender");

            _sender = new WeakReference(sender);
        }

        /// <summary>
        /// Sender of the message, or null once it has been collected
        /// </summary>
        public object Sender
        {
            get { return _sender.Target; }
        }
    }
}
