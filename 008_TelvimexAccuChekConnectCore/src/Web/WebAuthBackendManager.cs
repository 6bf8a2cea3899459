/*
 * Chooses which upload backend applies, based on the stored association, and broadcasts that
 * choice over the message hub. GetCurrentUploadAgent returns NoWebUploadAgent for
 * AssociationInfo.None and otherwise tests whether the stored secret parses as OpenIdCredentials.
 * UpdateWebUploadAgent only publishes the choice, leaving the actual switch to whoever subscribes
 * to UpdateAuthBackendMessage.
 */
using System;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web.Model;
using TinyMessenger;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public class WebAuthBackendManager : IWebAuthBackendManager
    {
        private readonly IAssociationRepository _associationRepository;
        private readonly ITinyMessengerHub _messenger;

        public WebAuthBackendManager(IAssociationRepository associationRepository, ITinyMessengerHub messenger)
        {
            _associationRepository = associationRepository;
            _messenger = messenger;
        }

#pragma warning disable 1591 // No doc for the method.
        public WebAuthBackend GetCurrentUploadAgent()
#pragma warning restore 1591 // No doc for the method.
        {
            AssociationInfo association = _associationRepository.GetAssociation();
            if (association.Equals(AssociationInfo.None))
            {
                return WebAuthBackend.NoWebUploadAgent;
            }

            // A secret that parses as OpenIdCredentials selects the SmartPix backend; any other
            // non-empty association selects the BrideZa backend.
            if (CanDeserialize<OpenIdCredentials>(association.ServerCredentials.Secret))
            {
                return WebAuthBackend.SmartPixOnlineWebUploadAgent;
            }
            else
            {
                return WebAuthBackend.BrideZaWebUploadAgent;
            }
        }

#pragma warning disable 1591 // No doc for the method.
        public void UpdateWebUploadAgent(WebAuthBackend newAgent)
#pragma warning restore 1591 // No doc for the method.
        {
            // Changes no state here; the new backend takes effect only in a subscriber such as
            // WebUploadAgentManager.
            _messenger.Publish(new UpdateAuthBackendMessage(this, newAgent));
        }

        /// <summary>
        /// Deserializes only to detect errors and discards the result. The Error handler marks each
        /// error as handled, so nothing is thrown, and clears the flag. JSON that parses without
        /// errors returns true even when it lacks the target type's fields, since unmatched members
        /// are ignored by default.
        /// </summary>
        private bool CanDeserialize<T>(string jsonString)
        {
            //Custom settings due to these strings having both formats floating around
            var isValid = true;
            JsonConvert.DeserializeObject<T>(jsonString,
                new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        args.ErrorContext.Handled = true;
                        isValid = false;
                    }
                });

            return isValid;
        }
    }
}
