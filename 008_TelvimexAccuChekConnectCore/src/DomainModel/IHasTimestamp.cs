/*
 * Lets code read the timestamp of any type that carries one.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public interface IHasTimestamp
    {
        DateTimeWrapper Timestamp { get; }
    }
}
