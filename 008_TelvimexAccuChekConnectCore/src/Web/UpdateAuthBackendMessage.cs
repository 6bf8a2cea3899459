/*
 * Carries the backend chosen by WebAuthBackendManager over the message hub; WebUploadAgentManager
 * subscribes to it to switch its current upload agent.
 */
using TinyMessenger;
using Telvimex.AccuChekConnect.Core.Web;

#pragma warning disable 1591 // No doc for the class.
namespace Telvimex.AccuChekConnect.Core.Web
{
    public class UpdateAuthBackendMessage : TinyMessageBase
    {
        public WebAuthBackend NewBackend { get; private set; }

        public UpdateAuthBackendMessage(object sender, WebAuthBackend newBackend)
            : base(sender)
        {
            NewBackend = newBackend;
        }
    }
}
