/*
 * A medication text with its creation time, a count limit and two localized presets.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class Medication
    {
        public string Text { get; set; }
        public DateTimeWrapper Created { get; set; }

        public const int Limit = 20;

        /// <summary>
        /// Presets use LocalEpoch as Created, unlike entries from SetMedications, which get the
        /// current time.
        /// </summary>
        public static IEnumerable<Medication> Presets = new[]
        {
            new Medication {Text = AppResources.Medication_Acetaminophen, Created = DateTimeWrapper.LocalEpoch},
            new Medication {Text = AppResources.Medication_Aspirin, Created = DateTimeWrapper.LocalEpoch}
        };
    }
}
