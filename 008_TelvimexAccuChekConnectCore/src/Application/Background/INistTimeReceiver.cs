namespace Telvimex.AccuChekConnect.Core.Application.Background
{
    /// <summary>
    /// Asks the network time service for the time; a result is published as a
    /// NistTimeUpdatedMessage.
    /// </summary>
    public interface INistTimeReceiver
    {
        void GetAndUpdateTime();
    }
}
