/*
 * Lists web targets: account creation, help and the data transfer summary.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public enum WebAccessTarget
    {
        CREATE_ACCOUNT,
        HELP,
        DATA_TRANSFER_SUMMARY,
    }
}
