/*
 * Builds XML as plain strings. Date and time helpers format a DateTimeWrapper's ZonedDateTime with
 * the invariant culture and pass it to Attribute. Attribute escapes the value and returns
 * name="value" followed by a space, so attribute strings can be joined with no separator. OpenTag
 * and ClosedTag append those strings after the tag name, and each tag, including CloseTag's, ends
 * with a newline.
 */
using System;
using System.Linq;
using System.Text;
using Telvimex.AccuChekConnect.Core.DomainModel;
using System.Globalization;

namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    public static class XmlGenerationTools
    {
        public static String TimeAttribute(DateTimeWrapper timestamp)
        {
            return TimeAttribute("Time", timestamp);
        }

        public static String TimeAttributeIncludeSeconds(DateTimeWrapper timestamp)
        {
            return TimeAttributeIncludeSeconds("Time", timestamp);
        }

        public static string TmAttribute(DateTimeWrapper calendar)
        {
            return TimeAttribute("Tm", calendar);
        }

        private static string TimeAttribute(string attributeName, DateTimeWrapper timestamp)
        {
            // "HH:mm" is a 24-hour clock, so a quarter past two in the afternoon gives 14:15. The
            // invariant culture keeps the separator and digits the same whatever the device
            // locale.
            return Attribute(attributeName, timestamp.ZonedDateTime.ToString("HH:mm", CultureInfo.InvariantCulture));
        }

        private static String TimeAttributeIncludeSeconds(string attributeName, DateTimeWrapper timestamp)
        {
            // Same as the minute form, with seconds added, e.g. 14:15:09.
            return Attribute(attributeName, timestamp.ZonedDateTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
        }

        public static String DateAttribute(DateTimeWrapper timestamp)
        {
            return DateAttribute("Date", timestamp);
        }

        public static String IdAttribute(LogBookEntry entry)
        {
            return Attribute("ValueId", entry.Id.ToString());
        }

        public static string DtAttribute(DateTimeWrapper calendar)
        {
            return DateAttribute("Dt", calendar);
        }

        private static String DateAttribute(string name, DateTimeWrapper timestamp)
        {
            // The pattern gives a four-digit year, then a two-digit month and day, joined by
            // hyphens, with no time-of-day part.
            return Attribute(name, timestamp.ZonedDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        public static String Attribute(string name, string value)
        {
            if (value == null)
            {
                // A null value still emits the attribute, with an empty value, rather than leaving
                // it out.
                return name + "=\"\" ";
            }
            // The ampersand must be replaced first, otherwise the entities added below would be
            // escaped a second time, e.g. &lt; would become &amp;lt;.
            value = value.Replace("&", "&amp;");
            value = value.Replace("<", "&lt;");
            value = value.Replace(">", "&gt;");
            // Quotes are escaped because the value is wrapped in double quotes; for example, a<"b"
            // becomes a&lt;&quot;b&quot;.
            value = value.Replace("\"", "&quot;");
            return name + "=\"" + value + "\" ";
        }

        public static String Attribute(string name, Int64? value)
        {
            // A null number goes through the string overload as null, so it also produces an empty
            // attribute.
            String valueString = value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : null;
            return Attribute(name, valueString);
        }

        public static String OpenTag(string tagName, params string[] attributes)
        {
            // The space after the name is always added, so a tag with no attributes comes out as
            // <Name >.
            StringBuilder tagBuilder = new StringBuilder("<" + tagName + " ");
            foreach (string attribute in attributes)
            {
                // Empty strings are skipped, which lets callers pass an empty string for an
                // optional attribute.
                if (!String.Empty.Equals(attribute))
                    tagBuilder.Append(attribute);
            }
            // Concatenating the StringBuilder with a string calls its ToString.
            return tagBuilder + ">\n";
        }

        public static string CloseTag(string tagName)
        {
            return "</" + tagName + ">\n";
        }
        public static string ClosedTag(string tagName, params string[] attributes)
        {
            StringBuilder tagBuilder = new StringBuilder("<" + tagName + " ");
            foreach (string attribute in attributes)
            {
                if (!String.Empty.Equals(attribute))
                    tagBuilder.Append(attribute);
            }
            // Builds the same way as OpenTag, but ends in />, so it needs no matching CloseTag.
            return tagBuilder + "/>\n";
        }
    }
}
