using Telvimex.AccuChekConnect.Core.Reminders;

namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    using System;
    using System.ComponentModel;
    using Core;
    using Core.DomainModel;
    using Core.Extensions;
    using Core.Navigation;
    using Core.Persistence;
    using Core.Utilities.Analytics;
    using Menu;
    using Newtonsoft.Json;

    /// <summary>
    /// Android variant whose screen state, the reminder built from the screen's fields, is saved
    /// and restored as JSON.
    /// </summary>
    public class AndroidConfigureReminderViewModel : ConfigureReminderViewModel, IAcceptData<IReminder>, IHasTimestamp, INotifyPropertyChanged, ISerializeState
    {
        private IRingtoneProvider _provider;

        public AndroidConfigureReminderViewModel(
            IMenuViewModelFactory menuViewModelFactory,
            IApplicationNavigator appNavigator,
            IRemindersNavigator navigator,
            IRingtoneProvider toneProvider,
            IReminderRepository reminderRepository,
            IReminderScheduler reminderScheduler,
            IAlarmBuilder alarmBuilder,
            IEventTracker eventTracker)
            : base(menuViewModelFactory, appNavigator, navigator, toneProvider, reminderRepository, reminderScheduler, alarmBuilder, eventTracker)
        {
            _provider = toneProvider;
        }

        string ISerializeState.GetSerializedState()
        {
            // The reminder is built from the screen's fields, so unsaved edits are kept. Type names
            // are written into the JSON so the concrete reminder type can be rebuilt from the
            // interface.
            return JsonConvert.SerializeObject(_converter.FromViewModel(this), new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects });
        }

        void ISerializeState.DeserializeStateFrom(String serializedState)
        {
            // Restores through SetData so the tone and fields are rebuilt the same way as on first
            // load.
            JsonConvert.DeserializeObject<IReminder>(serializedState, new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Objects
            })
            .Maybe(reminder => SetData(reminder));
        }

        public override void SetData(IReminder other)
        {
            base.SetData(other);

            // The tone name is looked up from the ringtone provider rather than taken from a
            // preset list.
            Tone = new ToneViewModel { Name = GetRingtoneNameByUri(other.GetToneUri()), ToneUrl = other.GetToneUri() };
        }


        public String GetRingtoneNameByUri(Uri uri)
        {
            return _provider.GetRingtoneNameByUri(uri);
        }
    }
}
