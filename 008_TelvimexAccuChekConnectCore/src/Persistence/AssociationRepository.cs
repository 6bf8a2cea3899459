/*
 * Treats the association table as holding one record. GetAssociation reads and converts the first
 * row, SaveAssociation writes a converted row under the fixed key 1, and DeleteAssociation clears
 * the table, each inside a WithConnection callback from BaseRepository.
 */
using System.Linq;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using Telvimex.AccuChekConnect.Core.Web;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class AssociationRepository : BaseRepository<AssociationDbItem>, IAssociationRepository
    {
        private readonly AssociationModelConverter _converter;

        public AssociationRepository(IDatabaseConnectionFactory connectionFactory, AssociationModelConverter converter) : base(connectionFactory)
        {
            _converter = converter;
        }

        public AssociationInfo GetAssociation()
        {
            return WithConnection(connection =>
            {
                var associationDbItem = connection.Table<AssociationDbItem>().FirstOrDefault();
                if (associationDbItem == null)
                {
                    // An empty table yields the AssociationInfo.None sentinel rather than null.
                    return AssociationInfo.None;
                }
                return _converter.ConvertToDomainModel(associationDbItem);
            });
        }

        public void SaveAssociation(AssociationInfo association)
        {
            WithConnection(connection =>
            {
                var entity = _converter.ConvertToPersistenceModel(association);
                // Forcing Id to 1 makes InsertOrReplace overwrite that same row on every save
                // instead of adding another one.
                entity.Id = 1;
                connection.InsertOrReplace(entity);
            });
        }

        public void DeleteAssociation()
        {
            WithConnection(connection =>
            {
                connection.DeleteAll<AssociationDbItem>();
            });
        }
    }
}
