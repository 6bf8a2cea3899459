using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Converters
{
    /// <summary>
    /// Carbohydrate unit converter.
    /// </summary>
    public static class CarbsUnitConversion
    {
        /// <summary>
        /// Conversion: 1 Grams = 0.1 Gram
        /// </summary>
        public static readonly Decimal ConversionGrams = 0.1M;

        /// <summary>
        /// Conversion: 1 Grams = 12 BE
        /// </summary>
        public static readonly Decimal ConversionBe = 12;

        /// <summary>
        /// Conversion: 1 Grams = 15 CE
        /// </summary>
        public static readonly Decimal ConversionCe115 = 15;

        /// <summary>
        /// Conversion: 1 Grams = 20 CE
        /// </summary>
        public static readonly Decimal ConversionCe120 = 20;

        /// <summary>
        /// Conversion: 1 Grams = 12 CE
        /// </summary>
        public static readonly Decimal ConversionCe112 = 12;

        /// <summary>
        /// Conversion: 1 Grams = 10 BW
        /// </summary>
        public static readonly Decimal ConversionBw = 10;

        /// <summary>
        /// Conversion: 1 Grams = 15 CB
        /// </summary>
        public static readonly Decimal ConversionCb = 15;

        /// <summary>
        /// Conversion: 1 Grams = 10 KE
        /// </summary>
        public static readonly Decimal ConversionKe = 10;

        /// <summary>
        /// Conversion: 1 Grams = 20 PTGL
        /// </summary>
        public static readonly Decimal ConversionPtgl = 20;
    }
}
