/*
 * Sends one SMS message to several recipients, taking an onSent callback.
 */
namespace Telvimex.AccuChekConnect.Core.Platform
{
    using System;
    using System.Collections.Generic;

    public interface ISmsHelper
    {
        void SendSms(IEnumerable<string> recipients, string message, Action onSent);
    }
}
