/*
 * Parses text into a weight. The static overload takes the unit from the caller, and the instance
 * overload reads the user's weight unit at each call and hands off to it.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Weight
{
    public class StringToWeightConverter
    {
        private readonly IUserSettings _userSettings;

        public StringToWeightConverter(IUserSettings userSettings)
        {
            _userSettings = userSettings;
        }

        public Core.DomainModel.Weight ConvertToWeight(string value)
        {
            return StringToWeightConverter.ConvertToWeight(value, _userSettings.WeightUnit);
        }

        public static Core.DomainModel.Weight ConvertToWeight(string value, WeightUnit displayUnit)
        {
            decimal valueAsDecimal;
            // TryParse uses the current culture. Text that fails to parse, including null or
            // empty, yields null instead of throwing, unlike the decimal parsing used for bG.
            bool success = decimal.TryParse(value, out valueAsDecimal);
            if (!success)
            {
                return null;
            }
            
            return new Core.DomainModel.Weight(valueAsDecimal, displayUnit);
        }
    }
}
