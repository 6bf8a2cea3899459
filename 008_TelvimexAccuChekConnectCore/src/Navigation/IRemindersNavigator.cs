/*
 * Declares the reminder screens: creating a new reminder, and choosing the type or editing an
 * existing IReminder.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Navigation
{
    public interface IRemindersNavigator : IBaseNavigator
    {
        void ShowCreateReminder();
        void ShowTypeSubtype(IReminder reminder);
        void ShowEditReminder(IReminder reminder);
    }
}
