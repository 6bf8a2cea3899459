/*
 * Selectable ringtone entry holding a name and a URI; None builds one by copying both from the
 * given Ringtone.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    public class ToneViewModel : SelectableViewModel
    {
        public static ToneViewModel None(Ringtone tone)
        {
            return new ToneViewModel { Name = tone.Name, ToneUrl = tone.ToneUri };
        }

        public string Name { get; set; }

        public Uri ToneUrl { get; set; }
    }
}
