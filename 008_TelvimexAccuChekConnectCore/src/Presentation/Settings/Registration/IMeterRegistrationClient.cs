/*
 * Asynchronously creates or updates a registration for a user and a product, with an email opt-in
 * flag; each call returns a success flag.
 */
namespace Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration
{
    using System.Threading.Tasks;

    public interface IMeterRegistrationClient
    {
        Task<bool> CreateRegistrationAsync(RegisteredUser user, RegisteredProduct product, bool emailsOptIn);

        Task<bool> UpdateRegistrationAsync(RegisteredUser user, RegisteredProduct product, bool emailsOptIn);
    }
}
