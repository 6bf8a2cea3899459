/*
 * View model contract that receives AdvisorInputs through SetData. GenerateRecommendation then
 * returns a bool, and error state is exposed alongside it.
 */
using Telvimex.AccuChekConnect.Core.Navigation.Data;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public interface IAdvisorRecommendationViewModel : IAcceptData<AdvisorInputs>
    {
        float ActiveInsulin { get; }

        bool DoNotGoBackOnError { get; set; }

        bool ErrorEncountered { get; }

        bool SuppressNonResettingErrorDialogs { get; set; }

        bool GenerateRecommendation();
    }
}
