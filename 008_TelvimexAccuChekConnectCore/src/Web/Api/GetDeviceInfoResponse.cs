/*
 * Response whose code is always 0 and whose response string is always null.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	public class GetDeviceInfoResponse : WebResponse
	{
		public override int GetResponseCode()
		{
			return 0;
		}

		public override string GetResponseString()
		{
			return null;
		}
	}
}
