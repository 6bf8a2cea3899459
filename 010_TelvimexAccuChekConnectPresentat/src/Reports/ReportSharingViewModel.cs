namespace Telvimex.AccuChekConnect.Presentation.Reports
{
  using Telvimex.AccuChekConnect.Core;
  using Telvimex.AccuChekConnect.Core.Navigation;
  using Telvimex.AccuChekConnect.Localization.Errors;
  using Telvimex.AccuChekConnect.Presentation.Settings;

  /// <summary>
  /// View model for sharing user reports.
  /// </summary>
  public abstract class ReportSharingViewModel : ScreenViewModel, IHasPersonalInfoViewModel
  {
    /// <summary>
    /// Dialog builder.
    /// </summary>
    private readonly IDialogBuilder _dialogBuilder;

    /// <summary>
    /// Gets or sets the local PersonalInfoViewModel.
    /// </summary>
    public PersonalInfoSettingsViewModel PersonalInfoViewModel { get; private set; }

    /// <summary>
    /// Gets or sets the command to show the Personal Info screen.
    /// </summary>
    public System.Windows.Input.ICommand ShowPersonalInfoCommand { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportSharingViewModel" /> class.
    /// </summary>
    /// <param name="personalInfoViewModel">Personal info view model.</param>
    /// <param name="dialogBuilder">Dialog builder.</param>
    /// <param name="settingsNavigator">Left menu navigator.</param>
    protected ReportSharingViewModel(
      PersonalInfoSettingsViewModel personalInfoViewModel,
      IDialogBuilder dialogBuilder,
      ISettingsNavigator settingsNavigator)
    {
      PersonalInfoViewModel = personalInfoViewModel;
      _dialogBuilder = dialogBuilder;
      // The command only navigates to the personal info settings. It does not itself check whether
      // the details are complete.
      ShowPersonalInfoCommand = new DelegateCommand(settingsNavigator.ShowPersonalInfo);
    }

    /// <summary>
    /// Shows the personal information error dialog.
    /// </summary>
    public void ShowPersonalInformationErrorDialog()
    {
      _dialogBuilder.ShowErrors(new[] 
                                {
                                  ErrorResources.ErrorSharingPersonalInformationIncomplete
                                });
    }

    /// <summary>
    /// Determines whether the personal information is complete.
    /// </summary>
    /// <returns>True if complete, false otherwise.</returns>
    public bool IsPersonalInformationComplete()
    {
      var isFirstNameComplete = !PersonalInfoViewModel.IsFirstNameEmpty;
      var isLastNameComplete = !PersonalInfoViewModel.IsLastNameEmpty;
      var isDateOfBirthComplete = !PersonalInfoViewModel.IsDateOfBirthEmpty;
      return isFirstNameComplete && isLastNameComplete && isDateOfBirthComplete;
    }

    /// <summary>
    /// Shows the write failure error dialog.
    /// </summary>
    /// <param name="errorMessage">Error message.</param>
    public void ShowWriteFailureErrorDialog(string errorMessage)
    {
      _dialogBuilder.ShowErrors(new[]
                                {
                                  errorMessage
                                });
    }
  }
}
