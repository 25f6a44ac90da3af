using System;
using System.Runtime.InteropServices;

namespace TreeLibrary
{
    /// <summary>
    /// The native half of each NodeWrapper call: the tree, its layout and the precious.
    /// </summary>
    internal static unsafe class Module1
    {
        // The precious, the node at the centre, and the node that held it before.
        internal static Node* pv;
        internal static Node* pu;

        static Module1()
        {
            ModuleUninitializer._ModuleUninitializer.AddHandler((source, arguments) => aam());
        }

        internal static void* @new(uint size)
        {
            return NativeMemory.Alloc(size);
        }

        internal static void delete(void* block)
        {
            NativeMemory.Free(block);
        }

        /// <summary>
        /// Constructs a node that is under no precious and has no links.
        /// </summary>
        internal static Node* aas(Node* node, int nameHash, int nodeId)
        {
            NativeMemory.Clear(node, (nuint)sizeof(Node));
            node->nameHash = nameHash;
            node->nodeId = nodeId;
            node->depthFromPrecious = -1;
            return node;
        }

        /// <summary>
        /// The link in node's child list that holds child, or the null link at its end.
        /// </summary>
        private static Node** LinkTo(Node* node, Node* child)
        {
            Node** link = &node->firstChild;
            while (*link != null && *link != child)
            {
                link = &(*link)->nextSibling;
            }
            return link;
        }

        internal static void abb(Node* node, Node* child)
        {
            *LinkTo(node, null) = child;
            child->parent = node;
            node->childCount += 1;
        }

        internal static void aaz(Node* node, Node* child)
        {
            Node** link = LinkTo(node, child);
            if (*link == null)
            {
                return;
            }
            *link = child->nextSibling;
            child->parent = null;
            child->nextSibling = null;
            node->childCount -= 1;
        }

        internal static void abi(Node* node)
        {
            int nextId = 0;
            CountValues(node, ref nextId);
            abj(node);
        }

        /// <summary>
        /// Numbers the subtree in preorder and sums its leaves and levels from the bottom up.
        /// </summary>
        private static void CountValues(Node* node, ref int nextId)
        {
            node->nodeId = nextId++;
            node->value = node->childCount == 0 ? 1.0 : 0.0;
            node->combinedValue = node->value;
            node->height = 0;
            for (Node* child = node->firstChild; child != null; child = child->nextSibling)
            {
                CountValues(child, ref nextId);
                node->combinedValue += child->combinedValue;
                node->height = Math.Max(node->height, child->height + 1);
            }
        }

        internal static Node* abj(Node* node)
        {
            // A leaf cannot hold the precious.
            if (node->childCount == 0)
            {
                return null;
            }
            pu = pv;
            pv = node;
            Node* root = node;
            while (root->parent != null)
            {
                root = root->parent;
            }
            ClearDepths(root);
            node->depthFromPrecious = 0;
            node->startAngle = 0.0;
            node->wedgeAngle = 360.0;
            LayOutChildren(node);
            return pv;
        }

        private static void ClearDepths(Node* node)
        {
            node->depthFromPrecious = -1;
            for (Node* child = node->firstChild; child != null; child = child->nextSibling)
            {
                ClearDepths(child);
            }
        }

        /// <summary>
        /// Gives each child a share of its parent's wedge, in order, one ring further out.
        /// </summary>
        private static void LayOutChildren(Node* node)
        {
            double startAngle = node->startAngle;
            for (Node* child = node->firstChild; child != null; child = child->nextSibling)
            {
                child->depthFromPrecious = node->depthFromPrecious + 1;
                child->startAngle = startAngle;
                child->wedgeAngle = node->wedgeAngle * child->combinedValue / node->combinedValue;
                startAngle += child->wedgeAngle;
                LayOutChildren(child);
            }
        }

        /// <summary>
        /// One ring for the precious and one for each level below it.
        /// </summary>
        private static double RingWidth(double totalRadius)
        {
            return totalRadius / (pv->height + 1);
        }

        internal static double abk(Node* node, double totalRadius)
        {
            return node->depthFromPrecious * RingWidth(totalRadius);
        }

        internal static double abl(Node* node, double totalRadius, double innerRadius)
        {
            return innerRadius + RingWidth(totalRadius);
        }

        internal static void abg(Node* node, double startAngle, double wedgeAngle, double innerRadius, double outerRadius)
        {
            SetCorner(node, 0, innerRadius, startAngle);
            SetCorner(node, 1, outerRadius, startAngle);
            SetCorner(node, 2, outerRadius, startAngle + wedgeAngle);
            SetCorner(node, 3, innerRadius, startAngle + wedgeAngle);
        }

        private static void SetCorner(Node* node, int corner, double radius, double angle)
        {
            double radians = angle * Math.PI / 180.0;
            node->corners[2 * corner] = radius * Math.Cos(radians);
            node->corners[2 * corner + 1] = radius * Math.Sin(radians);
        }

        internal static void aam()
        {
            pv = null;
            pu = null;
        }
    }
}
