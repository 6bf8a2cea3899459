/*
 * Gives persisted items an integer Id that stores can read and assign.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public interface IDbItem
    {
        int Id { get; set; }
    }
}
