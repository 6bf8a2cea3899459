using Telvimex.AccuChekConnect.Core.DomainModel.Validation;
using Telvimex.AccuChekConnect.Localization.Errors;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// An insulin dose in units, with the insulin and the slot it was taken from. Empty when no dose
    /// is given.
    /// </summary>
    public class InsulinDose
    {
        /// <summary>One instance: callers tell "no insulin" by comparing with it.</summary>
        public static InsulinDose Empty { get; } = new InsulinDose(InsulinType.None, null, null);

        /// <summary>
        /// A dose must lie within InsulinRanges, bounds included; no dose is valid.
        /// </summary>
        public static ValidatorPair<InsulinDose>[] Validators
        {
            get
            {
                return new[]
                {
                    new ValidatorPair<InsulinDose>(DoseInRange,
                        () => string.Format(ErrorResources.ErrorInsulinDoseNotInRange, InsulinRanges.DoseLowerBound, InsulinRanges.DoseUpperBound))
                };
            }
        }

        public InsulinDose(InsulinType type, decimal? dose, InsulinSlotType? slotId = null)
        {
            Type = type;
            Dose = dose;
            SlotId = slotId;
        }

        public InsulinType Type { get; private set; }

        public decimal? Dose { get; private set; }

        public InsulinSlotType? SlotId { get; private set; }

        public bool HasValue
        {
            get { return Dose.HasValue; }
        }

        private static bool DoseInRange(InsulinDose insulin)
        {
            return insulin == null || !insulin.Dose.HasValue ||
                   (insulin.Dose.Value >= InsulinRanges.DoseLowerBound && insulin.Dose.Value <= InsulinRanges.DoseUpperBound);
        }
    }
}
