/*
 * Hub message carrying an AuthenticationStateAction; RefreshFailureMonitor switches on that action
 * to react to refresh failures and successful logins.
 */
using TinyMessenger;
using Telvimex.AccuChekConnect.Core.Web;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public class AuthenticationStateMessage : TinyMessageBase
    {
        public AuthenticationStateAction Action { get; private set; }

        public AuthenticationStateMessage(object sender, AuthenticationStateAction action)
            : base(sender)
        {
            Action = action;
        }
    }
}
