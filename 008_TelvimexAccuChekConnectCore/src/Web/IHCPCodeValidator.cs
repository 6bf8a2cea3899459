/*
 * Checks an HCP code asynchronously, resolving to true or false.
 */
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IHCPCodeValidator
    {
        Task<bool> Validate(string hcpCode);
    }
}
