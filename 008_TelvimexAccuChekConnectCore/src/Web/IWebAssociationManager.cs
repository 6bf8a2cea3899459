/*
 * Manages the stored web association. HasAssociation and Association expose it,
 * CreateAssociationAsync builds one from a username, password and activation code, and refresh and
 * delete calls update or remove it. AssociationSaved and AssociationDeleted announce changes, and
 * each async call resolves to its own result enum.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;
using System;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IWebAssociationManager
    {
        event EventHandler AssociationSaved;
        event EventHandler AssociationDeleted;
        bool HasAssociation { get; }
        AssociationInfo Association { get; }
        string LoginUrl { get; }
        string CreateOnlineAccountUrl { get; }

        Task<DeleteAssociationResult> DeleteCurrentAssociationAsync();
        Task<CreateAssociationResult> CreateAssociationAsync(string username, string password, AccountActivationCode activationCode);
        Task<RefreshAssociationResult> RefreshAssociationInfoAsync();
        void SaveAssociation(AssociationInfo associationInfo);
    }
}
