/*
 * Maps a nullable insulin slot type to a fixed integer code: Bolus gives 1, Basal 2 and Other 3,
 * while null or any other enum value gives -1.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel.Converters
{
    public static class InsulinSlotTypeConverter
    {
        public static int ConvertSlotTypeToInt(InsulinSlotType? slotType)
        {
            if (slotType != null)
            {
                switch (slotType)
                {
                    case InsulinSlotType.Bolus:
                        return 1;
                    case InsulinSlotType.Basal:
                        return 2;
                    case InsulinSlotType.Other:
                        return 3;
                }
            }
            return -1;
        }
    }
}
