/*
 * Response holding one web access URL string; reading it before SetWebAccessUrl returns null.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	public class GetResetPasswordResponse : TelvimexWebResponse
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
