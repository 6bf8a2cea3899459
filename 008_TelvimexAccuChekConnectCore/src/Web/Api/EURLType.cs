/*
 * Enumerates six URL kinds, including help, login, password reset and account creation.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    public enum EURLType
    {
        DTC_DOWNLOAD,
        HELP,
        CREATE_PWD_ACCOUNT,
        RESET_PASSWORD,
        LOGIN,
        CREATE_ACCOUNT
    }
}
