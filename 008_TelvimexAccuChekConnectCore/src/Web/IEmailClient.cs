/*
 * Declares a single method that opens an email client and takes no arguments.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IEmailClient
    {
        void OpenEmailClient();
    }
}
