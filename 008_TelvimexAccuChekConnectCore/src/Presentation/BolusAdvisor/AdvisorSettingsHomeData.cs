namespace Telvimex.AccuChekConnect.Core.Presentation.BolusAdvisor
{
    /// <summary>
    /// Stores from where the advisor settings were navigated to.
    /// </summary>
    public class AdvisorSettingsHomeData
    {
        /// <summary>
        /// Distinguish the ExpandableRowView used by AdvisorSettingsViewController. Some readings are managed differently.
        /// </summary>
        public bool NavigatedFromHome { get; set; }

        /// <summary>
        /// Distinguish the ExpandableRowView used by AdvisorSettingsViewController. Some readings are managed differently.
        /// </summary>
        public bool NavigatedFromSettings { get; set; }
    }
}
