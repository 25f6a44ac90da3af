/*
 * Builds trees from NodeWrapper instances whose name hashes are 1 to 8, so that assertions can
 * identify Frodo and Gollum by hash. The tests cover child-list edits, preorder numbering, leaf
 * sums, wedge layout, moving the precious, ring radii and wedge corners. xUnit creates a new
 * instance for each test, so the node fields start fresh every time.
 */
using System;
using Xunit;

namespace TreeLibrary.Tests
{
    // pv and pu are static: every test stays in this one class, so none run in parallel.
    public class NodeWrapperTests
    {
        NodeWrapper _root = new NodeWrapper(1);
        NodeWrapper _a = new NodeWrapper(2);
        NodeWrapper _b = new NodeWrapper(3);
        NodeWrapper _b1 = new NodeWrapper(4);
        NodeWrapper _b2 = new NodeWrapper(5);
        NodeWrapper _b3 = new NodeWrapper(6);

        // root: a (leaf), b: b1, b2, b3 (leaves)
        void BuildUnevenTree()
        {
            _root.AddChildNode(_a);
            _root.AddChildNode(_b);
            _b.AddChildNode(_b1);
            _b.AddChildNode(_b2);
            _b.AddChildNode(_b3);
            _root.InitializeTree();
        }

        T[] Each<T>(Func<NodeWrapper, T> read)
        {
            // The fixed order root, a, b, b1, b2, b3 is the preorder, so each index in these
            // arrays equals the node id.
            return Array.ConvertAll(new[] { _root, _a, _b, _b1, _b2, _b3 }, n => read(n));
        }

        [Fact]
        public void DeletedChildLeavesTheOthersInOrderAndCanBeAddedAgain()
        {
            NodeWrapper c = new NodeWrapper(7);
            NodeWrapper grandchild = new NodeWrapper(8);
            _root.AddChildNode(_a);
            _root.AddChildNode(_b);
            _root.AddChildNode(c);
            c.AddChildNode(grandchild);

            _root.DeleteChildNode(_b);
            // grandchild is not a direct child of root, so this call changes nothing, and c keeps
            // its count of 1.
            _root.DeleteChildNode(grandchild);

            Assert.Equal(2, _root.ItsChildCount);
            Assert.Equal(1, c.ItsChildCount);
            Assert.False(_root.IsLeafNode);
            Assert.True(_a.IsLeafNode);
            _root.InitializeTree();
            // Numbering runs in preorder and skips the detached b.
            Assert.Equal(new uint[] { 0, 1, 2, 3 }, new[] { _root.ItsNodeId, _a.ItsNodeId, c.ItsNodeId, grandchild.ItsNodeId });

            // The deleted child takes none of its old siblings along when it is added again.
            _b1.AddChildNode(_b);
            _b1.InitializeTree();
            // If c were still linked after b, the sum would be 2 instead of 1.
            Assert.Equal(1, _b1.ItsCombinedValue);
        }

        [Fact]
        public void InitializeTreeNumbersValuesAndLaysOutFromTheRoot()
        {
            BuildUnevenTree();

            Assert.Equal(new uint[] { 0, 1, 2, 3, 4, 5 }, Each(n => n.ItsNodeId));
            // Only leaves carry a value of 1, and combined values add them up, giving 3 for b and
            // 4 for root.
            Assert.Equal(new double[] { 0, 1, 0, 1, 1, 1 }, Each(n => n.ItsValue));
            Assert.Equal(new double[] { 4, 1, 3, 1, 1, 1 }, Each(n => n.ItsCombinedValue));
            // Each wedge is the parent's wedge times the child's share: a gets 360·1/4 = 90, and b
            // gets 270 starting at 90, which it splits into three wedges of 90.
            Assert.Equal(new double[] { 0, 0, 90, 90, 180, 270 }, Each(n => n.ItsStartAngle));
            Assert.Equal(new double[] { 360, 90, 270, 90, 90, 90 }, Each(n => n.ItsWedgeAngle));
            Assert.Equal(new[] { 0, 1, 1, 2, 2, 2 }, Each(n => n.ItsDepthFromPrecious));
            Assert.Equal(1, NodeWrapper.Frodo.ItsNameHash);

            NodeWrapper.ReinitializeStaticMembers();
            Assert.Null(NodeWrapper.Gollum);
        }

        [Fact]
        public void SetThePreciousMovesTheCentreIntoASubtreeButNotOntoALeaf()
        {
            BuildUnevenTree();

            // The call returns the new precious, b, and Gollum then holds the previous one, root.
            Assert.Equal(3, _b.SetThePrecious().ItsNameHash);
            Assert.Equal(1, NodeWrapper.Gollum.ItsNameHash);
            Assert.Equal(new[] { -1, -1, 0, 1, 1, 1 }, Each(n => n.ItsDepthFromPrecious));
            // a is not laid out again, so it keeps its old 90-degree wedge, while b's leaves get
            // 360/3 = 120 each.
            Assert.Equal(new double[] { 0, 0, 0, 0, 120, 240 }, Each(n => n.ItsStartAngle));
            Assert.Equal(new double[] { 360, 90, 360, 120, 120, 120 }, Each(n => n.ItsWedgeAngle));

            // A leaf returns null and leaves both Frodo and Gollum unchanged.
            Assert.Null(_b1.SetThePrecious());
            Assert.Equal(3, NodeWrapper.Frodo.ItsNameHash);
            Assert.Equal(1, NodeWrapper.Gollum.ItsNameHash);
        }

        [Fact]
        public void RadiiFollowTheDepthAndCornersSpanTheWedge()
        {
            BuildUnevenTree();

            // The precious root has two levels below it: three rings of 100.
            Assert.Equal(0, _root.CalculateInnerRadius(300), 9);
            // b1 has depth 2, and 2 × 100 = 200.
            Assert.Equal(200, _b1.CalculateInnerRadius(300), 9);
            double inner = _a.CalculateInnerRadius(300);
            double outer = _a.CalculateOuterRadius(300, inner);
            Assert.Equal(100, inner, 9);
            Assert.Equal(200, outer, 9);

            // The 9-digit tolerance allows for cos 90° not being exactly zero in floating point.
            NodePoint[] corners = _a.CalculateCartesianCoordinates(0, 90, inner, outer);
            double[] expected = { 100, 0, 200, 0, 0, 200, 0, 100 };
            for (int k = 0; k < 4; k++)
            {
                Assert.Equal(expected[2 * k], corners[k].x, 9);
                Assert.Equal(expected[2 * k + 1], corners[k].y, 9);
            }

            // Under b, one level below it: two rings of 150.
            _b.SetThePrecious();
            // b has height 1, so the width is 300/2 = 150, and b1 at depth 1 starts at 150.
            Assert.Equal(150, _b1.CalculateInnerRadius(300), 9);
        }
    }
}
