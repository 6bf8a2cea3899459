/*
 * Turns a list of time-delta trees into one JSON string and back. Serialize maps each DeltaNode,
 * recursively, to a private StoredNode holding its key, delta, id and child list. Deserialize
 * reverses this: it builds a TimeDelta for each stored node and links every child tree under its
 * parent. A null list serializes as an empty JSON array, and a null or empty string deserializes
 * to an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.Utilities.Time;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    /// <summary>
    /// Keeps the meters' time-delta forest as JSON: each tree as its root's delta with its
    /// children's trees beneath.
    /// </summary>
    public class DeltaNodeSerializer : IDeltaNodeSerializer
    {
        private class StoredNode
        {
            public string Key { get; set; }
            public long? Delta { get; set; }
            public int Id { get; set; }
            public List<StoredNode> Children { get; set; }
        }

        public string Serialize(IList<DeltaNode> deltaNodes)
        {
            return JsonConvert.SerializeObject((deltaNodes ?? new List<DeltaNode>()).Select(ToStored).ToList());
        }

        public IList<DeltaNode> Deserialize(string serializedNodes)
        {
            if (string.IsNullOrEmpty(serializedNodes))
                return new List<DeltaNode>();
            var stored = JsonConvert.DeserializeObject<List<StoredNode>>(serializedNodes) ?? new List<StoredNode>();
            return stored.Select(ToNode).ToList();
        }

        private static StoredNode ToStored(DeltaNode node)
        {
            // A node without data is stored with a null key and delta and Id 0, and comes back as
            // a TimeDelta built from those values.
            var delta = (TimeDelta)node.GetData();
            return new StoredNode
            {
                Key = delta?.GetKey(),
                Delta = delta?.GetDelta(),
                Id = delta?.GetId() ?? 0,
                Children = node.GetChildren().Cast<DeltaNode>().Select(ToStored).ToList()
            };
        }

        private static DeltaNode ToNode(StoredNode stored)
        {
            var delta = new TimeDelta(stored.Delta, stored.Key);
            delta.SetId(stored.Id);
            var node = new DeltaNode(delta);
            // A stored node with no Children list comes back as a leaf.
            foreach (var child in stored.Children ?? new List<StoredNode>())
            {
                ToNode(child).SetParent(node);
            }
            return node;
        }
    }
}
