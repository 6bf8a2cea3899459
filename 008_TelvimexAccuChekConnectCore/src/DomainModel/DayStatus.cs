/*
 * Names three states for a day, with NONE as the zero default.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public enum DayStatus
    {
        NONE,
        ACTIVE,
        INVALID
    }
}
