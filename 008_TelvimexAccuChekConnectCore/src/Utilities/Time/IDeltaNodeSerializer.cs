/*
 * Declares conversion of a DeltaNode list to one string and back.
 */
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Utilities.Time
{
    public interface IDeltaNodeSerializer
    {
        string Serialize(IList<DeltaNode> deltaNodes);

        IList<DeltaNode> Deserialize(string serializedNodes);
    }
}
