/*
 * Holds one logbook entry for the web layer. It bundles a timestamp with optional parts such as
 * meal, weight, exercise, blood pressure, insulin, medications, health states and notes, plus
 * device details and an indicator. The full constructor stores every part, then passes the entry's
 * uuid to the child items that keep their own ids. As a result, a child only gets its id once it
 * is attached to an entry. Getters return the stored references unchanged, and only the device
 * numbers and the indicator can change after construction.
 */
using System;
using System.Collections.Generic;

using Telvimex.AccuChekConnect.Core.Web.Api;
using Telvimex.PclSupport;
using Telvimex.AccuChekConnect.Core.Web.Model;
using Telvimex.AccuChekConnect.Core.Utilities;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class LogBookEntryWebItem :IWebData
    {
        /// <summary>
        /// Works as a closed set of timing values. The constructor is internal, so outside this
        /// assembly only the fixed instances below can exist. Value() returns the string each
        /// instance carries.
        /// </summary>
        public sealed class EBgEventType
        {
            private readonly string value;
    
            internal EBgEventType(string v)
            {
                value = v;
            }
    
            public string Value()
            {
                return value;
            }
    
            public static readonly EBgEventType BreakfastPre = new EBgEventType("cdf.resq.timing.breakfast.before");
            public static readonly EBgEventType BreakfastPost = new EBgEventType("cdf.resq.timing.breakfast.after");
            public static readonly EBgEventType LunchPre = new EBgEventType("cdf.resq.timing.lunch.before");
            public static readonly EBgEventType LunchPost = new EBgEventType("cdf.resq.timing.lunch.after");
            public static readonly EBgEventType DinnerPre = new EBgEventType("cdf.resq.timing.dinner.before");
            public static readonly EBgEventType DinnerPost = new EBgEventType("cdf.resq.timing.dinner.after");
            public static readonly EBgEventType Bedtime = new EBgEventType("cdf.resq.timing.bedtime");
            public static readonly EBgEventType Fasting = new EBgEventType("cdf.resq.timing.fasting");
            public static readonly EBgEventType Other = new EBgEventType("cdf.resq.timing.other");
        }
    
        /// <summary>
        /// Uses the same closed-set pattern, but wraps a nullable e_EventQualifier. None therefore
        /// returns null from Value() rather than a qualifier.
        /// </summary>
        public sealed class EIntensity
        {
            private readonly e_EventQualifier? value;
    
            internal EIntensity(e_EventQualifier? v)
            {
                value = v;
            }
    
            public e_EventQualifier? Value()
            {
                return value;
            }
    
            public static readonly EIntensity None = new EIntensity(null);
            public static readonly EIntensity Low =
                new EIntensity(e_EventQualifier.cdfevqexerciseintensitylevel010);
            public static readonly EIntensity Medium =
                new EIntensity(e_EventQualifier.cdfevqexerciseintensitylevel020);
            public static readonly EIntensity High =
                new EIntensity(e_EventQualifier.cdfevqexerciseintensitylevel030);
        }


        /// <summary>
        /// These fields are readonly, yet the constructor still mutates the child objects they
        /// point to by calling SetUuid on them.
        /// </summary>
        private readonly DateTimeWrapper timestamp;
        private readonly BG bg;
        private readonly Weight weight;
        private readonly Exercise exercise;
        private readonly BloodPressureWebItem bloodPressure;
        /// <summary>
        /// Both lists are the caller's own instances, kept by reference, and the getters return
        /// them as they are. A later change to a list by either side shows up in this entry.
        /// </summary>
        private readonly List<HealthState> healthStatus;

        private readonly InsulinWebItem insulin;
        private readonly List<MedicationWebItem> medicationDetails;
        private readonly TimeZoneId timezone;
        private readonly string uuid;
        private readonly AdviceInformation adviceInformation;
        private readonly Temperature temperature;
        private readonly HeartRate heartRate;
        private readonly A1C a1c;
        private readonly bool isManual;
        
        private readonly MealWebItem meal;
        private readonly NotesWebItem notes;
        /// <summary>
        /// Unlike the fields above, these three are set through public setters, so they can change
        /// after construction.
        /// </summary>
        private  String _deviceModelNumber;
        private  String _deviceSerialNumber;
        private EIndicator _indicator;

        /// <summary>
        /// No argument is checked. Null children are skipped when ids are handed out, but a null
        /// element inside medicationDetails or healthStatus would throw when SetUuid is called on
        /// it.
        /// </summary>
        public LogBookEntryWebItem(DateTimeWrapper timestamp, BG bg, MealWebItem meal, Weight weight, Exercise exercise,
                                   BloodPressureWebItem bloodPressure, InsulinWebItem insulin,
                                   List<MedicationWebItem> medicationDetails, TimeZoneId timezone, string uuid,
                                   AdviceInformation adviceInformation, Temperature temperature, HeartRate heartRate,
                                   A1C a1c, bool isManual, List<HealthState> healthStatus, NotesWebItem notes, String deviceModelNumber, String deviceSerialNumber, EIndicator indicator)
        {
            this.timestamp = timestamp;
            this.bg = bg;
            this.meal = meal;
            this.weight = weight;
            this.exercise = exercise;
            this.bloodPressure = bloodPressure;
            this.insulin = insulin;
            this.medicationDetails = medicationDetails;
            this.timezone = timezone;
            this.uuid = uuid;
            this.adviceInformation = adviceInformation;
            this.temperature = temperature;
            this.heartRate = heartRate;
            this.a1c = a1c;
            this.isManual = isManual;
            this.healthStatus = healthStatus;
            this.notes = notes;
            SetIndicator(indicator);
            SetDeviceModelNumber(deviceModelNumber);
            SetDeviceSerialNumber(deviceSerialNumber);
            // These two calls must stay after this.uuid is assigned, because they hand it to the
            // children. With uuid "e1", the meal becomes "e1_MEAL" and the weight "e1_WEIGHT". A
            // null uuid acts as an empty string in C# concatenation, giving "_MEAL". A child
            // object shared by two entries keeps the id from whichever entry was built last.
            SetUUIDs();
            SetUUIDForResults();
        }

        /// <summary>
        /// Builds an entry that carries only an id. No child receives an id, isManual is false, and
        /// every other field keeps its default until the device setters or SetIndicator are called.
        /// </summary>
        public LogBookEntryWebItem(string uuid)
        {
            this.uuid = uuid;
        }

        /// <summary>
        /// Gives the entry uuid to blood pressure, weight, insulin and meal. Bg, temperature, heart
        /// rate, A1C and advice information receive none anywhere in this class.
        /// </summary>
        private void SetUUIDForResults()
        {
            if (bloodPressure != null)
            {
                this.bloodPressure.SetUuid(this.uuid);
            }
            if (weight != null)
            {
                this.weight.SetUuid(this.uuid);
            }
            if (insulin != null)
            {
                this.insulin.SetUuid(this.uuid);
            }
            if (meal != null)
            {
                this.meal.SetUuid(this.uuid);
            }
        }

        /// <summary>
        /// Gives the entry uuid to exercise and notes. Each medication and health state also
        /// receives its list index i along with the uuid.
        /// </summary>
        private void SetUUIDs()
        {
            if (exercise != null)
            {
                this.exercise.SetUuid(this.uuid);
            }
            if (medicationDetails != null)
            {
                // Indexes follow list order, so reordering a list before construction changes
                // which index each item receives.
                for (int i = 0; i < medicationDetails.Count; i++)
                {
                    this.medicationDetails[i].SetUuid(this.uuid, i);
                }
            }
            if (healthStatus != null)
            {
                for (int i = 0; i < healthStatus.Count; i++)
                {
                    this.healthStatus[i].SetUuid(this.uuid, i);
                }
            }
            if (notes != null)
            {
                this.notes.SetUuid(this.uuid);
            }
        }

        public virtual DateTimeWrapper GetTimestamp()
        {
            return timestamp;
        }

        public virtual BG GetBg()
        {
            return bg;
        }

        public virtual MealWebItem GetMeal()
        {
            return meal;
        }

        public virtual Weight GetWeight()
        {
            return weight;
        }

        public virtual Exercise GetExercise()
        {
            return exercise;
        }

        public virtual BloodPressureWebItem GetBloodPressure()
        {
            return bloodPressure;
        }

        public virtual InsulinWebItem GetInsulin()
        {
            return insulin;
        }

        public virtual List<MedicationWebItem> GetMedicationDetails()
        {
            return medicationDetails;
        }

        public virtual TimeZoneId GetTimezone()
        {
            return timezone;
        }

        public virtual string GetUuid()
        {
            return uuid;
        }

        public virtual AdviceInformation GetAdviceInformation()
        {
            return adviceInformation;
        }

        public virtual Temperature GetTemperature()
        {
            return temperature;
        }

        public virtual HeartRate GetHeartRate()
        {
            return heartRate;
        }

        public virtual A1C GetA1c()
        {
            return a1c;
        }

        public virtual bool GetIsManual()
        {
           return isManual;
        }

       
        public virtual List<HealthState> GetHealthStatus()
        {
            return healthStatus;
        }

        public virtual NotesWebItem GetNotes()
        {
            return notes;
        }

        public virtual string GetDeviceModelNumber()
        {
            return _deviceModelNumber;
        }

        public void SetDeviceModelNumber(string deviceModelNumber)
        {
            _deviceModelNumber = deviceModelNumber;
        }

        public virtual string GetDeviceSerialNumber()
        {
            return _deviceSerialNumber;
        }

        public void SetDeviceSerialNumber(string deviceSerialNumber)
        {
            _deviceSerialNumber = deviceSerialNumber;
        }

        public virtual EIndicator GetIndicator()
        {
            return _indicator;
        }

        public void SetIndicator(EIndicator indicator)
        {
            _indicator = indicator;
        }
    }
}
