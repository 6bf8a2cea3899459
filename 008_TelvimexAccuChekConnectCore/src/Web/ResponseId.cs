/*
 * Enumerates response outcomes, from Success and Canceled through account, credential and
 * validation errors to ServiceUnavailable, WebError, UnknownError and Retry.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public enum ResponseId
    {
        Success,
        Canceled,
        AssociationNameAlreadyUsed,
        AssociationAlreadyExists,
        InvalidUserCredentials,
        UsernameCannotBeEmpty,
        PasswordCannotBeEmpty,
        AssociationNameCannotBeEmpty,
        AccountPending,
        InvalidPermissions,
        WrongAccountType,
        AccountClosed,
        ServiceUnavailable,
        InvalidCdf,
        InvalidDeviceSettings,
        InvalidWebAccessUri,
        NotFound,
        UnsupportedClient,
        UpdateRequired,
        WebError,
        UnknownError,
        Retry
    }
}
