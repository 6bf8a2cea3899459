using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    /// <summary>
    /// This is a base class for the report generator, it will allow us to replace tokens into a base
    /// HTML file.
    /// </summary>
    /// <remarks>
    /// In this class, protected changed to protected internal so that it's accessible in unit tests.
    /// </remarks>
    public class ReportGenerator
    {
        /// <summary>
        /// The text of the current HTML file.
        /// </summary>
        protected internal StringBuilder _builder;

        /// <summary>
        /// The path that should be retuned by the GetPath() method.
        /// </summary>
        protected internal string _path;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ReportGenerator()
        {
        }

        /// <summary>
        /// Load a new base HTML file.
        /// </summary>
        public void LoadHtml(string htmlContents)
        {
            // Each load replaces the whole template, so tokens replaced into an earlier template
            // are lost and must be applied again.
            _builder = new StringBuilder(htmlContents);
        }

        /// <summary>
        /// Replace the target with the value in the given StringBuilder.
        /// </summary>
        protected internal virtual void Replace(StringBuilder builder, string target, object value)
        {
            // A null value becomes a non-breaking space, so an empty table cell keeps its height
            // instead of collapsing in the rendered HTML.
            var valueAsString = value == null ? "&nbsp;" : value.ToString();
            // StringBuilder.Replace swaps every occurrence of the target, so a token used twice in
            // the template is filled in both places.
            builder.Replace(target, valueAsString);
        }

        /// <summary>
        /// Replace the target with the value in the current _builder.
        /// </summary>
        protected internal virtual void Replace(string target, object value)
        {
            // Requires LoadHtml to have been called first; before that _builder is null.
            Replace(_builder, target, value);
        }

        // Show Notes
        protected internal virtual bool ShouldDisplayNotes(List<EntryField> notes)
        {
            // Throws on a null list; callers must pass an empty list when there are no notes.
            return notes.Count > 0;
        }

        protected internal virtual bool ShouldDisplayNotes(IEnumerable<Note> notes)
        {
            return notes.Any();
        }

        // Show Meter default
        protected internal virtual bool ShouldDisplayWeight(LogBookEntry entry)
        {
            // Only a null weight hides the row; a weight object with no value is still shown.
            return (entry.Weight != null);
        }

        protected internal virtual bool ShouldDisplayBp(LogBookEntry entry)
        {
            return entry.BloodPressure.HasValue;
        }

        // Show Health States
        protected internal virtual bool ShouldDisplayHealthStates(List<EntryField> healthStates)
        {
            return (healthStates.Count > 0);
        }

        protected internal virtual bool ShouldDisplayHealthStates(IEnumerable<HealthEvent> healthEvents)
        {
            return healthEvents.Any();
        }

        // Show Medications
        protected internal virtual bool ShouldDisplayMeds(List<EntryField> meds)
        {
            return (meds.Count > 0);
        }

        protected internal virtual bool ShouldDisplayMeds(IEnumerable<Medication> meds)
        {
            return meds.Any();
        }

        // Show Exercise
        protected internal virtual bool ShouldDisplayExercise(LogBookEntry entry)
        {
            // All four parts must be present; an exercise with a type but no duration or intensity
            // is not shown.
            return entry.Exercise != null 
                && !entry.Exercise.Type.IsNone
                && entry.Exercise.Duration.HasValue
                && entry.Exercise.Intensity != Exercise.IntensityType.NONE;
        }

        // Show Insulin
        protected internal virtual bool ShouldDisplayInsulin(LogBookEntry entry)
        {
            // Needs both a type and a dose, so an insulin type without a dose is hidden.
            return entry.Insulin != null 
                && !entry.Insulin.Type.IsNone
                && entry.Insulin.Dose.HasValue;
        }

        // Show Energy level
        protected internal virtual bool ShouldDisplayEnergyLevel(LogBookEntry entry)
        {
            return entry.EnergyLevelType != EnergyLevelType.undefined;
        }

        // Show Meal Notes
        protected internal virtual bool ShouldDisplayMealMetric(LogBookEntry entry)
        {
            // HasValue() is called on Meal itself, so Meal must not be null here.
            return entry.Meal.HasValue();
        }
    }
}
