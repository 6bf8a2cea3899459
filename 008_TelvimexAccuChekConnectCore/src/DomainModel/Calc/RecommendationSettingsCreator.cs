using System;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    /// Helper class to create new instances of the <see cref="RecommendationSettings"/> class.
    /// </summary>
    public class RecommendationSettingsCreator
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RecommendationSettingsCreator"/> class.
        /// </summary>
        public RecommendationSettingsCreator(ITimeBlockRepository timeBlockRepository, IHealthStateRepository healthStateRepository, IBolusSettingsRepository bolusSettingsRepository)
        {
            this._timeBlockRepository = timeBlockRepository;
            this._healthStateRepository = healthStateRepository;
            this._bolusSettingsRepository = bolusSettingsRepository;
        }

        #endregion constructors

        #region members

        private readonly ITimeBlockRepository _timeBlockRepository;

        private readonly IHealthStateRepository _healthStateRepository;

        private readonly IBolusSettingsRepository _bolusSettingsRepository;

        #endregion members

        #region methods

        /// <summary>
        /// Creates new recommendation settings from the stored settings.
        /// </summary>
        /// <returns>Recommendation settings object.</returns>
        public RecommendationSettings Create()
        {
            // generate a one-time UUID
            string lbeUuid = Guid.NewGuid().ToString();
            // Every list is materialised now, so the settings hold a snapshot that later
            // repository changes do not alter.
            var exercises = _healthStateRepository.GetAllExerciseTypes().ToList();
            var healthStates = _healthStateRepository.GetAllHealthEvents().ToList();
            // The settings take their time stamp from the stored bolus settings, not from the
            // current time.
            var bolusSettings = _bolusSettingsRepository.GetBolusSettings();
            var timeBlocks = _timeBlockRepository.GetTimeBlocks().ToList();

            // create new RecommendationSettings and prefill it
            var recSettings = new RecommendationSettings(bolusSettings.TimeStamp, lbeUuid, "rec-type", bolusSettings,
                                                            timeBlocks, exercises, healthStates);
            return recSettings;
        }

        #endregion methods
    }
}
