using System;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Converters
{
    /// <summary>
    /// Context flag extension methods.
    /// </summary>
    public static class ContextFlagConversion
    {
        /// <summary>
        /// Convert ContextFlag to backup value.
        /// </summary>
        /// <param name="target">Context Flag value</param>
        /// <returns>Backup string</returns>
        public static string ToBackup(this MeterReading.ContextFlag target)
        {
            // The enum name is written as is, so FromBackup parses it back to the same flag
            // through Enum.TryParse.
            return target.ToString();
        }

        /// <summary>
        /// Convert backup string to ContextFlag value.
        /// </summary>
        /// <param name="target">Context Flag string</param>
        /// <returns>ContextFlag</returns>
        public static MeterReading.ContextFlag? FromBackup(this string target)
        {
            // Null, empty or whitespace-only backup text counts as no flag rather than a parse
            // failure.
            if (string.IsNullOrWhiteSpace(target))
            {
                return MeterReading.ContextFlag.None;
            }

            // These spellings do not match the enum member names, so they are mapped by hand
            // before the generic parse.
            switch (target)
            {
                case "ReservedForFuture_use":
                    return MeterReading.ContextFlag.ReservedForFutureUse;
                case "corrupt_meter_reading":
                    return MeterReading.ContextFlag.CorruptMeterReading;
                case "(none)":
                    return MeterReading.ContextFlag.None;
            }

            MeterReading.ContextFlag parsedContextFlag;
            // Enum.TryParse here is case-sensitive and also accepts numeric strings such as "3".
            if (Enum.TryParse(target, out parsedContextFlag))
            {
                return parsedContextFlag;
            }

            // Unknown text also falls back to None, so this method never returns null despite its
            // nullable type.
            return MeterReading.ContextFlag.None;
        }
    }
}
