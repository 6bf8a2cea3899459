/*
 * Holds one blood pressure reading as a systolic and a diastolic value fixed at construction, plus
 * two identifiers that stay null until SetUuid derives both from a single base id through
 * UUIDGenerator.
 */
namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    /// <summary>
    /// Blood pressure (systolic and diastolic) StatementItem used by the FHIR clients
    /// like in the dump log, data transfer upload process.
    /// </summary>
    public class BloodPressureWebItem
    {
        private readonly decimal mBloodPressureSystolic;

        private readonly decimal mBloodPressureDiastolic;

        private string uuidSystolic;

        private string uuidDiastolic;

        public BloodPressureWebItem(decimal mBloodPressureSystolic, decimal mBloodPressureDiastolic)
        {
            this.mBloodPressureSystolic = mBloodPressureSystolic;
            this.mBloodPressureDiastolic = mBloodPressureDiastolic;
        }

        public virtual decimal GetBloodPressureSystolic()
        {
            return mBloodPressureSystolic;
        }

        public virtual decimal GetBloodPressureDiastolic()
        {
            return mBloodPressureDiastolic;
        }

        public virtual string GetUuidSystolic()
        {
            return uuidSystolic;
        }

        public virtual string GetUuidDiastolic()
        {
            return uuidDiastolic;
        }

        /// <summary>
        /// Both identifiers come from the same base id but through separate generator methods, one
        /// per value; a later call replaces both.
        /// </summary>
        public virtual void SetUuid(string uuid)
        {
            uuidSystolic = UUIDGenerator.GenerateBPSystolicUUID(uuid);
            uuidDiastolic = UUIDGenerator.GenerateBPDiastolicUUID(uuid);
        }
    }
}
