/*
 * Wraps one ExerciseType for display and editing in the bolus advisor. Value reads and writes the
 * wrapped object's Effect in place, so edits land in the same instance that ExerciseForPersistence
 * later hands back for saving. ExerciseValue shows the effect with an explicit sign.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    /// <summary>
    /// exercise item viewmodel for bolus advisor
    /// </summary>
    public class AdvisorExerciseViewModel : ViewModelBase
    {
        private readonly ExerciseType _exercise;

        public AdvisorExerciseViewModel(ExerciseType exercise)
        {
            ExerciseUnit = AppResources.PercentSign;
            _exercise = exercise;
        }

        public string Title { get { return _exercise.Title; } }

        public int Value
        {
            get { return _exercise.Effect; }
            set
            {
                _exercise.Effect = value;
                // ExerciseValue is computed from Effect and has no setter, so it needs its own
                // notification here.
                RaisePropertyChanged("Value");
                RaisePropertyChanged("ExerciseValue");
            }
        }

        public string ExerciseValue
        {
            get
            {
                // Positive effects get a leading plus, so 10 shows "+10". Zero shows "0", and
                // negatives keep their own minus, as in "-5".
                return _exercise.Effect > 0
                    ? string.Format("+{0}", _exercise.Effect)
                    : string.Format("{0}", _exercise.Effect);
            }
        }

        public string ExerciseUnit { get; private set; }

        public ExerciseType ExerciseForPersistence { get { return _exercise; } }
    }
}
