/*
 * Wraps one RegisteredMeter for display, exposing its identity and web-registration fields as
 * read-only properties that read the meter on every access. As a result, later changes to that
 * same meter object show through without rebuilding the wrapper.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration;

namespace Telvimex.AccuChekConnect.Presentation.Settings.MeterRegistration
{
    public class MeterInfoViewModel : ViewModelBase
    {
        private readonly RegisteredMeter _meter;
        
        public MeterInfoViewModel(RegisteredMeter meter)
        {
            _meter = meter;
        }       

        public string MacAddress => _meter.MacAddress;

        /// <summary>
        /// The long model name is also what the registration screens send as the product's model
        /// name.
        /// </summary>
        public string ModelName => _meter.GetLongModelName();

        public string ModelNumber => _meter.ModelNumber;

        public string SerialNumber => _meter.SerialNumber;

        public bool IsRegistered => _meter.RegisteredWithWeb;

        public string RegisteredEmail => _meter.RegistrationEmail;

        public MeterRegistrationCountry RegisteredCountry => _meter.RegistrationCountry;

        public bool OptedIn => _meter.OptedIn;
    }
}
