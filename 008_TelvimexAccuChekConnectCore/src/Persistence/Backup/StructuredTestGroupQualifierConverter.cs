/*
 * Maps group qualifier strings read from a backup to StructuredTestEventType, and writes that type
 * back out. Reading drops everything from the first "**" onward. It then matches older and current
 * spellings exactly, falls back to a case-insensitive enum parse, and returns NONE for anything it
 * cannot match.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    public static class StructuredTestGroupQualifierConverter
    {
        public const string GroupQualifierEventSubtypePrefix = "**";

        public static StructuredTestEventType ConvertFromBackup(string groupQualifier)
        {
            string subtype = groupQualifier;
            // For example, "Meal**2" splits to "Meal". A qualifier that starts with "**" leaves an
            // empty subtype, which ends as NONE. A null qualifier throws here.
            if (groupQualifier.Contains(GroupQualifierEventSubtypePrefix))
            {
                subtype = groupQualifier.Split(new[] { GroupQualifierEventSubtypePrefix }, 
                                               StringSplitOptions.None)[0];
            }

            switch (subtype)
            {
                case "HighBG": // pre 4.1
                case "High_bg": // 4.1
                    return StructuredTestEventType.HIGH_BG;
                case "LowBG": // pre 4.1
                case "Low_bg": // 4.1
                    return StructuredTestEventType.LOW_BG;
                case "Insulin":
                    return StructuredTestEventType.INSULIN;
                case "Exercise":
                    return StructuredTestEventType.EXERCISE;
                case "Meal":
                    return StructuredTestEventType.MEAL;
                case "None":
                    return StructuredTestEventType.NONE;
                default:
                    StructuredTestEventType res;
                    // The switch is case-sensitive, but this parse ignores case, so "meal" still
                    // becomes MEAL. Enum.TryParse also accepts numeric strings, even ones that
                    // match no named member.
                    if (Enum.TryParse(subtype, true, out res))
                    {
                        return res;
                    }
                    return StructuredTestEventType.NONE;
            }
        }

        public static string ConvertToBackup(StructuredTestEventType value)
        {
            // Writes the enum member name, such as HIGH_BG. ConvertFromBackup reads this name back
            // through the case-insensitive parse, not through the older spellings.
            return value.ToString();
        }
    }
}
