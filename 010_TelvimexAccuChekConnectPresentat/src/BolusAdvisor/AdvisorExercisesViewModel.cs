/*
 * Builds the exercise rows for the bolus advisor settings screen from the stored exercise types,
 * and uses the preset list when none are stored. Add appends a row only when its title is not
 * already in use. Save records how many rows have a nonzero effect, writes every row's
 * ExerciseType through the repository, publishes BolusAdvisorSettingsChangedMessage and navigates
 * back. Cancel navigates back without writing to the repository.
 */
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Presentation.Menu;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    /// <summary>
    ///     Displays a collection of exercises that can be configured for use in the bolus advisor.
    /// </summary>
    public class AdvisorExercisesViewModel : ScreenViewModel
    {
        private readonly ItemTrackingObservableCollection<AdvisorExerciseViewModel> _exercises;
        private readonly IBolusNavigator _navigator;
        private readonly IEventTracker _eventTracker;
        private readonly ITinyMessengerHub _messageHub;
        private readonly IHealthStateRepository _repository;

        public IReadOnlyItemTrackingCollection<AdvisorExerciseViewModel> Excercises
        {
            get { return _exercises; }
        }

        public ICommand CancelCommand { get; private set; }

        public ICommand SaveCommand { get; private set; }

        public MenuViewModel MenuViewModel { get; private set; }

        public AdvisorExercisesViewModel(
            IHealthStateRepository repository,
            IBolusNavigator navigator,
            IMenuViewModelFactory mvmFactory,
            IEventTracker eventTracker,
            ITinyMessengerHub messageHub)
        {
            MenuViewModel = mvmFactory.Create(MenuItem.PushToWeb,
                MenuItem.PullFromMeter,
                MenuItem.Instructions);

            _repository = repository;
            _navigator = navigator;
            _eventTracker = eventTracker;
            _messageHub = messageHub;

            // ToArray materializes the repository result once, so its length can be checked and
            // the array can be swapped for the presets.
            var exercises = repository.GetAllExerciseTypes().ToArray();
            if (exercises.Length == 0)
            {
                //If no exercises are currently stored, set the exercises to the app Preset exercises
                exercises = ExerciseType.Presets.ToArray();
            }

            // Each row wraps the ExerciseType instance itself. Edits through a row's Value
            // therefore change the object that Save later passes to the repository.
            _exercises = new ItemTrackingObservableCollection<AdvisorExerciseViewModel>(
                exercises.Select(et => new AdvisorExerciseViewModel(et)));

            CancelCommand = new DelegateCommand(Cancel);
            SaveCommand = new DelegateCommand(Save);
        }

        public void Add(string title, int value)
        {
            // A duplicate title makes Add do nothing, and the caller gets no error.
            if (IsUniqueExercise(title))
            {
                _exercises.Add(
                    new AdvisorExerciseViewModel(
                        new ExerciseType
                        {
                            Created = DateTimeWrapper.Now,
                            Effect = value,
                            Title = title
                        }));
            }
        }

        public bool IsUniqueExercise(string title)
        {
            // Titles are compared case-insensitively under the current culture, so "Running" and
            // "running" count as the same title. An empty list makes any title unique.
            return !Excercises.Any(
                e => string.Equals(e.Title, title, System.StringComparison.CurrentCultureIgnoreCase));
        }

        private void Cancel()
        {
            _navigator.GoBack();
        }

        private void Save()
        {
            // The tracked number counts only rows whose Value is nonzero. For example, three rows
            // with effects 10, 0 and -5 report 2.
            _eventTracker.TrackEvent(
                "metrics",
                "metrics",
                "numberOfExercisesConfigured",
                Excercises.Count(
                    exercise =>
                        exercise.Value != default(int)));
            // Every row is saved, including rows with a zero effect. The change message is
            // published after the repository update, and the screen closes last.
            _repository.UpdateAdvisorExercises(Excercises.Select(e => e.ExerciseForPersistence).ToArray());
            _messageHub.Publish(new BolusAdvisorSettingsChangedMessage());
            _navigator.GoBack();
        }
    }
}
