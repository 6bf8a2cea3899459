/*
 * Reports retirement status and prompt need, and dumps post-retirement data.
 */
namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public interface IRetirementManager
    {
        bool HasRetired { get; }

        bool PromptReminderRequired();

        void DumpPostRetirementData();
    }
}
