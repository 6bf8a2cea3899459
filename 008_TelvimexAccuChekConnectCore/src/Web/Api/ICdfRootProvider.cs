/*
 * Exposes one method, GetRoot, which returns a root value as a string.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    public interface ICdfRootProvider
    {
        string GetRoot();
    }
}
