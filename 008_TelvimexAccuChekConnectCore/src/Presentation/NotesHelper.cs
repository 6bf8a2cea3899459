/*
 * Joins the texts of a sequence of notes into one string, putting the localized first-level
 * bullet, padded with a space on each side, between consecutive texts.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Presentation
{
    public class NotesHelper
    {
        public static string GetNotesDisplayString(IEnumerable<Note> notes)
        {
            var displayString = string.Empty;
            foreach (var note in notes)
            {
                // The check is on the text built so far, so empty note texts at the start add no
                // leading bullet; an empty sequence returns an empty string.
                if (!displayString.Equals(string.Empty))
                {
                    displayString += " " + AppResources.FirstLevelBulletpoint + " ";
                }
                displayString += note.Text;
            }
            return displayString;
        }
    }
}
