/*
 * Raises events without a null check at each call site. Raising an event that has no subscribers
 * does nothing.
 */
using System;

namespace Telvimex.AccuChekConnect.Core.Extensions
{
    /// <summary>
    /// Raising an event that has no subscribers does nothing.
    /// </summary>
    public static class EventHandlerExtensions
    {
        public static void Raise(this EventHandler handler, object sender)
        {
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This overload passes null as the sender, so handlers must not rely on the sender.
        /// </summary>
        public static void Raise(this EventHandler handler, EventArgs args)
        {
            if (handler != null)
            {
                handler(null, args);
            }
        }

        public static void Raise<T>(this EventHandler<T> handler, object sender, T args)
        {
            if (handler != null)
            {
                handler(sender, args);
            }
        }
    }
}
