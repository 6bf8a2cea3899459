/*
 * A SQLite row for an association, holding names, a secret and two link strings. Id is a primary
 * key without AutoIncrement, so the caller must assign a unique Id before inserting.
 */
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public class AssociationDbItem : IDbItem
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string PatientGUID { get; set; }

        public string AssociationId { get; set; }

        public string AssociationFriendlyName { get; set; }

        public string WebAccountUsername { get; set; }

        public string AssociationUsername { get; set; }

        public string Secret { get; set; }

        public string GetAssociationLink { get; set; }

        public string DeleteAssociationLink { get; set; }
    }
}
