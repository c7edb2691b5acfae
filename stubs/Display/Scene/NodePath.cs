// Stand-in for the renderer: a path of scene graph nodes, first to last.

using System.Collections.Generic;
using System.Text;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public class NodePath
    {
        private readonly LinkedList<Node> mNodes = new LinkedList<Node>();

        public NodePath(IStorageProvider provider)
        {
        }

        public NodePath(NodePath other)
        {
            if (other != null)
            {
                foreach (Node node in other.mNodes)
                {
                    mNodes.AddLast(node);
                }
            }
        }

        public int Count
        {
            get { return mNodes.Count; }
        }

        public Node First
        {
            get { return mNodes.First == null ? null : mNodes.First.Value; }
        }

        public Node Last
        {
            get { return mNodes.Last == null ? null : mNodes.Last.Value; }
        }

        public void PushLast(Node node)
        {
            mNodes.AddLast(node);
        }

        public void PushFirst(Node node)
        {
            mNodes.AddFirst(node);
        }

        /// <summary>
        /// Takes the first node off the path and returns it; null when the path is empty.
        /// </summary>
        public Node PopFirst()
        {
            Node node = First;
            if (node != null)
            {
                mNodes.RemoveFirst();
            }
            return node;
        }

        public Node[] ToArray()
        {
            Node[] nodes = new Node[mNodes.Count];
            mNodes.CopyTo(nodes, 0);
            return nodes;
        }

        internal static bool AreEqual(NodePath a, NodePath b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }
            if (a.Count != b.Count)
            {
                return false;
            }
            LinkedListNode<Node> x = a.mNodes.First;
            LinkedListNode<Node> y = b.mNodes.First;
            while (x != null)
            {
                if (x.Value != y.Value)
                {
                    return false;
                }
                x = x.Next;
                y = y.Next;
            }
            return true;
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            foreach (Node node in mNodes)
            {
                if (text.Length > 0)
                {
                    text.Append('/');
                }
                text.Append(node.GetType().Name);
            }
            return text.ToString();
        }
    }
}
