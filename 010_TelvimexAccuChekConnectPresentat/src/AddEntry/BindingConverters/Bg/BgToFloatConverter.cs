/*
 * Turns a blood glucose reading into a float in a display unit. The instance overload reads the
 * unit from user settings at each call and hands off to the static overload, which takes the unit
 * from the caller.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Bg
{
    public class BgToFloatConverter
    {
        private readonly IUserSettings _userSettings;

        public BgToFloatConverter(IUserSettings userSettings)
        {
            _userSettings = userSettings;
        }

        public float Convert(Core.DomainModel.Bg input)
        {
            return Convert(input, _userSettings.BgUnit);
        }

        public static float Convert(Core.DomainModel.Bg input, BloodGlucoseUnit displayUnit)
        {
            // A missing reading yields 0 rather than throwing, so a caller cannot tell an absent
            // reading from a zero one.
            if(input == null)
            {
                return 0;
            }

            switch (displayUnit)
            {
                case BloodGlucoseUnit.MilligramsPerDeciliter:
                    return System.Convert.ToSingle(input.ValueInMgdl());
                case BloodGlucoseUnit.MillimolesPerLiter:
                    return System.Convert.ToSingle(input.ValueInMmoll());
                default:
                    // Any unit other than the two handled ones throws.
                    throw new System.Exception("Unrecognized bG unit in use.");
            }
        }
    }
}
