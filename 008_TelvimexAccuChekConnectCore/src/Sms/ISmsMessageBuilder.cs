/*
 * Follows the Try pattern: returns false when no SMS message is built from the entry.
 */
namespace Telvimex.AccuChekConnect.Core.Sms
{
    using Telvimex.AccuChekConnect.Core.DomainModel;

    public interface ISmsMessageBuilder
    {
        bool TryCreateBgMessage(LogBookEntry entry, out ISmsMessage smsMessageResult);
    }
}
