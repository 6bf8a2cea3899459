using System;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    /// <summary>
    /// For details see Command Response Table / Initialization Bolus Advice Input.
    /// </summary>
    public static class BolusCalculatorConstants
    {
        /// <summary>
        /// Return hex value
        /// </summary>
        /// <returns>Hex representation of 0</returns>
        public static short ReturnHexNotation()
        {
            // Always zero; the short return type means callers get 0 as a 16-bit value, not an
            // int.
            return 0x0000;
        }

        /// <summary>
        /// Default input values for the BC.
        /// </summary>
        public static class InputDefaults
        {
            /// <summary>
            /// Default value of unused SnackSize used as Bolus calculator Input.
            /// </summary>
            public const float SnackSize = 0.0f; // 0

            /// <summary>
            /// Default value of unused slowRise  used as Bolus calculator Input.
            /// </summary>
            public const float MealRise = 0.0f; // 0

            /// <summary>
            /// Default value of unused OffsetTime used as Bolus calculator Input.
            /// </summary>
            public static readonly TimeSpan OffsetTime = new TimeSpan(1, 0, 0); // 1 hour

            /// <summary>
            /// Default value of unused ActingTime used as Bolus calculator Input.
            /// </summary>
            public static readonly TimeSpan ActingTime = new TimeSpan(4, 0, 0); // 4 hours

            /// <summary>
            /// Start year use for the bolus calculator
            /// </summary>
            public const int StartYear = 2010;

            /// <summary>
            /// Value of unused CarbRatioCarb use by the bolus calculator as input
            /// </summary>
            public const int CarbRatioCarbsProxy = 10;

            /// <summary>
            /// Value of unused Carb Ratio Insulin use by the bolus calculator as input
            /// </summary>
            public const int CarbRatioInsulinProxy = 1;

            /// <summary>
            /// Convert year value to the value which can use in bolus calculator.
            /// </summary>
            /// <param name="thisYear">Current year</param>
            /// <returns>Value in year before converting into value for BolusCalculator</returns>
            public static short GetStartYear(int thisYear)
            {
                // Encodes the year as an offset from StartYear, e.g. 2016 becomes 6. Years before
                // 2010 give a negative value, and the cast to short silently wraps for differences
                // beyond 32767.
                return (short)(thisYear - StartYear);
            }
        }

        /// <summary>
        /// Defines all input errors which will be trough bolus calculator class
        /// </summary>
        public static class InputErrors
        {
            /// <summary>
            /// Bolus calculator no error
            /// </summary>
            public const ushort BcNoErrors = 0x0000;

            /// <summary>
            /// Bolus calculator SW Error - NULL_PTR
            /// </summary>
            public const ushort BcSwError = 0x0001;

            /// <summary>
            /// Bolus calculator Div By Zero Carb Suggestion
            /// </summary>
            public const ushort BcDivByZeroCarbSug = 0x0002;

            /// <summary>
            /// Bolus calculator Div By Zero Correction Bolus
            /// </summary>
            public const ushort BcDivByZeroCorrBolus = 0x0003;

            /// <summary>
            /// Bolus calculator Div By Zero Meal Bolus
            /// </summary>
            public const ushort BcDivByZeroMealBolus = 0x0004;

            /// <summary>
            /// Bolus calculator Div By Zero Carb Advice History
            /// </summary>
            public const ushort BcDivByZeroCarbHistory = 0x0005;

            /// <summary>
            /// Bolus calculator Div By Zero Insulin Advice History
            /// </summary>
            public const ushort BcDivByZeroInsHistory = 0x0006;

            /// <summary>
            /// Bolus calculator The record type of input record in total bolus is invalid.
            /// </summary>
            public const ushort BcInvalidRecTypeTotalBolus = 0x0007;

            /// <summary>
            /// Bolus calculator The record type of input record in carb suggestion is invalid.
            /// </summary>
            public const ushort BcInvalidRecTypeCarbSug = 0x0008;

            /// <summary>
            /// Bolus calculator The record type of input record in correction bolus is invalid.
            /// </summary>
            public const ushort BcInvalidRecTypeCorrBolus = 0x0009;

            /// <summary>
            /// Bolus calculator Corrupt input record in "Set Current Advice Record"
            /// </summary>
            public const ushort BcCorruptInputRecSetAdvRec = 0x000A;

            /// <summary>
            /// Bolus calculator negative carb suggestion
            /// </summary>
            public const ushort BcNegativeCarbSug = 0x000B;

            /// <summary>
            /// Bolus calculator Corrupt input record in "Set Total Bolus"
            /// </summary>
            public const ushort BcCorruptInputRecTotalBolus = 0x000C;

            /// <summary>
            /// Bolus calculator Corrupt input record in computaiton of "Carb Suggestion"
            /// </summary>
            public const ushort BcCorruptInputRecCarbSug = 0x000D;

            /// <summary>
            /// Bolus calculator Corrupt history record in "Set Bolus Advice History Record"
            /// </summary>
            public const ushort BcCorruptHistRecSetHistRec = 0x000E;

            /// <summary>
            /// Bolus calculator Corrupt history record in "Compute Correction Delta bG"
            /// </summary>
            public const ushort BcCorruptHistRecCorrDeltaBg = 0x000F;

            /// <summary>
            /// Bolus calculator History record overflow. BG_NUM_REC_CARB_ADVICE_HISTORY is too small.
            /// </summary>
            public const ushort BcHistoryRecOverflow = 0x0010;

            /// <summary>
            /// Bolus calculator Out of order age of history record
            /// </summary>
            public const ushort BcHistoryRecOutOfOrder = 0x0011;

            /// <summary>
            /// Bolus calculator DLL crc corrupt
            /// </summary>
            public const ushort BcDllCrcError = 0x0012;

            /// <summary>
            /// Bolus calculator Invalid input of bolus calculator
            /// </summary>
            public const ushort BcInvalidInputData = 0x0013;

            /// <summary>
            /// Bolus calculator Deactivated history record in "Compute Correction Delta bG"
            /// </summary>
            public const ushort BcDeactiveHistRecCorrDeltaBg = 0x0014;

            /// <summary>
            /// Bolus calculator Deactivated breakfast rise history record in "Compute Tempered Meal Increase"
            /// </summary>
            public const ushort BcDeactiveHistRecMealIncr = 0x0015;

            /// <summary>
            /// Bolus calculator The time/date record compared corruptly in "Compare Date" module
            /// </summary>
            public const ushort BcCorruptRecCompareDtOfRecs = 0x0016;

            /// <summary>
            /// Bolus calculator The current record is older than the most recent history record
            /// </summary>
            public const ushort BcCurrentRecOlderThanHistRec = 0x0017;

            /// <summary>
            /// Recommended total bolus execution failed
            /// </summary>
            public const ushort BcRecTotalBolusExecution = 0x0018;

            /// <summary>
            /// Carbohydrate suggestion execution failed
            /// </summary>
            public const ushort BcCarbSuggestionExecution = 0x0019;

            /// <summary>
            /// Return error as string or return Error not found.
            /// </summary>
            /// <param name="errorCode">int value of the erroCode</param>
            /// <returns> error as string or return Error not found.</returns>
            public static string GetError(ushort errorCode)
            {
                // Every case below must match one constant above; each text begins with the
                // decimal form of its code, so 0x000A reads "10 - ...". Keep both in step when
                // adding a code.
                switch (errorCode)
                {
                    // A zero code still yields a text, so callers cannot use the string alone to
                    // tell success from failure.
                    case BcNoErrors:
                        return "0 - No Error";

                    case BcSwError:
                        return "1 - Unexpected SW error - NULL PTR";

                    case BcDivByZeroCarbSug:
                        return "2 - Div by 0 in carb suggestion";

                    case BcDivByZeroCorrBolus:
                        return "3 - Div by 0 in correction bolus";

                    case BcDivByZeroMealBolus:
                        return "4 - Div by 0 in meal bolus";

                    case BcDivByZeroCarbHistory:
                        return "5 - Div by 0 in carb history";

                    case BcDivByZeroInsHistory:
                        return "6 - Div by 0 in insulin history";

                    case BcInvalidRecTypeTotalBolus:
                        return "7 - Invalid record type in total bolus ";

                    case BcInvalidRecTypeCarbSug:
                        return "8 - Invalid record type in carb suggestion";

                    case BcInvalidRecTypeCorrBolus:
                        return "9 - Invalid record type in correction bolus";

                    case BcCorruptInputRecSetAdvRec:
                        return "10 - Corrupt input record in set current advice record";

                    case BcNegativeCarbSug:
                        return "11 - Invalid negative carb suggestion ";

                    case BcCorruptInputRecTotalBolus:
                        return "12 - Corrupt input record in set total bolus";

                    case BcCorruptInputRecCarbSug:
                        return "13 - Corrupt input record in carb suggestion";

                    case BcCorruptHistRecSetHistRec:
                        return "14 - Corrupt history record in set bolus advice history record";

                    case BcCorruptHistRecCorrDeltaBg:
                        return "15 - Corrupt history record in compute correction delta bG";

                    case BcHistoryRecOverflow:
                        return "16 - Too many history record";

                    case BcHistoryRecOutOfOrder:
                        return "17 - History record age not increasing";

                    case BcDllCrcError:
                        return "18 - Code space corrupt";

                    case BcInvalidInputData:
                        return "19 - Invalid input data passed in";

                    case BcDeactiveHistRecCorrDeltaBg:
                        return "20 - Deactive history rec found in compute correction delta bG";

                    case BcDeactiveHistRecMealIncr:
                        return "21 - Deactive history rec found in compute meal increase";

                    case BcCorruptRecCompareDtOfRecs:
                        return "22 - Corrupt input or history record in comparison of date/time";

                    case BcCurrentRecOlderThanHistRec:
                        return "23 - Current record older than most recent history record";

                    case BcRecTotalBolusExecution:
                        return "24 - Computing recommended total bolus did not execute as expected";

                    case BcCarbSuggestionExecution:
                        return "25 - Computing carbohydrate suggestion did not execute as expected";

                    // Any code outside 0x0000 to 0x0019 lands here, including codes a newer
                    // advisor might return.
                    default:
                        return "Error not found";
                }
            }
        }
    }
}
