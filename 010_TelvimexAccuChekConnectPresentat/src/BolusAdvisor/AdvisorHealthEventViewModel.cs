/*
 * Wraps one HealthEvent for display and editing in the bolus advisor. It reads and writes the
 * event's Effect in place and exposes the same instance through EventForPersistance for saving.
 * EventValue shows the effect with an explicit sign, and EventUnit holds the localized percent
 * sign.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    /// <summary>
    ///     ViewModel for bolus advisor health event
    /// </summary>
    public class AdvisorHealthEventViewModel : ViewModelBase
    {
        private HealthEvent _event;

        public AdvisorHealthEventViewModel(HealthEvent @event)
        {
            EventUnit = AppResources.PercentSign;
            _event = @event;
        }

        public string EventTitle { get { return _event.Title; } }

        public string EventUnit { get; private set; }

        public int Value
        {
            get { return _event.Effect; }
            set
            {
                _event.Effect = value;
                RaisePropertyChanged("Value");
                // EventValue is derived from Effect, so it must be refreshed along with Value.
                RaisePropertyChanged("EventValue");
            }
        }

        public string EventValue
        {
            get
            {
                // For example, 15 shows "+15", 0 shows "0" and -20 shows "-20".
                return _event.Effect > 0
                    ? string.Format("+{0}", _event.Effect)
                    : string.Format("{0}", _event.Effect);
            }
        }

        public HealthEvent EventForPersistance { get { return _event; } }
    }
}
