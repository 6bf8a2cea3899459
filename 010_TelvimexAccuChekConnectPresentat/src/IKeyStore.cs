namespace Telvimex.AccuChekConnect.Presentation
{
    /// <summary>
    /// The platform's key store, which each platform's container builder supplies through
    /// ResolveKeyStore. Nothing in the shared code calls it yet.
    /// </summary>
    public interface IKeyStore
    {
    }
}
