/*
 * Maps the ids 1 through 5 to fixed English messages. Any other value, including 0 or a negative
 * number, returns "Unknown".
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	public class TelvimexWebExceptionDetails
	{
		public const int AppNotAssociated = 1;
		public const int XmlParsingFailed = 2;
		public const int Error = 3;
		public const int NullParam = 4;
		public const int XmlReadFailed = 5;

		public static string GetExceptionString(int exceptionID)
		{
			// The cases are the constants themselves, so changing a constant's value changes which
			// id gets which text.
			switch (exceptionID)
			{
				case AppNotAssociated:
					return "Application not associated.";
				case XmlParsingFailed:
					return "XML parsing failed.";
				case Error:
					return "Error in connection.";
				case NullParam:
					return "null parameter";
				case XmlReadFailed:
					return "XML read failed";
				default:
					return "Unknown";
			}
		}
	}
}
