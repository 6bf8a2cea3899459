/*
 * Tree node holding a TimeDelta keyed by the delta's key. Each node's delta is relative to its
 * parent, so a node's absolute value is the sum along its branch. Deltas are stored as new
 * TimeDelta objects built from the caller's value, and updates replace the stored object.
 * UpdateNodeDeltaAndSubtree sets a root's delta and then calls the base FlattenSubtree; the hook
 * overridden here folds a parent's delta into a child. FindKey builds a key-only probe for the
 * base TreeSearch, and Equals compares nodes by key alone.
 */
using System;
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Utilities.Time
{
    public class DeltaNode : Node
    {

        public DeltaNode()
        {
            children = new List<Node>();
        }

        public DeltaNode(TimeDelta delta)
        {
            children = new List<Node>();
            Data = new TimeDelta(delta);
        }

        public virtual TimeDelta SetData(TimeDelta data)
        {
            TimeDelta copyOfData = new TimeDelta(data);
            // Stores a new TimeDelta built from data rather than the caller's instance.
            return (TimeDelta)base.SetData(copyOfData);
        }

        public virtual long? GetDelta()
        {
            return ((TimeDelta)GetData()).GetDelta();
        }

        public virtual void SetDelta(long newDelta)
        {
            // Works on a new TimeDelta built from the current one and stores it through SetData,
            // which builds yet another; the stored object is replaced, not edited.
            TimeDelta copyOfData = new TimeDelta((TimeDelta)GetData());
            copyOfData.SetDelta(newDelta);
            SetData(copyOfData);
        }

        public virtual string GetKey()
        {
            return ((TimeDelta)GetData()).GetKey();
        }

        //flatten roots, getting delta from root node only. Summing the deltas up the tree branch
        public static long? GetCumulativeDelta(DeltaNode current)
        {
            // Recurses to the root, adding each delta; a null delta anywhere makes the whole
            // result null. Example: root 100, child 20, grandchild 5 gives 125 for the grandchild.
            if (current.GetParent() == null)
            {
                return current.GetDelta();
            }
            else
            {
                long? currentDelta = current.GetDelta();
                long? ancestorDelta = GetCumulativeDelta((DeltaNode)current.GetParent());
                if (currentDelta == null || ancestorDelta == null)
                {
                    return null;
                }
                return (currentDelta + ancestorDelta);
            }
        }


        public override void FlattenDownStackRecursiveHook(Node whichChild)
        {
            // Both deltas must be non-null here, since .Value throws InvalidOperationException
            // otherwise. The child takes its parent's delta plus its own before the base hook
            // continues.
            long wcDelta = ((DeltaNode)whichChild).GetDelta().Value;
            long wcParentDelta = ((DeltaNode)whichChild.GetParent()).GetDelta().Value;
            ((DeltaNode)whichChild).SetDelta(wcDelta + wcParentDelta);
            base.FlattenDownStackRecursiveHook(whichChild);
        }

        private static void SetRootData(DeltaNode node, TimeDelta newDelta)
        {
            node.SetData(newDelta);
        }


        ///  Flatten times down here (set delta and then flatten down underneath)

        public static void UpdateNodeDeltaAndSubtree(DeltaNode root, TimeDelta newDelta)
        {
            SetRootData(root, newDelta);
            root.FlattenSubtree();
        }

        public static void AttachOtherRoot(DeltaNode tree1Root, DeltaNode tree2Root, TimeDelta newRoot2Delta)
        {
            SetRootData(tree2Root, newRoot2Delta);
            tree1Root.AddSubtree(tree2Root);
        }


        public virtual DeltaNode FindKey(string key)
        {
            // The probe carries only the key; DeltaNode equality compares keys alone, so the probe
            // equals any node with the same key.
            DeltaNode searchNode = new DeltaNode(new TimeDelta(key));
            return (DeltaNode)TreeSearch(searchNode);
        }

        public override bool Equals(Object obj)
        {
            if (this == obj)
            {
                return true;
            }
            if (obj == null)
            {
                return false;
            }
            // Nodes of different runtime types never compare equal, even when their keys match;
            // two nodes with null data are equal.
            if (GetType() != obj.GetType())
            {
                return false;
            }
            Node other = (Node)obj;
            if (Data == null)
            {
                if (other.GetData() != null)
                {
                    return false;
                }
            }
            else if (other.GetData() == null || !string.Equals(GetKey(), ((DeltaNode)other).GetKey()))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
