/*
 * Mutable holder that pairs an item string with an optional qualifier; any constructor that omits
 * a value leaves it null.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    public class ListElement
    {
        public string Item { get; set; }
        public string ItemQualifier { get; set; }

        public ListElement() { }

        public ListElement(string item)
        {
            Item = item;
        }

		public ListElement(string item, string itemQualifier)
		{
			Item = item;
			ItemQualifier = itemQualifier;
		}
    }
}
