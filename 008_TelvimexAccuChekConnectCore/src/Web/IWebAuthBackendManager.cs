namespace Telvimex.AccuChekConnect.Core.Web
{
    /// <summary>
    /// Interface for the service responsible for managing
    /// authenticated connections to Telvimex servers.
    /// </summary>
    public interface IWebAuthBackendManager
    {
        /// <summary>
        /// Gets the backend currently chosen for uploads.
        /// </summary>
        WebAuthBackend GetCurrentUploadAgent();
        void UpdateWebUploadAgent(WebAuthBackend newAgent);
    }
}
