/*
 * Exposes a native tree Node to managed code through a raw pointer: read-only properties
 * dereference the node's fields directly, while structural and geometric operations are forwarded
 * to Module1 functions with that pointer. Two static properties and SetThePrecious wrap nodes held
 * in Module1's static pointers, creating a new wrapper each time one is returned. The red, green
 * and blue bytes live only in the wrapper, not in the native node, so two wrappers around the same
 * node can carry different colours.
 */
using System;

namespace TreeLibrary
{
    public class NodePoint
    {
        public double x;
        public double y;
    }
    public class NodeWrapper
    {
        unsafe Node* _node;
        byte _red;
        byte _green;
        byte _blue;

        public unsafe NodeWrapper(Node* node)
        {
            _node = node;
        }
        public unsafe NodeWrapper(int hashCode)
        {
            // Allocates raw storage the size of Node; if the allocation returns null, aas is
            // skipped and the wrapper holds a null pointer.
            Node* node = (Node*)Module1.@new((uint)sizeof(Node));
            // Stays false if aas throws, so the finally frees the allocation; on success the
            // pointer is kept in _node and is not freed here.
            bool constructed = false;
            Node* result;

            try
            {
                result = node == null ? null : Module1.aas(node, hashCode, 0);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    Module1.delete(node);
                }
            }
            _node = result;
        }
        public unsafe void DeleteChildNode(NodeWrapper nodeWrapper)
        {
            Module1.aaz(_node, nodeWrapper._node);
        }
        public unsafe void AddChildNode(NodeWrapper nodeWrapper)
        {
            Module1.abb(_node, nodeWrapper._node);
        }
        public unsafe static NodeWrapper Frodo
        {
            // Unlike Gollum, this does not check Module1.pv for null, so it may wrap a null
            // pointer.
            get { return new NodeWrapper(Module1.pv); }
        }
        public unsafe static NodeWrapper Gollum
        {
            get { return Module1.pu == null ? null : new NodeWrapper(Module1.pu); }
        }
        public unsafe double ItsStartAngle
        {
            get { return _node->startAngle; }
        }
        public unsafe double ItsWedgeAngle
        {
            get { return _node->wedgeAngle; }
        }
        public unsafe bool IsLeafNode
        {
            get { return _node->childCount == 0; }
        }
        public unsafe int ItsChildCount
        {
            get { return _node->childCount; }
        }
        public unsafe uint ItsNodeId
        {
            get { return (uint)_node->nodeId; }
        }
        public unsafe int ItsDepthFromPrecious
        {
            get { return _node->depthFromPrecious; }
        }
        public unsafe int ItsNameHash
        {
            get { return _node->nameHash; }
        }
        public unsafe NodeWrapper SetThePrecious()
        {
            NodeWrapper nodeWrapper;
            // The pointer abj returns is used only as a null test; the wrapper returned is built
            // from Module1.pv, not from that result.
            if (Module1.abj(_node) == null)
            {
                nodeWrapper = null;
            }
            else
            {
                nodeWrapper = new NodeWrapper(Module1.pv);
            }
            return nodeWrapper;
        }
        public unsafe double CalculateInnerRadius(double totalRadius)
        {
            return Module1.abk(_node, totalRadius);
        }
        public unsafe double CalculateOuterRadius(double totalRadius, double innerRadius)
        {
            return Module1.abl(_node, totalRadius, innerRadius);
        }
        public unsafe static void ReinitializeStaticMembers()
        {
            Module1.aam();
        }
        public unsafe void InitializeTree()
        {
            Module1.abi(_node);
        }
        public unsafe NodePoint[] CalculateCartesianCoordinates(double startAngle, double wedgeAngle, double innerRadius, double outerRadius)
        {
            // The corners array is read only after this call, which receives the same angles and
            // radii passed in.
            Module1.abg(_node, startAngle, wedgeAngle, innerRadius, outerRadius);
            NodePoint[] points = new NodePoint[4];
            int index = 0;
            // Runs exactly four times, once for each corner, filling all four slots of the
            // array.
            do
            {
                points[index] = new NodePoint();
                // Corners are stored as interleaved x, y pairs: for index 2 the point takes
                // corners[4] and corners[5].
                points[index].x = _node->corners[2 * index];
                points[index].y = _node->corners[2 * index + 1];
                index += 1;
            } while (index < 4);

            return points;
        }
        public unsafe double ItsValue
        {
            get { return _node->value; }
        }
        public unsafe double ItsCombinedValue
        {
            get { return _node->combinedValue; }
        }
        public byte ItsRedValue
        {
            get { return _red; }
            set { _red = value; }
        }
        public byte ItsGreenValue
        {
            get { return _green; }
            set { _green = value; }
        }
        public byte ItsBlueValue
        {
            get { return _blue; }
            set { _blue = value; }
        }
    }
}
