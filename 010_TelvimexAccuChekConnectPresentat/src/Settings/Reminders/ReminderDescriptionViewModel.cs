/*
 * Wraps a reminder for a list row with its time text, name and weekday flags; only Enabled writes
 * back, pushing each change into the wrapped reminder.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    public class ReminderDescriptionViewModel : ViewModelBase
    {
        private bool _enabled;

        public IReminder Reminder { get; set; }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                // Reminder must be set before Enabled is assigned, since the setter calls into it.
                Reminder.SetEnabled(value);
                RaiseAndSetIfChanged(ref _enabled, value, "Enabled");
            }
        }

        public string Timestamp { get; set; }

        public string Name { get; set; }

        public bool Monday { get; set; }

        public bool Tuesday { get; set; }

        public bool Wednesday { get; set; }

        public bool Thursday { get; set; }

        public bool Friday { get; set; }

        public bool Saturday { get; set; }

        public bool Sunday { get; set; }
    }
}
