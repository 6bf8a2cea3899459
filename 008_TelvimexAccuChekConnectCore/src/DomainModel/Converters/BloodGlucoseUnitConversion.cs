using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Converters
{
    /// <summary>
    /// Blood glucose unit conversion calculations.
    /// </summary>
    public static class BloodGlucoseUnitConversion
    {
        /// <summary>
        /// Scale for mg/dL.
        /// </summary>
        /// <remarks>
        /// Use when formatting for display. See <see cref="Delta.ScaledToMgdl(Int32)"/>.
        /// </remarks>
        public const int MgdlScale = 0;

        /// <summary>
        /// Scale for mmol/L.
        /// </summary>
        /// <remarks>
        /// Use when formatting for display. See <see cref="Delta.ScaledToMmoll(Int32)"/>.
        /// </remarks>
        public const int MmollScale = 1;

        /// <summary>
        /// Conversion: 1 mg/dL = 0.1 mg/dL
        /// </summary>
        public static readonly Decimal ConversionMgdl = 0.1M;

        /// <summary>
        /// Conversion: 1 mmol/L = 18.02 mg/dL
        /// </summary>
        public static readonly Decimal ConversionMmoll = 18.02M;
    }
}
