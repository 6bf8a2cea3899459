/*
 * Response with one web access URL string that stays null until SetWebAccessUrl is called.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	public class GetCreatePWDAccountResponse : TelvimexWebResponse
	{
		private string _webAccessUrl;

		public virtual string GetWebAccessUrl()
		{
			return _webAccessUrl;
		}

		public virtual void SetWebAccessUrl(string webAccessUrl)
		{
			_webAccessUrl = webAccessUrl;
		}
	}
}
