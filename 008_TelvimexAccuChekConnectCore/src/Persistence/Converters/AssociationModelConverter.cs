using System;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using Telvimex.AccuChekConnect.Core.Web;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    /// <summary>
    /// Converter class for converting a AssociationInfo to a
    /// AssociationDbItem and vice versa.
    /// </summary>
    public class AssociationModelConverter
    {
        /// <summary>
        /// Converts AssociationInfo to a <see cref="AssociationDbItem"/>.
        /// </summary>
        /// <returns>The persistence model.</returns>
        /// <param name="domainModel">The  domain model.</param>
        public AssociationDbItem ConvertToPersistenceModel(AssociationInfo domainModel)
        {
            // No Id is copied, so the row key is left to the database.
            return new AssociationDbItem
            {
                PatientGUID = domainModel.PatientGUID,
                WebAccountUsername = domainModel.WebAccountUsername,
                AssociationFriendlyName = domainModel.AssociationFriendlyName,
                AssociationUsername = domainModel.ServerCredentials.UserName,
                Secret = domainModel.ServerCredentials.Secret,
                AssociationId = domainModel.ServerCredentials.AssociationId,
                GetAssociationLink = domainModel.ServerCredentials.GetAssociationLink.OriginalString,
                DeleteAssociationLink = domainModel.ServerCredentials.DeleteAssociationLink.OriginalString,
            };
        }

        /// <summary>
        /// Converts a <see cref="AssociationDbItem"/> to a  AssociationInfo.
        /// </summary>
        /// <returns>The domain model.</returns>
        /// <param name="databaseItem">The persistence model.</param>
        public AssociationInfo ConvertToDomainModel(AssociationDbItem databaseItem)
        {
            // new Uri throws for a null or non-absolute link column, so both links must have been
            // stored. Unlike the other converters, a null row is not accepted here.
            return new AssociationInfo(new ServerAssociationCredentials(databaseItem.AssociationId, databaseItem.AssociationUsername, databaseItem.Secret, new Uri(databaseItem.GetAssociationLink), new Uri(databaseItem.DeleteAssociationLink)), databaseItem.WebAccountUsername, databaseItem.AssociationFriendlyName, databaseItem.PatientGUID);
        }

    }
}
