/*
 * Static mappers that turn the user's linking input and stored server credentials into the request
 * objects the web client sends. No method here checks its input, so empty fields recorded on
 * UserEnteredAssociation are copied as they are unless the caller checks HasError first.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    /// <summary>
    /// Maps app-side values to the wire model sent to the web client.
    /// </summary>
    public static class ModelTransforms
    {
        /// <summary>
        /// The model ID, model name and serial come from the device identification, and the client
        /// instance and class IDs come from the application metadata. The device type key is always
        /// the same fixed value.
        /// </summary>
        public static global::Telvimex.AccuChekConnect.Core.Web.Model.Association BuildAssociationRequest(UserEnteredAssociation userAssociationData, IDeviceIdentification deviceId, IApplicationMetadata applicationMetadata, AccountActivationCode activationCode)
        {
            return new global::Telvimex.AccuChekConnect.Core.Web.Model.Association
                {
                    // Device, DeviceModel, DeviceType and Client are set with nested initializers,
                    // which assign into existing objects; this needs the model constructor to
                    // create them, or a NullReferenceException follows.
                    AssociationName = userAssociationData.AssociationName, 
                    Device =
                        {
                            DeviceModel =
								{ModelUID = deviceId.ModelNumber, DeviceType = {TypeKey = global::Telvimex.AccuChekConnect.Core.Web.Model.e_DeviceType.cdfdevim}, ModelName = deviceId.BrandName},
                                SerialNumber = deviceId.SerialNumber
                        }, 
                    AccountActivationCode = activationCode.Value, 
                    Client = 
                    {
                        ClientInstanceId = applicationMetadata.DeviceOID, ClientClassId = applicationMetadata.ClassId
                    }
                };
        }

        public static UserCredentials BuildUserCredentials(UserEnteredAssociation userAssociationData)
        {
            return new UserCredentials(userAssociationData.UserName, userAssociationData.Password);
        }

        /// <summary>
        /// Copies only the secret and user name. The GetAssociation and DeleteAssociation links
        /// held in ServerAssociationCredentials are not carried here, and WebStore passes them to
        /// the client separately.
        /// </summary>
        public static global::Telvimex.AccuChekConnect.Core.Web.Model.AssociationCredentials BuildAssociationCredentials(ServerAssociationCredentials serverAssociationCredentials)
        {
            return new global::Telvimex.AccuChekConnect.Core.Web.Model.AssociationCredentials
                {
                    AssociationSecret = serverAssociationCredentials.Secret,
                    AssociationUsername = serverAssociationCredentials.UserName
                };
        }
    }
}
