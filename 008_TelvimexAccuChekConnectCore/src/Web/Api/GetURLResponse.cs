/*
 * Container grouping five separate URL responses, one per kind, each read and written through its
 * own getter and setter pair. Nothing is created in advance, so every getter returns null until
 * the matching setter has been called. The setters overwrite without any check.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	public class GetURLResponse
	{
		/// <summary>
		/// The five fields share no state, so a caller that fills only some of them gets null back
		/// from the rest.
		/// </summary>
		private GetHelpResponse _getHelpResponse;
		private GetCreateAccountResponse _getCreateAccountResponse;
		private GetCreatePWDAccountResponse _getCreatePwdAccountResponse;
		private GetLoginResponse _getLoginResponse;
		private GetResetPasswordResponse _getResetPasswordResponse;

		public virtual GetHelpResponse GetGetHelpResponse()
		{
			return _getHelpResponse;
		}

		public virtual void SetGetHelpResponse(GetHelpResponse getHelpResponse)
		{
			_getHelpResponse = getHelpResponse;
		}

		public virtual GetCreateAccountResponse GetGetCreateAccountResponse()
		{
			return _getCreateAccountResponse;
		}

		public virtual void SetGetCreateAccountResponse(GetCreateAccountResponse getCreateAccountResponse)
		{
			_getCreateAccountResponse = getCreateAccountResponse;
		}

		public virtual GetCreatePWDAccountResponse GetGetCreatePWDAccountResponse()
		{
			return _getCreatePwdAccountResponse;
		}

		public virtual void SetGetCreatePWDAccountResponse(GetCreatePWDAccountResponse getCreatePWDAccountResponse)
		{
			_getCreatePwdAccountResponse = getCreatePWDAccountResponse;
		}

		public virtual GetLoginResponse GetGetLoginResponse()
		{
			return _getLoginResponse;
		}

		public virtual void SetGetLoginResponse(GetLoginResponse getLoginResponse)
		{
			_getLoginResponse = getLoginResponse;
		}

		public virtual GetResetPasswordResponse GetGetResetPasswordResponse()
		{
			return _getResetPasswordResponse;
		}

		public virtual void SetGetResetPasswordResponse(GetResetPasswordResponse getResetPasswordResponse)
		{
			_getResetPasswordResponse = getResetPasswordResponse;
		}
	}
}
