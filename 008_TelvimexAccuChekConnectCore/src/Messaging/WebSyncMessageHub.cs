/*
 * Turns logbook and bolus events published on the TinyMessenger hub into calls that queue records
 * for web synchronization. Five subscriptions are taken in the constructor and released together
 * in Dispose, which is virtual so subclasses can extend the release. Single entries are queued by
 * Uuid with an operation type, and imported batches are passed on whole. A bolus settings change
 * is timestamped and saved before it is queued.
 */
using System;
using Telvimex.AccuChekConnect.Core.CustomAttributes;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    [MessageHub]
    public class WebSyncMessageHub : IDisposable
    {
        private readonly IWebSync _webSync;

        private readonly IBolusSettingsRepository _bolusSettingsRepository;

        private readonly IDisposable _entryDeletedSubscription;

        private readonly IDisposable _entrySavedSubscription;

        private readonly IDisposable _multipleEntriesSavedSubscription;

        private readonly IDisposable _advisorSettingsChangedSubscription;

        private readonly IDisposable _recommendationSavedSubscription;

        public WebSyncMessageHub(ITinyMessengerHub messenger, IWebSync webSync, IBolusSettingsRepository bolusSettingsRepository)
        {
            _webSync = webSync;
            _bolusSettingsRepository = bolusSettingsRepository;

            _entryDeletedSubscription = messenger.Subscribe<LogBookEntryDeletedMessage>(LogBookEntryDeletedAction);
            _entrySavedSubscription = messenger.Subscribe<LogbookEntrySavedMessage>(LogBookEntrySavedAction);
            _multipleEntriesSavedSubscription = messenger.Subscribe<LogBookEntriesImportedMessage>(LogBookEntriesImported);
            _advisorSettingsChangedSubscription = messenger.Subscribe<BolusAdvisorSettingsChangedMessage>(BolusSettingsChangedAction);
            _recommendationSavedSubscription = messenger.Subscribe<BolusRecommendationSavedMessage>(BolusRecommendationSavedAction);
        }

        public virtual void Dispose()
        {
            _entryDeletedSubscription.Dispose();
            _entrySavedSubscription.Dispose();
            _multipleEntriesSavedSubscription.Dispose();
            _advisorSettingsChangedSubscription.Dispose();
            _recommendationSavedSubscription.Dispose();
        }

        private void LogBookEntryDeletedAction(LogBookEntryDeletedMessage message)
        {
            // Only the entry's Uuid is passed on, paired with the Delete operation.
            _webSync.AddLogbookEntry(message.LogBookEntry.Uuid, WebRecord.OperationType.Delete);
        }

        private void LogBookEntrySavedAction(LogbookEntrySavedMessage message)
        {
            // A saved entry is queued by its Uuid with the New operation type.
            _webSync.AddLogbookEntry(message.Content.Uuid, WebRecord.OperationType.New);
        }

        private void LogBookEntriesImported(LogBookEntriesImportedMessage message)
        {
            // The imported content is passed on as a single call rather than queued entry by
            // entry.
            _webSync.AddLogBookEntries(message.Content);
        }

        private void BolusSettingsChangedAction(BolusAdvisorSettingsChangedMessage message)
        {
            // AddBolusSettings takes no arguments, so the updated timestamp is saved to the
            // repository before the sync is queued. Reversing the order would queue the settings
            // before the new timestamp is stored.
            var bolusSettings = _bolusSettingsRepository.GetBolusSettings();
            bolusSettings.TimeStamp = DateTimeWrapper.Now;
            _bolusSettingsRepository.SaveBolusSettings(bolusSettings);

            _webSync.AddBolusSettings();
        }

        private void BolusRecommendationSavedAction(BolusRecommendationSavedMessage message)
        {
            // Only the entry's Uuid is forwarded to identify the recommendation to queue.
            _webSync.AddBolusRecommendation(message.LogBookEntry.Uuid);
        }
    }
}
