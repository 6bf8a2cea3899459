/*
 * Lists seven bolus calculator conditions as enum values, numbered by default from zero upward.
 */
namespace Telvimex.AccuChekConnect.BolusCalculator
{
    public enum BolusCalculatorError
    {
        I_ERROR_CODE_RETURNED,
        I_ALLOWED_BG_CALC_OVERFLOW,
        I_BG_RECORD_EXPIRE_TIME,
        I_BOLUS_CALC_EXCEEDED,
        I_BOLUS_NO_BG,
        I_MAX_BOLUS_HIGH,
        W_BOLUS_ADVICE_DATA_RESET
    }
}
