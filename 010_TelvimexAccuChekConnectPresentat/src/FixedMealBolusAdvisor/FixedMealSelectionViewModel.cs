/*
 * Tracks which fixed meal the user has chosen and, once a log book entry is attached, writes that
 * choice onto the entry's meal.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.Presentation.FixedMealBolusAdvisor
{
    public class FixedMealSelectionViewModel : ViewModelBase
    {
        private LogBookEntry _entry;

        private FixedMeal _selectedMeal = FixedMeal.NoMeal;
        public FixedMeal SelectedMeal
        {
            get
            {
                return this._selectedMeal;
            }
            private set
            {
                this.RaiseAndSetIfChanged(ref this._selectedMeal, value);
            }
        }

        public void SetLogBookEntry(LogBookEntry entry)
        {
            _entry = entry;
        }

        public void ToggleMealSelection(FixedMeal mealToSelect)
        {
            // Choosing the already selected meal clears it to NoMeal; choosing a different meal
            // replaces it.
            this.SelectedMeal = SelectedMeal == mealToSelect ? FixedMeal.NoMeal : mealToSelect;
            // Without an entry only the selection changes, and an entry attached later is not
            // updated until the next toggle.
            if (_entry != null)
            {
                _entry.Meal = Meal.WithFixedMeal(SelectedMeal);
            }
            
        }
    }
}
