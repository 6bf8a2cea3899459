/*
 * Carries one glucose reading as a serializable data object: the concentration with its units,
 * sample location and type, sequence number, base time with an offset, a bit set of sensor status
 * flags, and an optional context. Every field is a private DataMember, so a DataContract
 * serializer round-trips the whole reading, including the nested context. The virtual get and set
 * pairs only read and write those fields, with no checks. The context flag and the context object
 * are set separately, so a caller must keep them in step itself.
 */
using System.Runtime.Serialization;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    [DataContract]
    public class GlucoseMeasurement : IData
    {
        /// <summary>
        /// Backed by short. A new instance holds 0 in its units field, which matches none of these
        /// named members until SetUnits is called.
        /// </summary>
        public enum GlucoseUnits : short
        {
            Invalid = -1,
            KgPerL = 1,
            MolPerL = 2
        }

        /// <summary>
        /// Values 0 to 4 and 0x000F are named, but any short can still be cast in and stored,
        /// because the setter does not check it.
        /// </summary>
        public enum SampleLocation : short
        {
            ReservedForFutureUse = 0x0000,
            Finger = 0x0001,
            AlternateSiteTest = 0x0002,
            Earlobe = 0x0003,
            ControlSolution = 0x0004,
            NotAvailable = 0x000F
        }

        public enum MeasurementType : short
        {
            ReservedForFutureUse = 0x0000,
            CapillaryWholeBlood = 0x0001,
            CapillaryPlasma = 0x0002,
            VenousWholeBlood = 0x0003,
            VenousPlasma = 0x0004,
            ArterialWholeBlood = 0x0005,
            ArterialPlasma = 0x0006,
            UndeterminedWholeBlood = 0x0007,
            UndeterminedPlasma = 0x0008,
            InterstitialFluid = 0x0009,
            ControlSolution = 0x000A,
            /// <summary>
            /// Both aliases share the value 0x000A with ControlSolution, so a stored value cannot
            /// tell the three apart, and they compare equal.
            /// </summary>
            ControlSolutionGeneral = ControlSolution,
            ControlSolutionProvidedWithMeter = ControlSolution
        }

        /// <summary>
        /// Bit masks for the int passed to SetSensorStatusAnnunciation: combine them with OR and
        /// test them with AND. For example, 0x0001 | 0x0002 = 0x0003 means battery low and sensor
        /// malfunction together.
        /// </summary>
        public static class SensorStatusAnnunciation
        {
            public const int DeviceBatteryLow = 0x0001;
            public const int SensorMalfunction = 0x0002;
            public const int SampleSizeForBloodInsufficient = 0x0004;
            public const int StripInsertionError = 0x0008;
            public const int StripTypeIncorrect = 0x0010;
            public const int SensorResultHigher = 0x0020;
            public const int SensorResultLower = 0x0040;
            public const int SensorTemperatureTooHigh = 0x0080;
            public const int SensorTemperatureTooLow = 0x0100;
            public const int StripWasPulledTooSoon = 0x0200;
            public const int GeneralDeviceFault = 0x0400;
            public const int TimeFault = 0x0800;
            /// <summary>
            /// Covers the top four bits of a 16-bit word, which no named flag uses.
            /// </summary>
            public const int ReservedForFuture = 0xF000;
        }

        //measurement fields
        [DataMember] private bool mContextInfoFollows;
        [DataMember] private GlucoseMeasurementContext mContext;
        [DataMember] private double mGlucoseConcentration;
        [DataMember] private MeasurementType mMeasurementType;

        [DataMember] private DateTimeWrapper mBaseTime;

        //fileds
        [DataMember] private GlucoseUnits mUnits;
        /// <summary>
        /// Holds the OR of SensorStatusAnnunciation bits; AND it against a mask to test one flag.
        /// </summary>
        [DataMember] private int mSensorStatusAnnunciation;
        [DataMember] private int mSequenceNumber;

        [DataMember] private SampleLocation mSampleLocation;
        /// <summary>
        /// Kept apart from mBaseTime; nothing here adds the offset to the base time, so readers
        /// combine the two themselves.
        /// </summary>
        [DataMember] private int mTimeOffset;

        public virtual GlucoseUnits GetUnits()
        {
            return mUnits;
        }

        public virtual void SetUnits(GlucoseUnits units)
        {
            mUnits = units;
        }

        public virtual int GetSequenceNumber()
        {
            return mSequenceNumber;
        }

        public virtual void SetSequenceNumber(int sequenceNumber)
        {
            mSequenceNumber = sequenceNumber;
        }

        public virtual DateTimeWrapper GetBaseTime()
        {
            return mBaseTime;
        }

        public virtual void SetBaseTime(DateTimeWrapper baseTime)
        {
            mBaseTime = baseTime;
        }

        public virtual int GetTimeOffset()
        {
            return mTimeOffset;
        }

        public virtual void SetTimeOffset(int timeoffset)
        {
            mTimeOffset = timeoffset;
        }

        public virtual double GetGlucoseConcentration()
        {
            return mGlucoseConcentration;
        }

        public virtual void SetGlucoseConcentration(double glucoseConcentration)
        {
            mGlucoseConcentration = glucoseConcentration;
        }

        public virtual MeasurementType GetMeasurementType()
        {
            return mMeasurementType;
        }

        public virtual void SetMeasurementType(MeasurementType measurementType)
        {
            mMeasurementType = measurementType;
        }

        public virtual SampleLocation GetSampleLocation()
        {
            return mSampleLocation;
        }

        public virtual void SetSampleLocation(SampleLocation sampleLocation)
        {
            mSampleLocation = sampleLocation;
        }

        public virtual int GetSensorStatusAnnunciation()
        {
            return mSensorStatusAnnunciation;
        }

        public virtual void SetSensorStatusAnnunciation(int sensorStatusAnnucation)
        {
            mSensorStatusAnnunciation = sensorStatusAnnucation;
        }

        public virtual bool IsContextInfoFollows()
        {
            return mContextInfoFollows;
        }

        /// <summary>
        /// Only sets the flag. It does not create or clear mContext, so IsContextInfoFollows can be
        /// true while GetContext returns null.
        /// </summary>
        public virtual void SetContexInfoFlow(bool contextInfoFollows)
        {
            mContextInfoFollows = contextInfoFollows;
        }

        public virtual void SetContext(GlucoseMeasurementContext ctx)
        {
            mContext = ctx;
        }

        public virtual GlucoseMeasurementContext GetContext()
        {
            return mContext;
        }
    }
}
