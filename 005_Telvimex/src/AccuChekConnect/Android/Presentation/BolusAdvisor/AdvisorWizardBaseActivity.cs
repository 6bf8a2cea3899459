namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    /// <summary>
    /// The base of the bolus advisor set-up wizard's screens, which share one layout of a title,
    /// a content area and back/next buttons.
    /// </summary>
    public abstract class AdvisorWizardBaseActivity : ActivityBase
    {
    }
}
