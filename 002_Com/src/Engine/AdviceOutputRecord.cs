/*
 * Holds one bolus advice as the Java peer reads it: a contents bitmask, ten float values and a
 * stored CRC. BolusAdviceEngine.Compute calls Init first, so a failed computation leaves zeros
 * rather than an earlier advice. Only on success does it copy its values in through the Set*
 * methods. In every case it then stores GetCalculatedCrc through SetCrc. GetCalculatedCrc
 * serializes the record with BuildByteArray and checksums it with RecordCrc. Any setter or public
 * field written after SetCrc makes the stored CRC disagree with the calculated one.
 */
using System.Collections.Generic;

namespace Com.Telvimex.Reusable.Application.Engine
{
    /// <summary>
    /// Java side of com.telvimex.reusable.application.AdvRec_OUT: the engine's advice. The engine
    /// overwrites every value and closes the record with its CRC.
    /// </summary>
    [Java.Interop.JavaPeer("com/telvimex/reusable/application/AdvRec_OUT")]
    public sealed class AdviceOutputRecord
    {
        // RecordContents bits, as the binding's RECORD_CONTENTS_* constants.
        public const short RecordContentsRecommendedCorrectionBolus = 1;
        public const short RecordContentsRecommendedMealBolus = 2;
        public const short RecordContentsRecommendedTotalBolus = 4;
        public const short RecordContentsCarbSuggestion = 8;
        public const short RecordContentsCurrentTarget = 16;
        public const short RecordContentsCorrectionMealIncrease = 32;
        public const short RecordContentsCorrectionDeltaBg = 64;
        public const short RecordContentsCurrentlyAllowedBg = 128;
        public const short RecordContentsCurrentDeltaBg = 256;
        /// <summary>
        /// Each bit is a distinct power of two, so several values are marked at once by OR-ing
        /// them. For example, correction plus total bolus gives 1 | 4 = 5.
        /// </summary>
        public const short RecordContentsMaxAllowedBg = 512;

        /// <summary>
        /// Bitmask of the RecordContents* constants. A value counts as advised only when its bit is
        /// set; the value fields themselves stay 0 otherwise.
        /// </summary>
        private short _recordContents;
        private float _recommendedCorrectionBolus;
        private float _recommendedMealBolus;
        private float _recommendedTotalBolus;
        private float _carbSuggestion;
        private float _currentTarget;
        private float _correctionMealIncrease;
        /// <summary>
        /// Stored checksum as set by SetCrc. It is not recomputed on read and is not part of
        /// BuildByteArray.
        /// </summary>
        private short _crc;

        // Fields the Java class exposes by name.
        public float correction_delta_bG;
        public float current_delta_bG;
        public float currently_allowed_bG;
        public float max_allowed_bG;

        /// <summary>
        /// All fields start at zero, the same state Init restores.
        /// </summary>
        public AdviceOutputRecord()
        {
        }

        public short GetRecordContents() { return _recordContents; }
        public void SetRecord_contents(short value) { _recordContents = value; }
        public float GetRecommendedCorrectionBolus() { return _recommendedCorrectionBolus; }
        public void SetRecommended_correction_bolus(float value) { _recommendedCorrectionBolus = value; }
        public float GetRecommendedMealBolus() { return _recommendedMealBolus; }
        public void SetRecommended_meal_bolus(float value) { _recommendedMealBolus = value; }
        public float GetRecommendedTotalBolus() { return _recommendedTotalBolus; }
        public void SetRecommended_total_bolus(float value) { _recommendedTotalBolus = value; }
        public float GetCarbSuggestion() { return _carbSuggestion; }
        public void SetCarb_suggestion(float value) { _carbSuggestion = value; }
        public float GetCurrentTarget() { return _currentTarget; }
        public void SetCurrent_target(float value) { _currentTarget = value; }
        public float GetCorrectionMealIncrease() { return _correctionMealIncrease; }
        public void SetCorrection_meal_increase(float value) { _correctionMealIncrease = value; }
        public float GetCorrectionDeltabG() { return correction_delta_bG; }
        public void SetCorrection_delta_bG(float value) { correction_delta_bG = value; }
        public float GetCurrentlyAllowedbG() { return currently_allowed_bG; }
        public void SetCurrently_allowed_bG(float value) { currently_allowed_bG = value; }
        public float GetCurrentDeltabG() { return current_delta_bG; }
        public void SetCurrent_delta_bG(float value) { current_delta_bG = value; }
        public float GetMaxAllowedbG() { return max_allowed_bG; }
        public void SetMax_allowed_bG(float value) { max_allowed_bG = value; }
        /// <summary>
        /// Matches GetCalculatedCrc only if nothing changed since the last SetCrc.
        /// </summary>
        public short GetCrc() { return _crc; }
        public void SetCrc(short value) { _crc = value; }

        /// <summary>
        /// Clears the advice before a computation fills it.
        /// </summary>
        public void Init()
        {
            // Zeroes all twelve fields, the CRC included, so the caller must set the CRC again
            // after filling the values.
            _recordContents = 0;
            _recommendedCorrectionBolus = 0;
            _recommendedMealBolus = 0;
            _recommendedTotalBolus = 0;
            _carbSuggestion = 0;
            _currentTarget = 0;
            _correctionMealIncrease = 0;
            correction_delta_bG = 0;
            currently_allowed_bG = 0;
            current_delta_bG = 0;
            max_allowed_bG = 0;
            _crc = 0;
        }

        /// <summary>
        /// The record in the byte order its CRC covers: contents, then the values, each little
        /// endian. The CRC itself is not part of it.
        /// </summary>
        public sbyte[] BuildByteArray()
        {
            // Layout is 2 bytes of contents plus 10 floats of 4 bytes, 42 bytes in all. Reordering
            // the array below changes every CRC.
            var bytes = new List<sbyte>();
            // Low byte first, then high byte.
            RecordCrc.Add(bytes, _recordContents);
            foreach (float value in new[]
            {
                _recommendedCorrectionBolus, _recommendedMealBolus, _recommendedTotalBolus, _carbSuggestion,
                _currentTarget, _correctionMealIncrease, correction_delta_bG, currently_allowed_bG,
                current_delta_bG, max_allowed_bG
            })
            {
                // Each float adds its four IEEE 754 bytes, little endian.
                RecordCrc.Add(bytes, value);
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Recomputed from the current values on every call.
        /// </summary>
        public short GetCalculatedCrc()
        {
            // RecordCrc returns a ushort. The unchecked cast keeps the bit pattern, so 0xFFFF
            // becomes -1 and compares directly with the short stored CRC.
            return unchecked((short)RecordCrc.Calculate(BuildByteArray()));
        }
    }
}
