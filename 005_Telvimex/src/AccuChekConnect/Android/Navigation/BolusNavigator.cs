/*
 * Opens each bolus-advisor screen by handing an activity type, and an optional payload, to the
 * inherited start helpers. The numbered wizard steps, advisor settings, HCP entry, bolus type
 * selection and the refresher go through StartWizardActivity. That helper starts them for a result
 * under one shared request code. The plain settings and entry screens use an ordinary
 * StartActivity instead. ExitWizard ends the flow by setting an Ok result on the current activity
 * before finishing it, and only afterwards may it open home. The two AddEntryActivity paths differ
 * only in the DataEntryMode wrapped with the log-book entry.
 */
using System;
using System.Linq;
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Android.Presentation.AddEntry;
using Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor.FixedMealAdviceInput;
using Telvimex.AccuChekConnect.Android.Presentation.Main;
using Telvimex.AccuChekConnect.Android.Presentation.Reports;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Navigation.Data;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Core.Presentation.BolusAdvisor;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    public class BolusNavigator : NavigatorBase, IBolusNavigatorAndroid
    {
        /// <summary>
        /// Request code shared by every StartWizardActivity call, so a result handler sees the same
        /// code whichever wizard screen it started.
        /// </summary>
        private const int WizardActivityRequestCode = 2424;

        public BolusNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper)
            : base(activityTracker, homeNavigationHelper)
        {
        }

        public void CancelAdviceAndEditEntry(LogBookEntry entry)
        {
            // Edit mode reopens the entry for ordinary editing; finishCurrentActivity is set here,
            // as it is in ShowLogAdditionalDetails.
            var editEntryData = new EditEntryData(DataEntryMode.Edit, entry);
            StartActivity(typeof(AddEntryActivity), finishCurrentActivity: true, data: editEntryData);
        }

        public void ShowCarbCountingAdviceInputs()
        {
            StartActivity(typeof(RecommendationInputActivity));
        }

        public void ShowFixedMealAdviceInputs()
        {
            StartActivity(typeof(FixedMealAdviceInputActivity));
        }

        public void ShowAdviceRecommendation(AdvisorInputs data)
        {
            // The recommendation screen gets the collected AdvisorInputs as its payload; this is a
            // plain start, not a wizard start, so no request code is attached.
            StartActivity(typeof(AdvisorRecommendationActivity), data: data);
        }

        public void ShowLogAdditionalDetails(LogBookEntry entry)
        {
            // RecommendationAdditionalDetails mode, unlike Edit in CancelAdviceAndEditEntry, is used
            // to add details to the entry just logged.
            var editEntryData = new EditEntryData(DataEntryMode.RecommendationAdditionalDetails, entry);
            StartActivity(typeof(AddEntryActivity), finishCurrentActivity: true, data: editEntryData);
        }

        public void ShowBolusWizardStep1(BolusWizardData data, bool removeCurrentFromHistory)
        {
            // Step one branches on IsForFmdba: true opens FixedMealDoseBolusActivity and false
            // opens BgTargetRangeActivity, and removeCurrentFromHistory is passed through as
            // finishCurrentActivity.
            Type activityType = data.IsForFmdba ? typeof(FixedMealDoseBolusActivity) : typeof(BgTargetRangeActivity);
            StartWizardActivity(activityType, removeCurrentFromHistory, data);
        }

        public void ShowBolusWizardStep2(BolusWizardData data)
        {
            // Step two, step three and the completion screen always pass false for
            // finishCurrentActivity, unlike step one, where the caller chooses.
            StartWizardActivity(typeof(InsulinRatioActivity), false, data);
        }

        public void ShowBolusWizardStep3(BolusWizardData data)
        {
            StartWizardActivity(typeof(AdvisorWizardActiveCalculationsActivity), false, data);
        }

        public void ShowBolusWizardComplete(BolusWizardData data)
        {
            StartWizardActivity(typeof(FinishedSplashActivity), false, data);
        }

        public void ExitWizard(BolusWizardData data)
        {
            // FinishWizard runs first so the Ok result is set on the wizard activity before any
            // home screen is opened.
            FinishWizard();

            // If the user followed this flow from home, bring them back to home when they exit
            if (data.NavigatedFromHome)
            {
                StartActivity(typeof(HomeActivity));
            }
        }

        public void ShowAdvisorSettings(AdvisorSettingsHomeData data)
        {
            // Advisor settings go through the wizard helper with the default false for
            // finishCurrentActivity, so they are started for a result under the shared request
            // code; SettingsNavigator.ShowBolusAdvisor opens the same activity with a plain start.
            StartWizardActivity(typeof(AdvisorHomeActivity), data: data);
        }

        public void ShowTimeBlocks()
        {
            StartActivity(typeof(TimeBlockSettingsActivity));
        }

        public void ShowMealRise()
        {
            StartActivity(typeof(MealRiseSettingsActivity));
        }

        public void ShowMealDosageAndRise()
        {
            StartActivity(typeof(MealDosageAndRiseActivity));
        }

        public void ShowInsulinDetails()
        {
             StartActivity(typeof(AdvisorInsulinDetailsActivity));
        }
        
        public void ShowExercises()
        {
            StartActivity(typeof(AdvisorExercisesActivity));
        }

        public void ShowHealthEvents()
        {
            StartActivity(typeof(AdvisorHealthEventsActivity));
        }

        public void ShowHCPEntry(HcpEntryInputs data, bool removeCurrentFromHistory = true)
        {
            // Among the wizard starts here, this is the only method whose finish flag defaults to
            // true.
            StartWizardActivity(typeof (HCPEntryActivity), removeCurrentFromHistory, data);
        }

        public void AddTimeBlock()
        {
            StartActivity(typeof(ConfigureTimeBlockActivity));
        }

        public void EditTimeBlock(TimeBlock tb)
        {
            // This opens the same activity as AddTimeBlock; passing the TimeBlock as payload is
            // the only difference between editing and adding.
            StartActivity(typeof(ConfigureTimeBlockActivity), data: tb);
        }

        public void ShowBolusTypeSelection(HcpEntryInputs data) 
        {
        	StartWizardActivity(typeof (BolusTypeSelectionActivity), false, data);
        }

        public void ShowBARefresher(HcpEntryInputs data)
        {
            StartWizardActivity(typeof(BASetupRefresherActivity), false, data);
        }

        #region Private methods

        /// <summary>
        /// All wizard screens go through this helper so each uses StartActivityWithResult with
        /// WizardActivityRequestCode; the defaults are no finish and no payload.
        /// </summary>
        private void StartWizardActivity(Type activityType, bool finishCurrentActivity = false, object data = null)
        {
            StartActivityWithResult(
                activityType,
                finishCurrentActivity,
                data,
                WizardActivityRequestCode);
        }

        private void FinishWizard()
        {
            // Android reads an activity's result when it finishes, so the Ok result is set before
            // FinishActivity is called.
            CurrentActivity.SetResult(global::Android.App.Result.Ok);
            FinishActivity();
        }

        #endregion
    }
}
