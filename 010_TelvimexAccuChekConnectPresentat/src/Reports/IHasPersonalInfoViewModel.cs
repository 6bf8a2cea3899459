/*
 * Contract for screens that hold personal info settings. It offers a command to show them, a
 * completeness check and a method that shows an error dialog.
 */
using System.Windows.Input;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    public interface IHasPersonalInfoViewModel
    {
        PersonalInfoSettingsViewModel PersonalInfoViewModel { get; }

        ICommand ShowPersonalInfoCommand { get; }

        void ShowPersonalInformationErrorDialog();

        bool IsPersonalInformationComplete();
    }
}
