/*
 * Exercise-type list item with two shared sentinel instances, None and AddNew, created once in the
 * static constructor with localized texts. AdvisorText shows the sentinels by text alone and real
 * types as text plus effect percentage. IsTextEqual compares titles in the current culture,
 * ignoring case unless told otherwise.
 */
using System;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    public class ExerciseTypeViewModel : AffectedViewModel
    {
        private static ExerciseTypeViewModel _none;
        private static ExerciseTypeViewModel _addNew;
        static ExerciseTypeViewModel()
        {
            _none = new ExerciseTypeViewModel { Text = AppResources.Exercise_None };
            _addNew = new ExerciseTypeViewModel { Text = AppResources.AddExerciseEventButton };
        }

        public static ExerciseTypeViewModel None
        {
            get { return _none; }
        }

        public static ExerciseTypeViewModel AddNew
        {
            get { return _addNew; }
        }

        public string AdvisorText
        {
            get {

                if (this == None || this == AddNew)
                {
                    return Text;
                }
                // For text Running with effect 20 this yields Running 20%.
                return String.Format("{0} {1}%", Text, Effect);
            }
        }

        public bool IsTextEqual(string compareTitle, bool ignoreCase = true)
        {
            return String.Equals(Text, compareTitle, 
                ignoreCase?StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);
        }
    }
}
