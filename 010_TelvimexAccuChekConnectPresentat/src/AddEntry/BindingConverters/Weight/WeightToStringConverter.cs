/*
 * Formats a weight for display in the user's weight unit, read at each call, handing the
 * formatting to the core weight converter.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Weight
{
    public class WeightToStringConverter
    {
        private readonly IUserSettings _userSettings;

        public WeightToStringConverter(IUserSettings userSettings)
        {
            _userSettings = userSettings;
        }

        public string ConvertToString(Core.DomainModel.Weight weight)
        {
            return Core.Presentation.Converters.WeightConverter.ConvertToDisplay(weight, _userSettings.WeightUnit);
        }
    }
}
