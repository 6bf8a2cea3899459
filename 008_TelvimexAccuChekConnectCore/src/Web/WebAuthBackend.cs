/*
 * Lists three web upload agent options, including NoWebUploadAgent.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public enum WebAuthBackend
    {
        NoWebUploadAgent,
        BrideZaWebUploadAgent,
        SmartPixOnlineWebUploadAgent
    }
}
