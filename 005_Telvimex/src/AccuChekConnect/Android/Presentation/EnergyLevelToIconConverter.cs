using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// The icon of an energy level, one per level from one to five; no level gets the plain
    /// energy-level icon.
    /// </summary>
    public static class EnergyLevelToIconConverter
    {
        public static int Convert(EnergyLevelType level)
        {
            switch (level)
            {
                case EnergyLevelType.One:
                    return Resource.Drawable.ic_latestdetails_energylevel_newlevel0;
                case EnergyLevelType.Two:
                    return Resource.Drawable.ic_latestdetails_energylevel_newlevel1;
                case EnergyLevelType.Three:
                    return Resource.Drawable.ic_latestdetails_energylevel_newlevel2;
                case EnergyLevelType.Four:
                    return Resource.Drawable.ic_latestdetails_energylevel_newlevel3;
                case EnergyLevelType.Five:
                    return Resource.Drawable.ic_latestdetails_energylevel_newlevel4;
                default:
                    return Resource.Drawable.ic_formDataEnergyLevel;
            }
        }
    }
}
