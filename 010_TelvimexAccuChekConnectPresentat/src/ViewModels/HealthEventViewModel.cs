/*
 * Health-event item whose AdvisorText shows text and effect as a percentage, e.g. Flu 10%.
 */
using System;

namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    public class HealthEventViewModel : AffectedViewModel
    {
        public string AdvisorText
        {
            get
            {
                return String.Format("{0} {1}%", Text, Effect);
            }
        }
    }
}
