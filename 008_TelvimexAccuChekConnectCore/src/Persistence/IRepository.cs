/*
 * Base contract for repositories: each one must be able to delete all of its rows.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IRepository
    {
        void DeleteAllRows();
    }
}
