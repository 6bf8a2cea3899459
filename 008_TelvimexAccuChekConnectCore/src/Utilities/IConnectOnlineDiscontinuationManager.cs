/*
 * Answers whether a discontinuation reminder prompt is required.
 */
namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public interface IConnectOnlineDiscontinuationManager
    {
        bool PromptReminderRequired();
    }
}
