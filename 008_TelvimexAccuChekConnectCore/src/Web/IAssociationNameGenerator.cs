/*
 * Produces an association name string through its single method, CreateName.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IAssociationNameGenerator
    {
        string CreateName();
    }
}
