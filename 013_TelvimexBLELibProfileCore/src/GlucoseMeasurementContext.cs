/*
 * Holds the optional context that can accompany a glucose reading: carbohydrate intake, meal
 * timing, tester, health state, exercise duration and intensity, medication with its units, HbA1c,
 * a sequence number and extended flags. All of it lives in private DataMember fields, so a
 * DataContract serializer carries the whole object, including the nested ExerciseDuration. The
 * virtual accessors read and write the fields directly. Only ExerciseDuration.SetDuration applies
 * a limit; every other setter stores its argument as given.
 */
using System.Runtime.Serialization;


namespace Telvimex.BLELib.Profile.Core
{
    [DataContract]
    public class GlucoseMeasurementContext : IData
    {
        /// <summary>
        /// Backed by short; 0 is the reserved value, and it is also what an unset field holds.
        /// </summary>
        public enum CarbohydrateID : short
        {
            ReservedForFutureUse = 0x0000,
            Breakfast = 0x0001,
            Lunch = 0x0002,
            Dinner = 0x0003,
            Snack = 0x0004,
            Drink = 0x0005,
            Supper = 0x0006,
            Brunch = 0x0007,
        }

        public enum Meal : short
        {
            ReservedForFutureUse = 0x0000,
            BeforeMeal = 0x0001,
            AfterMeal = 0x0002,
            Fasting = 0x0003,
            Casual = 0x0004,
            BedTime = 0x0005,
            /// <summary>
            /// Preprandial, Postprandial and Bedtime are aliases with the same values as
            /// BeforeMeal, AfterMeal and BedTime, so they compare equal and cannot be told apart
            /// once stored.
            /// </summary>
            Preprandial = BeforeMeal,
            Postprandial = AfterMeal,
            Bedtime = BedTime,
            /// <summary>
            /// NotApplicable equals ReservedForFutureUse, which is 0, and 0 is also the value of a
            /// Meal field that was never set.
            /// </summary>
            NotApplicable = ReservedForFutureUse
        }

        public enum Tester : short
        {
            ReservedForFutureUse = 0x0000,
            Self = 0x0001,
            HealthCareProfessional = 0x0002,
            LabTest = 0x0003,
            /// <summary>
            /// 0x000F is the value-not-available marker; the values between 3 and 0x000F have no
            /// named member.
            /// </summary>
            TesterValueNotAvailable = 0x000F
        }

        public enum Health : short
        {
            ReservedForFutureUse = 0x0000,
            MinorHealthIssues = 0x0001,
            MajorHealthIssues = 0x0002,
            DuringMenses = 0x0003,
            UnderStress = 0x0004,
            NoHealthIssues = 0x0005,
            HealthValueNotAvailable = 0x000F
        }

        /// <summary>
        /// Wraps a duration in seconds as its own serialized contract. It is held by reference in
        /// mExeDuration, so a context may carry none (null).
        /// </summary>
        [DataContract]
        public class ExerciseDuration
        {
            /// <summary>
            /// Cap for the duration: 0xFFFF, or 65535, the largest unsigned 16-bit value.
            /// </summary>
            internal const int Overrun = 0xFFFF;
            [DataMember] private int mDurationInSec;

            public ExerciseDuration()
            {
            }

            /// <summary>
            /// Stores the argument unchanged; unlike SetDuration, it does not cap at Overrun, so
            /// 70000 stays 70000.
            /// </summary>
            public ExerciseDuration(int duration)
            {
                mDurationInSec = duration;
            }

            public virtual void SetDuration(int duration)
            {
                // Clamps at Overrun: 70000 and 65535 both store 65535, while 120 stores 120.
                // Values below zero are not touched and pass through.
                if (duration >= Overrun)
                {
                    mDurationInSec = Overrun;
                }
                else
                {
                    mDurationInSec = duration;
                }
            }

            public virtual int GetDuration()
            {
                return mDurationInSec;
            }
        }

