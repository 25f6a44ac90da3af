/*
 * Builds a seven-node tree through NodeWrapper, lays it out around the root and prints each node's
 * ring and wedge. It then moves the precious to one subtree and prints again, and finally shows
 * that a leaf cannot take the precious. The static dictionary maps name hashes back to names for
 * printing. The static list keeps creation order, which here is also preorder.
 */
using System;
using System.Collections.Generic;
using TreeLibrary;

namespace Example
{
    /// <summary>
    /// Lays out a small tree as a caller of TreeLibrary does, then moves the precious.
    /// </summary>
    internal class Program
    {
        const double TotalRadius = 100.0;
        /// <summary>
        /// Keyed by the string hash, so two names with the same hash would share one entry. The
        /// hash of a string can also differ from one run to the next.
        /// </summary>
        static Dictionary<int, string> names = new Dictionary<int, string>();
        static List<NodeWrapper> nodes = new List<NodeWrapper>();

        static NodeWrapper MakeNode(string name, NodeWrapper parent)
        {
            NodeWrapper node = new NodeWrapper(name.GetHashCode());
            names[node.ItsNameHash] = name;
            nodes.Add(node);
            if (parent != null)
            {
                // Children keep the order in which they were added, and that order decides where
                // each wedge starts.
                parent.AddChildNode(node);
            }
            return node;
        }

        static void PrintLayout()
        {
            foreach (NodeWrapper node in nodes)
            {
                // A negative depth marks a node outside the precious's subtree; in the second
                // printout that covers root, nuts and walnut.
                if (node.ItsDepthFromPrecious < 0)
                {
                    continue;
                }
                // The ring width is 100 divided by the precious's height plus one, so under root
                // (height 2) apple spans 66.7..100.
                double inner = node.CalculateInnerRadius(TotalRadius);
                double outer = node.CalculateOuterRadius(TotalRadius, inner);
                Console.Write("{0,-8} id {1} depth {2} start {3,6:F1} wedge {4,6:F1} radii {5,5:F1}..{6,5:F1} corners",
                    names[node.ItsNameHash], node.ItsNodeId, node.ItsDepthFromPrecious,
                    node.ItsStartAngle, node.ItsWedgeAngle, inner, outer);
                // The corners come in this order: inner at the start angle, outer at the start,
                // outer at the end, then inner at the end.
                foreach (NodePoint point in node.CalculateCartesianCoordinates(node.ItsStartAngle, node.ItsWedgeAngle, inner, outer))
                {
                    Console.Write(" ({0:F1}, {1:F1})", point.x, point.y);
                }
                Console.WriteLine();
            }
        }

        static void Main()
        {
            NodeWrapper root = MakeNode("root", null);
            NodeWrapper fruit = MakeNode("fruit", root);
            MakeNode("apple", fruit);
            MakeNode("pear", fruit);
            NodeWrapper plum = MakeNode("plum", fruit);
            NodeWrapper nuts = MakeNode("nuts", root);
            MakeNode("walnut", nuts);

            // Under root, fruit's three leaves against nuts' one give fruit 270 degrees from 0 and
            // nuts 90 degrees from 270.
            root.InitializeTree();
            PrintLayout();

            Console.WriteLine();
            Console.WriteLine("SetThePrecious on fruit:");
            // With fruit at the centre, its height of 1 makes rings 50 wide, and apple, pear and
            // plum get 120 degrees each.
            fruit.SetThePrecious();
            Console.WriteLine("Frodo: " + NodeWrapper.Frodo.ItsNodeId + ", Gollum: " + NodeWrapper.Gollum.ItsNodeId);
            PrintLayout();

            Console.WriteLine();
            // The precious stays on fruit after this call.
            Console.WriteLine("SetThePrecious on the leaf plum gives " + (plum.SetThePrecious() == null ? "null" : "a node"));
        }
    }
}
