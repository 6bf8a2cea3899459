using Telvimex.AccuChekConnect.Presentation;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    /// <summary>
    /// The app's key store, which the container hands to those that ask for one.
    /// </summary>
    public class KeyStore : IKeyStore
    {
    }
}
