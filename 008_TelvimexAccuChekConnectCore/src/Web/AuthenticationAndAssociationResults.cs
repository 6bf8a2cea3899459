/*
 * Declares enums for authentication state actions and for the results of refreshing, deleting and
 * creating a web association. Delete and create results set NoNetworkError apart from Failure.
 */
using System.Diagnostics.CodeAnalysis;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public enum AuthenticationStateAction
    {
        AUTH_FAILURE,
        AUTH_SUCCESS,
        STS_SUCCESS,
        LOGOUT,
        REFRESH_FAILURE,
        REFRESH_SUCCESS
    }

    public enum RefreshAssociationResult
    {
        Success,
        Failure
    }

    public enum DeleteAssociationResult
    {
        Success,
        NoNetworkError,
        Failure,
    }

    public enum CreateAssociationResult
    {
        Success,
        NoNetworkError,
        InvalidCredentials,
        AccountPending,
        Failure
    }
}