        public enum MedicationID : short
        {
            ReservedForFutureUse = 0x0000,
            RapidActingInsulin = 0x0001,
            ShortActingInsulin = 0x0002,
            IntermediateActingInsulin = 0x0003,
            LongActingInsulin = 0x0004,
            PreMixedInsulin = 0x0005
        }

        public enum MedicationValueUnits : short
        {
            Kilograms = 0x0000,
            Liters = 0x0001
        }

        /// <summary>
        /// Stored as given; no code here reads individual bits from it.
        /// </summary>
        [DataMember] private int mExtendedFlags;

        [DataMember] private CarbohydrateID mCarbohydrateID;

        [DataMember] private float mHbA1c;

        [DataMember] private ExerciseDuration mExeDuration;
        [DataMember] private Health mHealth;

        [DataMember] private Meal mMeal;

        [DataMember] private float mMedication;
        [DataMember] private MedicationID mMedicationID;

        /// <summary>
        /// A byte, so the setter accepts 0 to 255 with no further range check.
        /// </summary>
        [DataMember] private byte mExerciseIntensity;

        [DataMember] private double mCarbohydrate;

        [DataMember] private int mSequenceNo;

        /// <summary>
        /// Units of the amount in mMedication. A fresh instance reports 0, which is Kilograms.
        /// </summary>
        [DataMember] private MedicationValueUnits mUnits;
        [DataMember] private Tester mTester;

        public virtual int GetSequenceNo()
        {
            return mSequenceNo;
        }

        public virtual void SetSequenceNo(int sequenceNo)
        {
            mSequenceNo = sequenceNo;
        }

        public virtual int GetExtendedFlags()
        {
            return mExtendedFlags;
        }

        public virtual void SetExtendedFlags(int extendedFlags)
        {
            mExtendedFlags = extendedFlags;
        }

        public virtual CarbohydrateID GetCarbohydrateID()
        {
            return mCarbohydrateID;
        }

        public virtual void SetCarbohydrateID(CarbohydrateID carbohydrateID)
        {
            mCarbohydrateID = carbohydrateID;
        }

        public virtual double GetCarbohydrate()
        {
            return mCarbohydrate;
        }

        public virtual void SetCarbohydrate(double carbohydrate)
        {
            mCarbohydrate = carbohydrate;
        }

        public virtual Meal GetMeal()
        {
            return mMeal;
        }

        public virtual void SetMeal(Meal meal)
        {
            mMeal = meal;
        }

        public virtual Tester GetTester()
        {
            return mTester;
        }

        public virtual void SetTester(Tester tester)
        {
            mTester = tester;
        }

        public virtual Health GetHealth()
        {
            return mHealth;
        }

        public virtual void SetHealth(Health health)
        {
            mHealth = health;
        }

        /// <summary>
        /// Returns the held ExerciseDuration object itself, not a copy, so calling SetDuration on
        /// it changes this context.
        /// </summary>
        public virtual ExerciseDuration GetExeDuration()
        {
            return mExeDuration;
        }

        public virtual void SetExerciseDuration(ExerciseDuration exeDuration)
        {
            mExeDuration = exeDuration;
        }

        public virtual byte GetExerciseIntensity()
        {
            return mExerciseIntensity;
        }

        public virtual void SetExerciseIntensity(byte exerciseIntensity)
        {
            mExerciseIntensity = exerciseIntensity;
        }

        public virtual MedicationID GetMedicationID()
        {
            return mMedicationID;
        }

        public virtual void SetMedicationID(MedicationID medicationID)
        {
            mMedicationID = medicationID;
        }

        public virtual float GetMedication()
        {
            return mMedication;
        }

        public virtual void SetMedication(float medication)
        {
            mMedication = medication;
        }

        public virtual MedicationValueUnits GetMedicationValueUnits()
        {
            return mUnits;
        }

        public virtual void SetMedicationValueUnits(MedicationValueUnits units)
        {
            mUnits = units;
        }

        public virtual float GetHbA1c()
        {
            return mHbA1c;
        }

        public virtual void SetHbA1c(float hbA1c)
        {
            mHbA1c = hbA1c;
        }
    }
}
