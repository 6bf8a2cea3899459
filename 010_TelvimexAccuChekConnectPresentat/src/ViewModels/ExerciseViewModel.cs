/*
 * Edits the exercise part of a logbook entry: a type picked from a list, an optional duration and
 * an intensity. The type list starts with the None and AddNew sentinels, and repository types are
 * inserted just before AddNew, so AddNew stays last. SetLogBookEntry loads the entry's values into
 * the properties and sets visibility and edit flags from the data-entry mode. After that, each
 * change to type, duration or intensity writes a freshly converted Exercise back onto the entry,
 * while a loading flag keeps the loading itself from writing back.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using IntensityType = Telvimex.AccuChekConnect.Core.DomainModel.Exercise.IntensityType;

namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    public class ExerciseViewModel : ViewModelBase
    {
        private bool _isLoading;
        private readonly ItemTrackingObservableCollection<ExerciseTypeViewModel> _types;

        public IReadOnlyItemTrackingCollection<ExerciseTypeViewModel> ExerciseTypes
        {
            get { return _types; }
        }

        /// <summary>
        /// Except removes both sentinels and also collapses duplicates, leaving only real types
        /// that can be persisted.
        /// </summary>
        public IEnumerable<ExerciseTypeViewModel> SaveableExerciseTypes
        {
            get
            {
                return _types.Except(new []
                {
                    ExerciseTypeViewModel.None,
                    ExerciseTypeViewModel.AddNew
                });
            }
        }

        private ExerciseTypeViewModel _type;
        public ExerciseTypeViewModel Type
        {
            get { return _type; }
            set
            {
                RaiseAndSetIfChanged(ref _type, value);
                UpdateEntry();
            }
        }

        private int? _duration;
        public int? Duration
        {
            get { return _duration; }
            set
            {
                RaiseAndSetIfChanged(ref _duration, value);
                UpdateEntry(); 
            }
        }

        private IntensityType _intensityType;
        public IntensityType IntensityType
        {
            get { return _intensityType; }
            set
            {
                RaiseAndSetIfChanged(ref _intensityType, value);
                UpdateEntry();
            }
        }

        /// <summary>
        /// True only for an untouched exercise: no duration, the shared None sentinel as type and
        /// intensity NONE.
        /// </summary>
        public bool IsNone
        {
            get { return !_duration.HasValue && Type == ExerciseTypeViewModel.None && _intensityType == IntensityType.NONE; }
        }

        private bool _isVisible;
        public bool IsVisible
        {
            get { return _isVisible; }
            private set { RaiseAndSetIfChanged(ref _isVisible, value); }
        }

        private LogBookEntry _logBookEntry;
        public LogBookEntry LogBookEntry
        {
            get { return _logBookEntry; }
            private set
            {
                // A reload happens only when a different entry object arrives; assigning the same
                // instance again keeps the current values and raises no notification.
                if (value != _logBookEntry)
                {
                    _logBookEntry = value;
                    LoadDataFromEntry();
                    RaisePropertyChanged();
                }
            }
        }
      

        public bool _canEditType;
        public bool CanEditType
        {
            get { return _canEditType; }
            private set
            {
                RaiseAndSetIfChanged(ref _canEditType, value);
            }
        }

        public bool _canEditDuration;
        public bool CanEditDuration
        {
            get { return _canEditDuration; }
            private set {  RaiseAndSetIfChanged(ref _canEditDuration, value); }
        }

        public bool _canEditIntensity;
        public bool CanEditIntensity
        {
            get { return _canEditIntensity; }
            private set { RaiseAndSetIfChanged(ref _canEditIntensity, value); }
        }

        public ExerciseViewModel(IHealthStateRepository healthStateRepository)
        {
            // None first and AddNew last form the frame that AddType inserts between.
            _types = new ItemTrackingObservableCollection<ExerciseTypeViewModel>
            {
                ExerciseTypeViewModel.None,
                ExerciseTypeViewModel.AddNew
            };
            // The field is set directly because the Type setter would call UpdateEntry while no
            // entry exists yet.
            _type = ExerciseTypeViewModel.None;
                
            var types = healthStateRepository.GetAllExerciseTypes();
            foreach (var currentType in types)
            {
                AddType(new ExerciseTypeViewModel
                {
                    Text = currentType.Title,
                    Selected = false,
                    Effect = currentType.Effect
                });
            }
        }

        public void AddType(ExerciseTypeViewModel type)
        {
            // Matching is by title, case-insensitive in the current culture; a title already
            // present marks the existing item selected instead of adding a second copy.
            var existingType =
                _types.FirstOrDefault(i => i.IsTextEqual(type.Text));

            if (existingType == null)
            {
                // Count - 1 is AddNew's index, so [None, AddNew] plus Running becomes [None,
                // Running, AddNew].
                _types.Insert(_types.Count - 1, type);
            }
            else
            {
                existingType.Selected = true;
            }
        }

        public void SetLogBookEntry(LogBookEntry logBookEntry, DataEntryMode mode)
        {
            // Assigning a new entry first loads its values into this view model, so the flags
            // below read an entry that is already in place.
            LogBookEntry = logBookEntry;
            // In RecommendationAdditionalDetails the type is fixed and the section shows only when
            // the entry's exercise has a real type. Any other mode shows it and locks all three
            // fields once the entry carries a recommendation.
            switch(mode)
            {
                case DataEntryMode.RecommendationAdditionalDetails:
                    IsVisible = !LogBookEntry.Exercise.Type.IsNone;
                    CanEditType = false;
                    CanEditDuration = IsVisible;
                    CanEditIntensity = IsVisible;
                    break;
                default:
                    IsVisible = true;
                    CanEditType = !LogBookEntry.HasRecommendation;
                    CanEditIntensity = !LogBookEntry.HasRecommendation;
                    CanEditDuration = !LogBookEntry.HasRecommendation;
                    break;
            }
        }

        private void LoadDataFromEntry()
        {
            // The flag stops each setter below from converting and writing a partly loaded state
            // back onto the entry.
            _isLoading = true;
            Duration = LogBookEntry.Exercise.Duration;
            IntensityType = LogBookEntry.Exercise.Intensity;

            var incomingType = LogBookEntry.Exercise.Type;
            // A list item with a matching title is reused, and AddType only marks it selected.
            // Otherwise a new selected item is built, and AddType inserts it before AddNew.
            var existingType = ExerciseTypes.FirstOrDefault(item => item.IsTextEqual(incomingType.Title));
            if (existingType == null)
            {
                existingType = new ExerciseTypeViewModel
                {
                    Text = incomingType.Title,
                    Selected = true,
                    Effect = incomingType.Effect
                };
            }
            AddType(existingType);
            Type = existingType;
            _isLoading = false;
        }

        private void UpdateEntry()
        {
            // Returns early while loading. Otherwise LogBookEntry must already be set, and its
            // Exercise is replaced by a new object built from the current type, duration and
            // intensity.
            if (_isLoading)
            {
                return;
            }
            LogBookEntry.Exercise = ViewModelConverter.Convert(this);
        }
    }
}
