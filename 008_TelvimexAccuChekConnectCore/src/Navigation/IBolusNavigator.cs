/*
 * Declares navigation for the bolus advisor: advice inputs in carb-counting or fixed-meal form,
 * the recommendation, a set-up wizard of three steps and a completion screen that pass one
 * BolusWizardData along, the settings screens, and HCP entry screens sharing HcpEntryInputs.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Navigation.Data;
using Telvimex.AccuChekConnect.Core.Presentation.BolusAdvisor;

namespace Telvimex.AccuChekConnect.Core.Navigation
{
    /// <summary>
    /// The bolus advisor's screens: advice, its set-up wizard and its settings.
    /// </summary>
    public interface IBolusNavigator : IBaseNavigator
    {
        void CancelAdviceAndEditEntry(LogBookEntry entry);
        void ShowCarbCountingAdviceInputs();
        void ShowFixedMealAdviceInputs();
        void ShowAdviceRecommendation(AdvisorInputs data);
        void ShowLogAdditionalDetails(LogBookEntry entry);
        /// <summary>
        /// Callers must state whether the current screen is dropped from history when step 1 opens.
        /// </summary>
        void ShowBolusWizardStep1(BolusWizardData data, bool removeCurrentFromHistory);
        void ShowBolusWizardStep2(BolusWizardData data);
        void ShowBolusWizardStep3(BolusWizardData data);
        void ShowBolusWizardComplete(BolusWizardData data);
        void ExitWizard(BolusWizardData data);
        void ShowAdvisorSettings(AdvisorSettingsHomeData data);
        void ShowTimeBlocks();
        void ShowMealRise();
        void ShowMealDosageAndRise();
        void ShowInsulinDetails();
        void ShowExercises();
        void ShowHealthEvents();
        /// <summary>
        /// Here removeCurrentFromHistory defaults to true, unlike wizard step 1, where it has no
        /// default.
        /// </summary>
        void ShowHCPEntry(HcpEntryInputs data, bool removeCurrentFromHistory = true);
        void ShowBolusTypeSelection(HcpEntryInputs data);
        void ShowBARefresher(HcpEntryInputs data);
    }

    /// <summary>
    /// Time blocks are added and edited on screens of their own on Android.
    /// </summary>
    public interface IBolusNavigatorAndroid : IBolusNavigator
    {
        /// <summary>
        /// AddTimeBlock takes no data, while EditTimeBlock is given the TimeBlock to change.
        /// </summary>
        void AddTimeBlock();
        void EditTimeBlock(TimeBlock tb);
    }
}
