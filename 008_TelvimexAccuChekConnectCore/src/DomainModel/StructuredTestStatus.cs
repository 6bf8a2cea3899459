/*
 * States of a structured test. Scheduled, Active and InProgress are aliases of the upper-case
 * values.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public enum StructuredTestStatus
    {
        NONE,
        SCHEDULED,
        ACTIVE,
        INCOMPLETE,
        PAST,
        Scheduled = SCHEDULED,
        Active = ACTIVE,
        InProgress = ACTIVE,
    }
}
