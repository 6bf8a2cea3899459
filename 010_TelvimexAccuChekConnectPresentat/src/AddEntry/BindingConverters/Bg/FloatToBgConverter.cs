/*
 * Builds a blood glucose reading from a float, tagging it with the bG unit from user settings,
 * read at each call.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Bg
{
    public class FloatToBgConverter
    {
        private readonly IUserSettings _userSettings;

        public FloatToBgConverter(IUserSettings userSettings)
        {
            _userSettings = userSettings;
        }

        public Core.DomainModel.Bg Convert(float value)
        {
            // The float-to-decimal cast throws OverflowException for NaN, infinity or values
            // outside decimal's range.
            return new Core.DomainModel.Bg((decimal) value, _userSettings.BgUnit);
        }
    }
}
