using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvimex.AccuChekConnect.Core.Utilities.Time
{
    /// <summary>
    /// Tree node holding one data object. Links are kept on both sides: a child appears in its
    /// parent's children list and points back through parent.
    /// </summary>
    public class Node
    {
        protected internal IList<Node> children = new List<Node>();

        protected internal Node parent;

        protected internal Object Data;

        public virtual void AddSubtree(Node otherTree) {

            // get a root of an other tree
            Node otherRoot = otherTree.GetRoot();

            // get a root of a current tree
            Node rRoot = GetRoot();

            // Runs before the other root is linked, so an override sees both trees still separate.
            AttachOtherRootLogic(rRoot, otherRoot);

            // inserting a tree into another tree
            otherRoot.SetParent(rRoot);

            // performing a flatten
            rRoot.FlattenSubtree();
        }

        public virtual void AttachOtherRootLogic(Node myRoot, Node otherRoot) {
            // Default do nothing
        }


        /**
	     * method for customized flattening
	     */
        public virtual void FlattenSubtree() {
            // Default do nothing
        }


        public virtual void FlattenDownStackRecursiveHook(Node whichChild) {
            //Default do nothing
        }

        public virtual void FlattenUpStackRecursiveHook(Node whichChild) {
            //Default do nothing
        }


        /// <summary>
        /// Searches from the root, not from this node, so any node in the same tree can find any
        /// other. Matching uses Equals, which compares Data only, so the first node in depth-first
        /// order with equal data is returned.
        /// </summary>
        public virtual Node TreeSearch(Node seekNode) {
            Node root = GetRoot();
            return TreeSearch(root, seekNode);
        }

        private Node TreeSearch(Node start, Node seekNode) {
            // A null seekNode never matches because Equals returns false for null, so the whole
            // tree is walked and null is returned.
            if (start.Equals(seekNode)) {
                return start;
            }

            foreach (Node child in start.GetChildren()) {
                if (child.Equals(seekNode)) {
                    return child;
                } else {
                    Node n = TreeSearch(child, seekNode);

                    if (n != null) {
                        return n;
                    }
                }
            }
            return null;
        }

        /**
         * to get the root of a tree
         * 
         * @return root node of the tree
         */
        public virtual Node GetRoot() {

            Node root = this;

            while (root.GetParent() != null) {
                root = root.GetParent();
            }

            return root;
        }

        public virtual IList<Node> GetChildren() {
            return this.children;
        }
        public virtual Node GetParent() {
            return this.parent;
        }

        /**
	     * Method to add a child to its parent
	     */
        public virtual void AddChild(Node child) {
            this.children.Add(child);
        }

        /**
         * Method to set a new parent to a child
         */
        public virtual void SetParent(Node newParent) {

            // if there is an existing parent, remove this node from the old
            // parent's children-list
            if (this.parent != null) {
                // Detaches from the old parent first so the node is never listed under two parents
                // at once.
                this.parent.GetChildren().Remove(this);
            }

            // if the new parent is not null, set it to the new parent and add
            // this node (child node) to new parent's children
            if (newParent != null) {
                // AddChild does not check for duplicates or cycles. Setting an ancestor as the new
                // parent makes GetRoot loop forever.
                newParent.AddChild(this);
            }

            this.parent = newParent;
        }

        /**
         * checks if node has no parent (is a root)
         */
        public virtual Boolean IsRoot() {
            if (GetParent() == null) {
                return true;
            }

            return false;
        }

        /**
         * getting node data
         * 
         * @return custom data object
         */
        public virtual Object GetData() {
            return this.Data;
        }

        /**
         * setting node data, if data already exist, replace with the new data and
         * return the old data
         * 
         * @param data
         *            custom data object
         * @return old data, null if there is no old data
         */
        public virtual Object SetData(Object data) {
            // Returns null both when there was no old data and when the old data was null.
            Object oldData = null;

            if (this.Data != null) {
                oldData = this.Data;
            }

            this.Data = data;
            return oldData;
        }

        /**
	     * checks if this node has no children
	     */
        public virtual Boolean HasNoChildren() {
            if (GetChildren().Count == 0) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Identity comes from Data only. Parent and children are ignored, so two unrelated nodes
        /// of the same exact type with equal data are equal.
        /// </summary>
        public override Boolean Equals(Object obj) {
            if (this == obj) {
                return true;
            }

            if (obj == null) {
                return false;
            }

            // An exact type match is needed, so a subclass node never equals a base Node.
            if (this.GetType() != obj.GetType()) {
                return false;
            }

            Node other = (Node)obj;
            if (Data == null) {
                if (other.Data != null) {
                    return false;
                }

            } else if (!Data.Equals(other.Data)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode() {
            int prime = 31;
            int result = 1;

            result = prime * result + ((Data == null) ? 0 : Data.GetHashCode());
            return result;
        }

        public override string ToString() {
            // Prints the whole parent chain up to the root, so the string grows with depth.
            return "Node [parent=" + (this.parent == null ? "null" : this.parent.ToString())
                + ", children_size=" + this.children.Count
                + ", data=" + Data + "]";
        }
    }
}
