using Telvimex.AccuChekConnect.Core.Web;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    /// <summary>
    /// Holds the single association record, so saving replaces it rather than adding another.
    /// </summary>
    public interface IAssociationRepository : IRepository
    {
        AssociationInfo GetAssociation();
        void SaveAssociation(AssociationInfo association);
        // We don't need Insert -- there will only be one association in the database!
        void DeleteAssociation();
    }
}
