/*
 * Holds one exercise for a logbook entry: a title, an optional duration, an intensity and a UUID
 * derived from a parent UUID. The title comes from the nested EExercise choices, except that the
 * Custom choice is replaced by text the caller supplies. EExercise is a class-based enum whose
 * values are the display words themselves.
 */
using Telvimex.AccuChekConnect.Core.Extensions.Strings;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class Exercise
    {
        private readonly string mExercise;
        private readonly int? mDuration;
        private readonly LogBookEntryWebItem.EIntensity mIntensity;
        private string _uuid;

        public Exercise(EExercise exercise, string custom, int? duration, LogBookEntryWebItem.EIntensity intensity)
        {
            // A null exercise leaves the title null, and the custom text is then ignored.
            if (exercise != null)
            {
                mExercise = exercise.Value();
                // Compared by string value through EqualsIgnoreCase, not by reference to
                // EExercise.Custom. Custom with custom text "Yoga" gives "Yoga", while Walking
                // gives "Walking" and ignores the custom text.
                if (StringExtensions.EqualsIgnoreCase(exercise.Value(), "Custom"))
                {
                    mExercise = custom;
                }
            }
            mDuration = duration;
            mIntensity = intensity;
        }

        public virtual string GetExerciseTitle()
        {
            return mExercise;
        }

        public virtual int? GetDuration()
        {
            return mDuration;
        }

        public virtual LogBookEntryWebItem.EIntensity GetIntensity()
        {
            return mIntensity;
        }

        public virtual string GetUuid()
        {
            return _uuid;
        }

        public virtual void SetUuid(string uuid)
        {
            _uuid = UUIDGenerator.GenerateExerciseUUID(uuid);
        }

        public sealed class EExercise
        {
            private readonly string _value;

            public string Value()
            {
                return _value;
            }

            internal EExercise(string v)
            {@_value = v;}

            
public static readonly EExercise None = new EExercise("None");
        
            
public static readonly EExercise Walking = new EExercise("Walking");
        
            
public static readonly EExercise Running = new EExercise("Running");
        
            
public static readonly EExercise Swimming = new EExercise("Swimming");
        
            
public static readonly EExercise Bicycling = new EExercise("Bicycling");
        
            
/// <summary>
/// The only value that contains a space, so its title reads "Weight Lifting".
/// </summary>
public static readonly EExercise WeightLifting = new EExercise("Weight Lifting");
        
            
public static readonly EExercise Custom = new EExercise("Custom");
        }
    }
}
