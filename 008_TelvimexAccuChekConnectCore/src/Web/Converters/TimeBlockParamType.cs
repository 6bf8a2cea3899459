/*
 * Names the parameters of a time block: start, end, BG limits, and the parts of the sensitivity
 * and carbohydrate ratios.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Converters
{
    public enum TimeBlockParamType
    {
        START,
        END,
        BG_HIGH,
        BG_LOW,
        INSULIN_SENSITIVITY_INSULIN,
        INSULIN_SENSITIVITY_BG,
        CARB_RATIO_INSULIN,
        CARB_RATIO_CARB
    }
}
