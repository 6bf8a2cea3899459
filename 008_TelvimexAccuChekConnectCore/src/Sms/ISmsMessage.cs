/*
 * A prepared SMS message, sent through Send with a completion callback.
 */
namespace Telvimex.AccuChekConnect.Core.Sms
{
    using System;

    public interface ISmsMessage
    {
        void Send(Action onSentCallback);
    }
}
