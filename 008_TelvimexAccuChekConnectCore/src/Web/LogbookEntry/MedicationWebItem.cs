using Telvimex.AccuChekConnect.Core.Extensions.Strings;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    /// <summary>
    /// Medication Item whose content is one or more pre-defined medication names.
    /// </summary>
    public class MedicationWebItem
    {
        private readonly string _medicationDetails;

        private string _uuid;

        /// <summary>
        /// Medication details using the pre-defined medication item (selected in the clinical tool).
        /// </summary>
        /// <param name="medDetails">Pre-defined medication details </param>
        /// <param name="customMedicationDetails">Optional custom medication details</param>
        public MedicationWebItem(EMedicationDetails medDetails, string customMedicationDetails)
        {
            // A null medDetails leaves the details null, and customMedicationDetails is then
            // ignored.
            if (medDetails != null)
            {
                _medicationDetails = medDetails.Value();

                // The custom marker is replaced by the caller's text, which may itself be null or
                // empty. The comparison goes through EqualsIgnoreCase, not ordinal equality.
                if (medDetails.Value().EqualsIgnoreCase(EMedicationDetails.Custom.Value()))
                {
                    _medicationDetails = customMedicationDetails;
                }
            }
        }

        /// <summary>
        /// Medication details given by the name of the medication.
        /// </summary>
        /// <param name="medName">Name of the medication.</param>
        public MedicationWebItem(string medName)
        {
            // A null name leaves the details null.
            if (medName != null)
            {
                _medicationDetails = medName;
            }
        }

        public virtual string GetMedicationDetails()
        {
            return _medicationDetails;
        }

        public virtual string GetUuid()
        {
            return _uuid;
        }

        /// <summary>
        /// The index lets several medications under one base value get distinct identifiers.
        /// GetUuid returns null until this is called.
        /// </summary>
        public virtual void SetUuid(string uuid, int index)
        {
            _uuid = UUIDGenerator.GenerateMedicationUUID(uuid, index);
        }

        public sealed class EMedicationDetails
        {
            public string Value()
            {
                return value;
            }

            internal EMedicationDetails(string v)
            {
                value = v;
            }

            private readonly string value;

            /// <summary>
            /// Only these three instances exist outside this assembly, because the constructor is
            /// internal.
            /// </summary>
            public static readonly EMedicationDetails Custom = new EMedicationDetails("custom");
            public static readonly EMedicationDetails Asprin = new EMedicationDetails("Asprin");
            public static readonly EMedicationDetails Acetaminophen = new EMedicationDetails("Acetaminophen");
        }
    }
}
