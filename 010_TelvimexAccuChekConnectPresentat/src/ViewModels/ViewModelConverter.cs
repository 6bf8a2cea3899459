/*
 * Turns the editing view models into the domain objects that the exercise and insulin view models
 * write back onto logbook entries. Health events and exercise types get a Created time one second
 * before DateTimeWrapper.Now.
 */
using System;

namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    using Telvimex.AccuChekConnect.Core;
    using Telvimex.AccuChekConnect.Core.DomainModel;

    public static class ViewModelConverter
    {
        public static HealthEvent Convert(HealthEventViewModel healthEvent)
        {
            return new HealthEvent
            {
                Effect = healthEvent.Effect,
                Title = healthEvent.Text,
                Created = DateTimeWrapper.Now.Subtract(TimeSpan.FromSeconds(1))
            };
        }

        /// <summary>
        /// The type is converted again on every call, so each exercise write-back carries a new
        /// ExerciseType with a fresh Created time.
        /// </summary>
        public static Exercise Convert(ExerciseViewModel exercise)
        {
            return new Exercise
            {
                Type = Convert(exercise.Type),
                Duration = exercise.Duration,
                Intensity = exercise.IntensityType
            };
        }

        public static ExerciseType Convert(ExerciseTypeViewModel exerciseType)
        {
            return new ExerciseType
            {
                Created = DateTimeWrapper.Now.Subtract(TimeSpan.FromSeconds(1)),
                Effect = exerciseType.Effect,
                Title = exerciseType.Text
            };
        }

        public static InsulinDose Convert(InsulinViewModel insulin)
        {
            var dose = insulin.Amount;
            // The slot is always passed as a value, so a type whose slot was never set converts
            // with the slot type's default value rather than null.
            InsulinSlotType? insulinSlot = insulin.Type.Slot;
            var id = insulin.Type.Id;

            return new InsulinDose(new InsulinType(insulin.Type.Name, id), dose, insulinSlot);
        }
    }
}
