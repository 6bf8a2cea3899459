namespace Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels
{
    /// <summary>
    /// Tells the AddEntry dialog whether to assume edit or add mode for the LogBookEntryViewModel.
    /// </summary>
    public enum DataEntryMode
    {
       /// <summary>
       /// Explicit values keep the numbers stable if the mode is stored or passed as an integer.
       /// </summary>
       Add = 0,
       Edit = 1,
       RecommendationAdditionalDetails = 2,
       FromReminder = 3,
    }
}
